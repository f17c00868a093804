/*
 * Offers a revive after the player fails. OnEnable shows the coins, restarts a 10-second real-time
 * countdown, rewires the listeners and hides the decline buttons for 2 s, then opens an
 * interstitial ad. Declining, closing or letting the countdown reach 0 hides the panel and opens
 * the fail panel. A successful rewarded ad resumes play, reactivates the joystick, removes every
 * enemy and revives the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_RevivePanel : MonoBehaviour
{
    public Button btnRevive;
    public Button btnNoRevive;
    public Button btnClose;
    public Text txtCoin;
    public Text txtJiShi;

    public Transform imgQuan;

    private int time = 10;
    YLZJ_GameData data;

    void OnEnable()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        txtCoin.text = data.coinsCount + "";
        time = 10;
        StartCoroutine("JiShi");
        // Both close and decline share BtnNoReviveClick, so both are removed before being
        // re-added.
        btnClose.onClick.RemoveListener(BtnNoReviveClick);
        btnNoRevive.onClick.RemoveListener(BtnNoReviveClick);
        btnRevive.onClick.RemoveListener(BtnReviveClick);
        btnClose.onClick.AddListener(BtnNoReviveClick); 
        btnNoRevive.onClick.AddListener(BtnNoReviveClick);
        btnRevive.onClick.AddListener(BtnReviveClick);

        if (btnClose.gameObject.activeSelf)
        {
            btnClose.gameObject.SetActive(false);
        }

        if (btnNoRevive.gameObject.activeSelf)
        {
            btnNoRevive.gameObject.SetActive(false);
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
        if (!btnNoRevive.gameObject.activeSelf)
        {
            btnNoRevive.gameObject.SetActive(true);
        }

        Invoke("__OpenAdInters", 0.7f);
    }

    void BtnNoReviveClick()
    {
        gameObject.SetActive(false);
        YLZJ_GamePanelCol.Instance.FailPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// This shows 10, then 9 down to 0 once per real second, and declines at 0, about 10 s after
    /// enabling. Deactivating the object stops this coroutine, so declining early also ends the
    /// countdown.
    /// </summary>
    IEnumerator JiShi()
    {
        txtJiShi.text = time + "";
        while (time >= 0)
        {
            yield return new WaitForSecondsRealtime(1f);
            time--;
            txtJiShi.text = time + "";
            if (time == 0)
            {
                StopCoroutine("JiShi");
                BtnNoReviveClick();
            }
        }
    }

    void BtnReviveClick()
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

    void Update()
    {
        // This turns 2.5 degrees per frame, so the speed depends on frame rate.
        imgQuan.Rotate(Vector3.back * 2.5f, Space.Self);
    }

    private void DelayCall()
    {
        gameObject.SetActive(false);
        // Play resumes before the enemies are cleared and the player revives, all within this same
        // call.
        YLZJ_GameCol.Instance.IsPlaying = true;
        YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>()._etcJoystick.activated = true;
        foreach (var item in YLZJ_GameCol.Instance.Enemys)
        {
            item.GetComponent<YLZJ_EnemyCol>().DesEnemy();
        }
        YLZJ_GamePanelCol.Instance.gameObject.SetActive(true);
        YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().Revive();
    }
}
