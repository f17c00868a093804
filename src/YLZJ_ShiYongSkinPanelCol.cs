/*
 * A panel that offers a time-limited skin for watching a rewarded video ad. On enable it rewires
 * its buttons and picks one skin: the first car, then pack, then player skin that is not owned and
 * whose saved limit time gives a positive GetBetweenSec from now. It shows only that category and
 * spawns its model. Back and continue appear after 2 s, and an interstitial ad follows 0.5 s
 * later. A successful ad sets that skin's limit to one hour ahead, equips it, saves, and closes
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using PathologicalGames;

public class YLZJ_ShiYongSkinPanelCol : MonoBehaviour
{
    public Button btnBack, btnShiYong, btnContinue;
    public Text txtCoin;
    public GameObject RawImgCar, RawImgPack, RawImgPlayer, CarShow, PackShow, PlayerShow;
    private YLZJ_GameData data;
    public SkinType skinType;
    public int index;
    public YLZJ_PassPanel m_passPanel;
    void OnEnable()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        // Removing before adding leaves each button with a single copy of each handler, even when
        // the panel is enabled many times.
        btnBack.onClick.RemoveListener(BtnBackClick);
        btnContinue.onClick.RemoveListener(BtnBackClick);
        btnShiYong.onClick.RemoveListener(BtnShiYongCilck);
        btnBack.onClick.AddListener(BtnBackClick);
        btnContinue.onClick.AddListener(BtnBackClick);
        btnShiYong.onClick.AddListener(BtnShiYongCilck);
        // If no skin qualifies, no view is activated, and index and skinType keep their previous
        // values.
        ChackSkin();

        txtCoin.text = data.coinsCount + "";

        // Hidden until __ShowBtnNext runs 2 s later.
        if (btnBack.gameObject.activeSelf) btnBack.gameObject.SetActive(false);
        if (btnContinue.gameObject.activeSelf) btnContinue.gameObject.SetActive(false);

        // Invoke finds the method by its name string, so the string must match the method name
        // exactly.
        Invoke("__ShowBtnNext", 2.0f);
    }

    void __OpenAdInters()
    {
        AndroidInvoke.WelvaBex.OpenAdInters();
    }

    void __ShowBtnNext()
    {
        if (!btnBack.gameObject.activeSelf) btnBack.gameObject.SetActive(true);
        if (!btnContinue.gameObject.activeSelf) btnContinue.gameObject.SetActive(true);
        // The interstitial opens 2.5 s after enable: 2 s until the buttons show, plus 0.5 s.
        Invoke("__OpenAdInters", 0.5f);
    }

    public bool ChackSkin()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        // BackCarSkin runs twice, once for the test and again to store index. Both runs scan the
        // same data.
        if (BackCarSkin() >= 0)
        {
            index = BackCarSkin();
            skinType = SkinType.car;
            RawImgCar.SetActive(true);
            RawImgPack.SetActive(false);
            RawImgPlayer.SetActive(false);

            CarShow.SetActive(true);
            PackShow.SetActive(false);
            PlayerShow.SetActive(false);
            //加载GameView视野的模型显示
            foreach (Transform item in CarShow.transform.GetChild(2))
            {
                Destroy(item.gameObject);
            }
            // The old model under the third child is destroyed, but Destroy is deferred to the end
            // of the frame. The new model goes under that same child, and limitSkinObj keeps it so
            // OnDisable can destroy it.
            limitSkinObj = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadCarSkin(index), CarShow.transform.GetChild(2));
            return true;
        }
        else if (BackPackSkin() >= 0)
        {
            index = BackPackSkin();
            skinType = SkinType.pack;
            RawImgCar.SetActive(false);
            RawImgPack.SetActive(true);
            RawImgPlayer.SetActive(false);

            CarShow.SetActive(false);
            PackShow.SetActive(true);
            PlayerShow.SetActive(false);
            //加载GameView视野的模型显示
            foreach (Transform item in PackShow.transform.GetChild(2))
            {
                Destroy(item.gameObject);
            }
            limitSkinObj = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPackSkin(index), PackShow.transform.GetChild(2));
            return true;
        }
        else if (BackPlayerSkin() >= 0)
        {
            index = BackPlayerSkin();
            skinType = SkinType.player;
            RawImgCar.SetActive(false);
            RawImgPack.SetActive(false);
            RawImgPlayer.SetActive(true);

            CarShow.SetActive(false);
            PackShow.SetActive(false);
            PlayerShow.SetActive(true);
            //加载GameView视野的模型显示
            foreach (Transform item in PlayerShow.transform.GetChild(2))
            {
                Destroy(item.gameObject);
            }
            limitSkinObj = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPlayerSkin(index), PlayerShow.transform.GetChild(2));
            return true;
        }
        // Reached when no car, pack or player skin qualifies.
        return false;
    }

    void BtnBackClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        // Deactivating triggers OnDisable, which hides every view and destroys the spawned model.
        gameObject.SetActive(false);

        m_passPanel.ShowBtn();
    }

    void BtnShiYongCilck()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        // OpenAd reports its outcome to this callback as a string.
        AndroidInvoke.WelvaBex.OpenAd((str) => {
            if (str == "success")
            {
                // The skin is granted by DelayCall 0.1 s after the ad reports "success". Any other
                // result only shows a toast.
                Invoke("DelayCall", 0.1f);
            }
            else
            {
                AndroidInvoke.WelvaBex.ShowToast("暂无视频广告，请稍后再试");
            }
        });
    }
    //此皮肤是否存在时间
    public int BackCarSkin()
    {
        // Returns the first index that is false in CarSkinList and whose CarLimitTimeList entry
        // gives GetBetweenSec(now, that time) > 0. The two lists are read at the same index, so
        // CarLimitTimeList needs at least as many entries.
        for (int i = 0; i < data.CarSkinList.Count; i++)
        {
            if (data.CarSkinList[i] == false)
            {
                // DateTime.Parse uses the current culture, matching the ToString() in DelayCall. An
                // unparsable entry throws here.
                if (TimeTools.GetBetweenSec(System.DateTime.Now, DateTime.Parse(data.CarLimitTimeList[i])) > 0)
                {
                    return i;
                }
            }
        }
        // -1 when the list is empty or no entry qualifies.
        return -1;
    }

    public int BackPackSkin()
    {
        // Same scan as BackCarSkin, over PackSkinList and PackLimitTimeList.
        for (int i = 0; i < data.PackSkinList.Count; i++)
        {
            if (data.PackSkinList[i] == false)
            {
                if (TimeTools.GetBetweenSec(System.DateTime.Now, DateTime.Parse(data.PackLimitTimeList[i])) > 0)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public int BackPlayerSkin()
    {
        // Same scan as BackCarSkin, over PlayerSkinList and PlayerLimitTimeList.
        for (int i = 0; i < data.PlayerSkinList.Count; i++)
        {
            if (data.PlayerSkinList[i] == false)
            {
                if (TimeTools.GetBetweenSec(System.DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[i])) > 0)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    GameObject limitSkinObj;

    void OnDisable()
    {
        // Resets all six views so the panel starts hidden on its next enable, when ChackSkin turns
        // one pair back on.
        RawImgCar.SetActive(false);
        RawImgPack.SetActive(false);
        RawImgPlayer.SetActive(false);

        CarShow.SetActive(false);
        PackShow.SetActive(false);
        PlayerShow.SetActive(false);
        Destroy(limitSkinObj);
    }

    void DelayCall()
    {
        // Uses the index and skinType stored by the last ChackSkin. For example, car index 2 sets
        // CarLimitTimeList[2] to now plus one hour as a current-culture string, and carID becomes
        // 2.
        switch (skinType)
        {
            case SkinType.car:
                data.CarLimitTimeList[index] = System.DateTime.Now.AddHours(1).ToString();
                data.carID = index;
                break;
            case SkinType.pack:
                data.PackLimitTimeList[index] = System.DateTime.Now.AddHours(1).ToString();
                data.packID = index;
                break;
            case SkinType.player:
                data.PlayerLimitTimeList[index] = System.DateTime.Now.AddHours(1).ToString();
                data.playerID = index;
                break;
        }
        // Saves the new limit time and equipped id before closing, which runs OnDisable and
        // returns control to the pass panel.
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        gameObject.SetActive(false);
        m_passPanel.ShowBtn();
    }
}
