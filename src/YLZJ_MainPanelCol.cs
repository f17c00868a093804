/*
 * The coin text comes from the save data each time the panel becomes active, or when a skin tab
 * calls UpdateCoin. Button listeners are added once in Start. The start button hides this panel,
 * sets YLZJ_GameCol's IsPlaying, then shows the game panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main screen: shows the coins and opens the game, the skin shop and the settings.
/// </summary>
public class YLZJ_MainPanelCol : MonoSingleton<YLZJ_MainPanelCol>
{
    public Button btnStart, btnSkin, btnSet;
    public GameObject AllSkinPanel, SetPanel;
    public Text txtCoin;

    private void OnEnable()
    {
        // OnEnable runs before Start, so txtCoin must already be wired. The first call reaches
        // YLZJ_DataManager.Instance, which loads the save.
        UpdateCoin();
    }

    void Start()
    {
        btnStart.onClick.AddListener(BtnStartClick);
        btnSkin.onClick.AddListener(BtnSkinClick);
        btnSet.onClick.AddListener(BtnSetClick);
    }

    /// <summary>
    /// Skin tabs call this after spending coins.
    /// </summary>
    public void UpdateCoin()
    {
        txtCoin.text = YLZJ_DataManager.Instance.data.coinsCount + "";
    }

    #region 按钮监听事件
    void BtnStartClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        gameObject.SetActive(false);
        MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying = true;
        MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(true);
    }
    void BtnSkinClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        AllSkinPanel.SetActive(true);
    }
    void BtnSetClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        SetPanel.SetActive(true);
    }
    #endregion

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
