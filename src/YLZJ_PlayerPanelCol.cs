/*
 * Runs the player-skin shop. Awake builds one grid item per PlayerSkinList entry and tags it with
 * its index and sprite. OnEnable and UpdateInfo replace the preview model with the skin for
 * data.playerID and refresh every grid item. UpdatePlayerSkinInfo rebuilds the list of locked
 * indices, which both purchase paths draw from. Buying with coins or after a rewarded ad unlocks a
 * random locked skin, equips it, saves, and refreshes the shop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_PlayerPanelCol : MonoBehaviour
{
    public Transform PlayerSkinGrids;
    public Transform PlayerSkinPos;
    public Button btnBuyPlayerSkin;
    public Button btnBuyPlayerSkinVideo;
    public List<int> unLockIndex;

    public GameObject CarShow;
    public GameObject PackShow;
    public GameObject PlayerShow;
    /// <summary>
    /// The same 3000 is used for the coin check, the deduction and the price label.
    /// </summary>
    int price = 3000;

    YLZJ_GameData data;
    void Awake()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;

        for (int i = 0; i < data.PlayerSkinList.Count; i++)
        {
            GameObject item = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadSkinUIItem("PlayerSkinItem"), PlayerSkinGrids);
            item.GetComponent<PlayerItemCol>().index = i;
            // The sprite list is indexed by the same i, so it needs at least as many entries as
            // PlayerSkinList.
            item.transform.GetChild(0).GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadPlayerSprits()[i];
        }

        btnBuyPlayerSkin.onClick.AddListener(BtnBuyPlayerSkinClick);
        btnBuyPlayerSkinVideo.onClick.AddListener(BtnBuyPlayerSkinVideoClick);
    }
    void OnEnable()
    {
        // Destroy takes effect later in the frame, so the old preview can be removed while
        // iterating the children.
        foreach (Transform item in PlayerSkinPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPlayerSkin(data.playerID), PlayerSkinPos);

        foreach (Transform item in PlayerSkinGrids)
        {
            item.GetComponent<PlayerItemCol>().UpdataItem();
        }

        UpdatePlayerSkinInfo();
        CarShow.SetActive(false);
        PackShow.SetActive(false);
        PlayerShow.SetActive(true);

    }
    public void UpdateInfo()
    {
        foreach (Transform item in PlayerSkinPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPlayerSkin(data.playerID), PlayerSkinPos);

        foreach (Transform item in PlayerSkinGrids)
        {
            item.GetComponent<PlayerItemCol>().UpdataItem();
        }

        // Unlike OnEnable, this also swaps the in-game player to the newly equipped skin.
        YLZJ_GameCol.Instance.ChangePlayer();
    }

    void UpdatePlayerSkinInfo()
    {
        unLockIndex = new List<int>();
        for (int i = 0; i < data.PlayerSkinList.Count; i++)
        {
            if (!data.PlayerSkinList[i])
            {
                unLockIndex.Add(i);
            }
        }

        // When every skin is owned, both buy buttons are hidden. The handlers therefore do not run
        // with an empty locked list and cannot index into it.
        if (unLockIndex.Count == 0)
        {
            btnBuyPlayerSkin.gameObject.SetActive(false);
            btnBuyPlayerSkinVideo.gameObject.SetActive(false);
        }
        else
        {
            btnBuyPlayerSkinVideo.gameObject.SetActive(true);
            btnBuyPlayerSkin.gameObject.SetActive(true);
        }

        // The label turns red below the price, so 2999 coins shows red and 3000 shows white.
        if (data.coinsCount < price)
        {
            btnBuyPlayerSkin.transform.GetChild(1).GetComponent<Text>().color = Color.red;
        }
        else
        {
            btnBuyPlayerSkin.transform.GetChild(1).GetComponent<Text>().color = Color.white;
        }

        btnBuyPlayerSkin.transform.GetChild(1).GetComponent<Text>().text = "x" + price;
    }

    void BtnBuyPlayerSkinClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        if (data.coinsCount >= price)
        {
            // Random.Range with ints excludes the upper bound. With locked indices [2, 5, 7],
            // Range(0, 3) might return 1, which selects skin 5.
            int index = Random.Range(0, unLockIndex.Count);
            index = unLockIndex[index];
            data.PlayerSkinList[index] = true;
            data.playerID = index;
            data.coinsCount -= price;
            Singleton<YLZJ_DataManager>.Instance.SaveByJson();
            // The locked list is rebuilt so the next purchase cannot pick the skin just unlocked.
            UpdatePlayerSkinInfo();
            UpdateInfo();
            // This assumes the parent object carries YLZJ_AllSkinPanelCol.
            transform.parent.GetComponent<YLZJ_AllSkinPanelCol>().UpdataCoin();
            YLZJ_MainPanelCol.Instance.UpdateCoin();
        }
        else
        {
            AndroidInvoke.WelvaBex.ShowToast("金币不足");
        }
    }
    void BtnBuyPlayerSkinVideoClick()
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
    /// The ad path charges no coins, so it skips the coin refreshes. It picks from the list built
    /// at the last UpdatePlayerSkinInfo.
    /// </summary>
    private void DelayCall()
    {
        int index = Random.Range(0, unLockIndex.Count);
        index = unLockIndex[index];
        data.PlayerSkinList[index] = true;
        data.playerID = index;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        UpdatePlayerSkinInfo();
        UpdateInfo();
    }
}
