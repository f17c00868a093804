/*
 * Drives the skin-shop screen. Each time it is shown, it opens a native banner, refreshes the coin
 * label from the saved game data and queues an interstitial half a second later. Three tab buttons
 * switch among the car, player and pack sub-panels, keeping exactly one of them active. The close
 * button hides the whole screen, so the next showing repeats the ad and coin refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_AllSkinPanelCol : MonoBehaviour {
    public Button btnClose, btnCar, btnPack, btnPlayer;
    public GameObject CarPanel, PlayerPanel, PackPanel;

    public Text txtCoin;
    YLZJ_GameData data;
    private void OnEnable()
    {

        AndroidInvoke.WelvaBex.OpenAdNativeBanner(100);
        data = YLZJ_DataManager.Instance.data;
        UpdataCoin();
        Invoke("__OpenAdInters", 0.5f);
    }

    void __OpenAdInters() {

        AndroidInvoke.WelvaBex.OpenAdInters();

    }

    void Start () {
        btnClose.onClick.AddListener(BtnCloseClick);
        btnCar.onClick.AddListener(BtnCarClick);
        btnPack.onClick.AddListener(BtnPackClick);
        btnPlayer.onClick.AddListener(BtnPlayerClick);


    }
    /// <summary>
    /// Also called by the car sub-panel after a coin purchase; it reads the data cached in
    /// OnEnable, so the panel must have been enabled first.
    /// </summary>
    public void UpdataCoin() {
        txtCoin.text=data.coinsCount+"";
    }
    #region 按钮监听事件
    void BtnCloseClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        gameObject.SetActive(false);
    }
    void BtnCarClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        CarPanel.SetActive(true);
        PlayerPanel.SetActive(false);
        PackPanel.SetActive(false);
    }
    void BtnPackClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        CarPanel.SetActive(false);
        PlayerPanel.SetActive(false);
        PackPanel.SetActive(true);
    }
    void BtnPlayerClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        CarPanel.SetActive(false);
        PlayerPanel.SetActive(true);
        PackPanel.SetActive(false);
    }
    #endregion
}
