/*
 * Grants the reward when progress fills. On enable it resets progress to 0 and saves, then takes
 * the first locked entry of PackSkinList as the prize. If no entry is locked, packIndex stays
 * 1000, which the >100 checks treat as a 300-coin prize. Close appears after 2 s, followed by an
 * interstitial ad 0.5 s later. A successful rewarded ad grants the prize, and both exits hand
 * control back through the pass panel's ShowBtn.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_PassUnlcokPanelCol : MonoBehaviour
{
    public Button btnClose;
    public Button btnVideoGet;
    public GameObject ImgPack;
    public GameObject ImgCoin;

    YLZJ_GameData data;

    private int packIndex;
    public YLZJ_PassPanel m_passPanel;
    void OnEnable()
    {
        // Reset on every enable so a skin chosen on an earlier visit is not reused.
        packIndex = 1000;
        data = Singleton<YLZJ_DataManager>.Instance.data;
        data.currentSld = 0;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        btnClose.onClick.RemoveListener(BtnCloseClick);
        btnVideoGet.onClick.RemoveListener(BtnVideoGetClick);
        btnClose.onClick.AddListener(BtnCloseClick);
        btnVideoGet.onClick.AddListener(BtnVideoGetClick);

        // The first false entry wins, so [true, false, false] gives packIndex 1.
        for (int i = 0; i < data.PackSkinList.Count; i++)
        {
            if (!data.PackSkinList[i])
            {
                packIndex = i;
                break;
            }
        }
        if (packIndex > 100)
        {
            ImgPack.SetActive(false);
            ImgCoin.SetActive(true);
        }
        else
        {
            ImgPack.SetActive(true);
            ImgCoin.SetActive(false);
        }

        if (btnClose.gameObject.activeSelf)
        {
            btnClose.gameObject.SetActive(false);
        }

        Invoke("__ShowBtnNext", 2f);
    }

    void __OpenAdInters()
    {
        AndroidInvoke.WelvaBex.OpenAdInters();
    }
    void __ShowBtnNext()
    {
        if (!btnClose.gameObject.activeSelf)
        {
            btnClose.gameObject.SetActive(true);
        }
        Invoke("__OpenAdInters", 0.5f);
    }

    void BtnCloseClick()
    {
        gameObject.SetActive(false);

        m_passPanel.ShowBtn();
    }
    void BtnVideoGetClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        AndroidInvoke.WelvaBex.OpenAd((str) =>
        {
            if (str == "success")
            {
                Invoke("DelayCall", 0.1f);
            }
            else
            {
                AndroidInvoke.WelvaBex.ShowToast("暂无视频广告，请稍后再试");
            }

        });
    }

    /// <summary>
    /// Runs on every deactivation, including both exit paths, so the pass panel's falling-bar
    /// animation starts whenever this panel hides.
    /// </summary>
    void OnDisable()
    {
        YLZJ_GamePanelCol.Instance.PassPanel.GetComponent<YLZJ_PassPanel>().GetEnd();
    }

    private void DelayCall()
    {
        if (packIndex > 100)
        {
            data.coinsCount += 300;
        }
        else
        {
            // Only marks the skin as owned; it does not equip it.
            data.PackSkinList[packIndex] = true;
        }

        Singleton<YLZJ_DataManager>.Instance.SaveByJson();

        gameObject.SetActive(false);

        m_passPanel.ShowBtn();
    }
}
