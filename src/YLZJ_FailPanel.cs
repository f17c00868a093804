/*
 * Runs the level-failed screen. Each showing plays a sound, places an express ad over the adBox
 * rectangle in place of the banner, shows the coin count, rebinds the buttons and queues an
 * interstitial 0.7 s later. Hiding the screen closes the express ad and reopens the native banner.
 * Back and again continue through YLZJ_GameCol.NextLv without changing currentLv. Next first
 * requires a rewarded video, then increments currentLv and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_FailPanel : MonoBehaviour {
    public Transform adBox;
    public Button btnBack, btnNext,btnAgain;
    public Text txtCoin;
    YLZJ_GameData data;
   
    int percentWidth;
    int percentHeight;
    int percentLeft;
    int percentTop;
    /// <summary>
    /// Remove then add, so each reopen leaves one copy of every handler.
    /// </summary>
    private void OnEnable()
    {
        AudioManager.Instance.PlaySound(12);
        Invoke("__OpenAdInters", 0.7f);
        // __Calculation must run first, because it fills the four percent fields that
        // __OpenExpressAd passes on.
        __Calculation();
        __OpenExpressAd();

        data = YLZJ_DataManager.Instance.data;
        txtCoin.text = data.coinsCount + "";
        btnBack.onClick.RemoveListener(BtnBackAgainClick);
        btnNext.onClick.RemoveListener(BtnNextClick);
        btnAgain.onClick.RemoveListener(BtnBackAgainClick);
        btnBack.onClick.AddListener(BtnBackAgainClick);
        btnNext.onClick.AddListener(BtnNextClick);
        btnAgain.onClick.AddListener(BtnBackAgainClick);
        
    }

    void __OpenAdInters()
    {

        AndroidInvoke.WelvaBex.OpenAdInters();

    }

    void BtnNextClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
     
        AndroidInvoke.WelvaBex.OpenAd((str) => {
            if (str == "success")
            {

                Invoke("DelayCall", 0.1f);
            }
            else {
                AndroidInvoke.WelvaBex.ShowToast("暂无视频广告，请稍后再试");
            }
        });
    }
    void BtnBackAgainClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        gameObject.SetActive(false);
        YLZJ_GameCol.Instance.NextLv();
    }

   void __LoadExpressAd() {

    }

    void __Calculation()
    {
         
        RectTransform rectTransform = adBox.GetComponent<RectTransform>();
        // Height is fixed at 2248 units and width follows the screen's aspect ratio; on a
        // 1080x2160 screen, width is 2248 / 2160 * 1080 = 1124.
        float height = 2248;
        float width = (height / Screen.height) * Screen.width;
        // Results are in thousandths: a box 562 wide at x = 0 on that screen gives percentWidth
        // 500 and percentLeft 500. Left and top measure the box's local position from the left and
        // top edges, with y flipped.
        percentWidth = (int)(rectTransform.sizeDelta.x / width * 1000);
        percentHeight = (int)(rectTransform.sizeDelta.y / height * 1000);
        percentLeft = (int)((width/2+adBox.localPosition.x) / width * 1000);
        percentTop = (int)((height / 2-adBox.localPosition.y)/height*1000);
      
    }

    void __OpenExpressAd() {
        AndroidInvoke.WelvaBex.OpenAdExpress(percentTop, percentLeft, percentWidth, percentHeight);
        AndroidInvoke.WelvaBex.CloseAdBanner();
    }

    void __CloseExpressAd() {
        AndroidInvoke.WelvaBex.ClostExpressAd();
        AndroidInvoke.WelvaBex.OpenAdNativeBanner(100);
    }

    private void OnDisable()
    {
        __CloseExpressAd();
        print("关闭原生广告");
    }
    void DelayCall() {
        data.currentLv++;
        YLZJ_DataManager.Instance.SaveByJson();
        gameObject.SetActive(false);
        YLZJ_GameCol.Instance.NextLv();
    }
}
