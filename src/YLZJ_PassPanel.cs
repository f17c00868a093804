/*
 * Runs the level-complete screen. OnEnable advances and saves the level counter, shows the stored
 * progress value and coins, hides all three buttons and starts AddSld. AddSld adds 12 to progress
 * (capped at 100), saves it, and animates the bar. It then shows the triple-reward button and
 * opens either the unlock panel, the try-skin panel or the delayed back and next buttons. Coins
 * from CurrentScore are only banked when a button is used: back and next add it once, and the
 * ad-backed triple path adds it three times. GetEnd is the hook the unlock panel calls when it
 * closes, to redraw and run a falling-bar animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class YLZJ_PassPanel : MonoBehaviour
{
    public Button btnBack;
    public Button btnSanBei;
    public Button btnNextLv;

    public Text txtCoin;
    public Text txtAddCoin;
    public Text txtSld;
    public Image imgSld;

    public GameObject PassUnlockPanel;
    public GameObject star2;
    public GameObject star3;
    public GameObject ShiYongPanel;

    YLZJ_GameData data;

    void OnEnable()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.passpanel, 1);
        data = Singleton<YLZJ_DataManager>.Instance.data;
        // Runs on every enable, so the level is already the new one when AddSld checks its parity.
        data.currentLv++;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        if (data.currentSld >= 100)
        {
            txtSld.text = data.currentSld + "%";

        }
        else
        {
            txtSld.text = data.currentSld + "%";
        }
        // fillAmount takes 0 to 1, so a progress of 70 becomes 0.7.
        imgSld.fillAmount = data.currentSld / 100f;
        txtCoin.text = data.coinsCount + "";
        // Removing each handler before adding it keeps repeated enables from stacking duplicate
        // listeners.
        btnBack.onClick.RemoveListener(BtnBackClick);
        btnSanBei.onClick.RemoveListener(BtnSanBeiClick);
        btnNextLv.onClick.RemoveListener(BtnNextLvClick);
        btnBack.onClick.AddListener(BtnBackClick);
        btnSanBei.onClick.AddListener(BtnSanBeiClick);
        btnNextLv.onClick.AddListener(BtnNextLvClick);

        // Only displays the reward; coins are not changed until a button handler runs.
        txtAddCoin.text = "+" + YLZJ_GameCol.Instance.CurrentScore;
        StartCoroutine("AddSld");

        // A StarNum of 2 shows only star2, 3 shows both, and any other value hides both.
        if (YLZJ_GamePanelCol.Instance.StarNum == 2)
        {
            star2.SetActive(true);
            star3.SetActive(false);
        }
        else if (YLZJ_GamePanelCol.Instance.StarNum == 3)
        {
            star2.SetActive(true);
            star3.SetActive(true);
        }
        else
        {
            star2.SetActive(false);
            star3.SetActive(false);
        }

        // All three buttons start hidden. AddSld reveals the triple button, and __ShowBtnNext
        // reveals back and next.
        if (btnBack.gameObject.activeSelf)
        {
            btnBack.gameObject.SetActive(false);
        }
        if (btnNextLv.gameObject.activeSelf)
        {
            btnNextLv.gameObject.SetActive(false);
        }
        if (btnSanBei.gameObject.activeSelf)
        {
            btnSanBei.gameObject.SetActive(false);
        }
    }

    public void ShowBtn()
    {
        // Invoke looks the method up by its string name, so renaming __ShowBtnNext would stop the
        // buttons appearing without any compile error.
        Invoke("__ShowBtnNext", 2f);
    }

    void __OpenAdInters()
    {
        AndroidInvoke.WelvaBex.OpenAdInters();
    }

    void __ShowBtnNext()
    {
        if (!btnBack.gameObject.activeSelf)
        {
            btnBack.gameObject.SetActive(true);
        }

        if (!btnNextLv.gameObject.activeSelf)
        {
            btnNextLv.gameObject.SetActive(true);
        }

        Invoke("__OpenAdInters", 0.5f);
    }

    IEnumerator AddSld()
    {
        // The local copy keeps the old value for the animation, while the capped new value is
        // saved at once.
        int sld = data.currentSld;
        data.currentSld += 12;
        if (data.currentSld >= 100)
        {
            data.currentSld = 100;
        }
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        // For example, starting from 95 the stored value becomes 100 and the bar shows 96 to 100,
        // then holds 100 for seven more steps. Each step waits 0.03 s of real time, so a zero
        // timeScale does not stall it.
        for (int i = 0; i < 12; i++)
        {
            sld++;
            if (sld >= 100)
            {
                sld = 100;
            }
            txtSld.text = sld + "%";
            imgSld.fillAmount = sld / 100f;
            yield return new WaitForSecondsRealtime(0.03f);
        }

        if (!btnSanBei.gameObject.activeSelf)
        {
            btnSanBei.gameObject.SetActive(true);
        }

        // This is true only when the cap to 100 was reached in this run.
        if (data.currentSld >= 100)
        {
            PassUnlockPanel.SetActive(true);
        }
        else
        {
            // The && short-circuits, so ChackSkin is only asked on even levels.
            if (data.currentLv % 2 == 0 && ShiYongPanel.GetComponent<YLZJ_ShiYongSkinPanelCol>().ChackSkin())
            {
                ShiYongPanel.gameObject.SetActive(true);
            }
            else
            {
                ShowBtn();
            }
        }
        // This check runs after whichever panel was chosen above, so the red packet can open
        // alongside it.
        if (data.isOpenRedPacket)
        {
            RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.xjRed, null);
        }
    }

    /// <summary>
    /// Counts the bar from 99 down to 0, one step per frame, whatever progress data holds.
    /// </summary>
    IEnumerator JianSld()
    {
        int sld = 100;
        for (int i = 0; i < 100; i++)
        {
            sld--;
            txtSld.text = sld + "%";
            imgSld.fillAmount = sld / 100f;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// The unlock panel reset progress to 0 before closing, so the text set here is overwritten at
    /// once by JianSld's countdown.
    /// </summary>
    public void GetEnd()
    {
        txtCoin.text = data.coinsCount + "";
        txtSld.text = data.currentSld + "%";
        imgSld.fillAmount = data.currentSld / 100f;
        StartCoroutine("JianSld");
    }
    void BtnBackClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        data.coinsCount += YLZJ_GameCol.Instance.CurrentScore;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        gameObject.SetActive(false);
        YLZJ_GameCol.Instance.BackMain();
    }

    void BtnSanBeiClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        // The reward is granted only when the callback string is exactly "success". Otherwise a
        // toast is shown and the panel stays open.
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

    void BtnNextLvClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        data.coinsCount += YLZJ_GameCol.Instance.CurrentScore;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        gameObject.SetActive(false);
        YLZJ_GameCol.Instance.NextLv();
    }

    private void DelayCall()
    {
        gameObject.SetActive(false);
        // With a CurrentScore of 50, this adds 150 coins instead of the 50 from the next-level
        // button.
        data.coinsCount += YLZJ_GameCol.Instance.CurrentScore * 3;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        YLZJ_GameCol.Instance.NextLv();
    }
}
