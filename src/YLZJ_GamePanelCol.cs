/*
 * Drives the in-game HUD. Each enable starts music 2, resets the stars and the progress fill, and
 * rebinds the buttons. It then shows either the first-level tip or, when a rewarded ad is ready,
 * the speed-up offer. Every frame, Update mirrors YLZJ_GameCol's sld value into the fill, lights
 * stars from it, and toggles an off-screen indicator for the car. Watching the offer's video hides
 * it and calls JiaSuKaiJu on the player's YLZJ_PlayerCol.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_GamePanelCol : MonoSingleton<YLZJ_GamePanelCol>
{
    public Button btnPause,btnPlay,btnJiaSuVideo,btnJiaSuClose;
    public GameObject ImgTip, PausePanel,ImgStars, PassPanel, FailPanel,RevivePanel,imgZhiShi, imgJiaSu;
    public Text txtCoin,txtLv;
    public Image imgSld;
    /// <summary>
    /// Star count taken from the latest fill, reset to 0 on each enable.
    /// </summary>
    public int StarNum;
    YLZJ_GameData data;
    Vector3 pos,posLeft,posRight;
    private void OnEnable()
    {
        AudioManager.Instance.PlayMusic(2, true);
        StarNum = 0;
        data = YLZJ_DataManager.Instance.data;
        // Removed first, so each enable leaves one handler per button across levels.
        btnPause.onClick.RemoveListener(PauseBtnClick);
        btnJiaSuVideo.onClick.RemoveListener(BtnJiaSuVideoClick);
        btnJiaSuClose.onClick.RemoveListener(BtnJiaSuCloseClick);
        btnPlay.onClick.RemoveListener(PlayBtnClick);
        btnPause.onClick.AddListener(PauseBtnClick);
        btnJiaSuVideo.onClick.AddListener(BtnJiaSuVideoClick);
        imgSld.fillAmount = 0;
        btnJiaSuClose.onClick.AddListener(BtnJiaSuCloseClick);
        // btnPlay is bound only up to level 1, where its handler hides the tip; on later levels
        // this class leaves it without a listener.
        if (data.currentLv <= 1)
        {
            ImgTip.gameObject.SetActive(true);
            imgJiaSu.gameObject.SetActive(false);
            btnPlay.onClick.AddListener(PlayBtnClick);
        }
        else
        {
            ImgTip.gameObject.SetActive(false);
            // The speed-up offer appears only when IsAdReady reports true at enable time; it is
            // not rechecked afterwards.
            if (AndroidInvoke.WelvaBex.IsAdReady())
            {
                imgJiaSu.gameObject.SetActive(true);
            }
            else {
                imgJiaSu.gameObject.SetActive(false);
            }
            
        }
        txtCoin.text = data.coinsCount + "";
        txtLv.text = "关卡" + data.currentLv;
    }
    void PauseBtnClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        PausePanel.SetActive(true);
    }
    void PlayBtnClick() {
        ImgTip.SetActive(false);
    }
    /// <summary>
    /// 点击关闭加速界面
    /// </summary>
    void BtnJiaSuCloseClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        imgJiaSu.SetActive(false);
    }

   

    void Update () {
        imgSld.fillAmount = YLZJ_GameCol.Instance.sld;
        // Thresholds are 0.6 for one star, 0.8 for two and 0.95 for three. A fill of 0.85 sets
        // StarNum to 2 and lights the first two stars, and anything below 0.6 turns every star
        // off.
        if (imgSld.fillAmount >= 0.6f && imgSld.fillAmount < 0.8f)
        {
            StarNum = 1;
            ImgStars.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
        else if (imgSld.fillAmount >= 0.8f && imgSld.fillAmount < 0.95f)
        {
            StarNum = 2;
            ImgStars.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            ImgStars.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
        }
        else if (imgSld.fillAmount >= 0.95f)
        {
            StarNum = 3;
            ImgStars.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            ImgStars.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            ImgStars.transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
        }
        else if (imgSld.fillAmount < 0.6f)
        {
            StarNum = 0;
            ImgStars.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            ImgStars.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
            ImgStars.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
        }

        // Viewport coordinates run from 0 to 1 across the camera view, so any component outside
        // that range puts the point off screen.
        pos = Camera.main.WorldToViewportPoint(YLZJ_GameCol.Instance.CarPos.position);
        posLeft = Camera.main.WorldToViewportPoint(YLZJ_GameCol.Instance.CarPos.position+new Vector3(-1,0,0));
        posRight = Camera.main.WorldToViewportPoint(YLZJ_GameCol.Instance.CarPos.position + new Vector3(1, 0, 0));
        // The indicator shows only when sld is at least 0.6 and the car point and the points one
        // unit to its left and right are all off screen; any visible point hides it.
        if (pos.x < 0 || pos.x > 1 || pos.y < 0 || pos.y > 1)
        {
            if (YLZJ_GameCol.Instance.sld >= 0.6)
            {
                if (posLeft.x < 0 || posLeft.x > 1 || posLeft.y < 0 || posLeft.y > 1)
                {
                    if (posRight.x < 0 || posRight.x > 1 || posRight.y < 0 || posRight.y > 1)
                    {
                        imgZhiShi.SetActive(true);
                    }
                    else
                    {
                        imgZhiShi.SetActive(false);
                    }
                }
                else
                {
                    imgZhiShi.SetActive(false);
                }
            }
            else
            {
                imgZhiShi.SetActive(false);
            }
        }
        else {
            imgZhiShi.SetActive(false);
        }
	}
    void BtnJiaSuVideoClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
       
        AndroidInvoke.WelvaBex.OpenAd((str) => {
            if (str == "success")
            {

                // The reward is applied 0.1 s later through Invoke, not inside the ad callback.
                Invoke("DelayCall", 0.1f);
            }
            else
            {
                AndroidInvoke.WelvaBex.ShowToast("暂无视频广告，请稍后再试");
            }
        });
    }
    void DelayCall() {
        imgJiaSu.SetActive(false);
        YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().JiaSuKaiJu();
    }

    protected override void Init()
    {
      
    }

    protected override void UnInit()
    {
       
    }
}
