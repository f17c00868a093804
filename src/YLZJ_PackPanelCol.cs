/*
 * Awake builds the grid once, from the save data's PackSkinList, and adds the buy listeners.
 * OnEnable and UpdateInfo both replace the preview model under PackPos with the equipped pack and
 * refresh every grid item. UpdateInfo also changes the pack on the player in the level. OnEnable
 * additionally refreshes the buy buttons and shows only the pack preview stage. unLockIndex,
 * rebuilt by UpdatePackInfo, is what both unlock paths draw from.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pack skin tab: builds one grid item per pack skin and unlocks a random locked pack for 2000
/// coins or a rewarded ad, then equips it.
/// </summary>
public class YLZJ_PackPanelCol : MonoBehaviour
{
    public Transform PackGrids;
    public Transform PackPos;
    public Button btnBuyPack;
    public Button btnBuyPackVideo;
    public List<int> unLockIndex;

    public GameObject CarShow;
    public GameObject PackShow;
    public GameObject PlayerShow;
    int price = 2000;

    YLZJ_GameData data;
    void Awake()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;

        for (int i = 0; i < data.PackSkinList.Count; i++)
        {
            // Item i stands for PackSkinList[i]. Its sprite goes on child 0, the Icon of the
            // unframed PackItem.
            GameObject item = Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadSkinUIItem("PackItem"), PackGrids);
            item.GetComponent<PackItemCol>().index = i;
            item.transform.GetChild(0).GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadPackSprits()[i];
        }

        btnBuyPack.onClick.AddListener(BtnBuyPackClick);
        btnBuyPackVideo.onClick.AddListener(BtnBuyPackVideoClick);
    }
    void OnEnable()
    {
        // Destroy takes effect at the end of the frame, so the loop still sees every child. The
        // old model and the new one both exist until then.
        foreach (Transform item in PackPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPackSkin(data.packID), PackPos);

        foreach (Transform item in PackGrids)
        {
            item.GetComponent<PackItemCol>().UpdataItem();
        }

        UpdatePackInfo();
        CarShow.SetActive(false);
        PackShow.SetActive(true);
        PlayerShow.SetActive(false);
    }
    public void UpdateInfo()
    {
        foreach (Transform item in PackPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPackSkin(data.packID), PackPos);

        foreach (Transform item in PackGrids)
        {
            item.GetComponent<PackItemCol>().UpdataItem();
        }

        // The pack on the player in the level changes too.
        YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().ChangePack();
    }

    void UpdatePackInfo()
    {
        // Rebuilt from scratch each time. For example, PackSkinList [true, false, true, false,
        // false, true] gives {1, 3, 4}.
        unLockIndex = new List<int>();
        for (int i = 0; i < data.PackSkinList.Count; i++)
        {
            if (!data.PackSkinList[i])
            {
                unLockIndex.Add(i);
            }
        }

        // With every pack unlocked, both buy buttons are hidden.
        if (unLockIndex.Count == 0)
        {
            btnBuyPack.gameObject.SetActive(false);
            btnBuyPackVideo.gameObject.SetActive(false);
        }
        else
        {
            btnBuyPackVideo.gameObject.SetActive(true);
            btnBuyPack.gameObject.SetActive(true);
        }

        // The price turns red while coins are below 2000: 1999 shows red, 2000 shows white.
        if (data.coinsCount < price)
        {
            btnBuyPack.transform.GetChild(1).GetComponent<Text>().color = Color.red;
        }
        else
        {
            btnBuyPack.transform.GetChild(1).GetComponent<Text>().color = Color.white;
        }

        // Child 1 of the buy button is its price Text.
        btnBuyPack.transform.GetChild(1).GetComponent<Text>().text = "x" + price;
    }

    void BtnBuyPackClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        if (data.coinsCount >= price)
        {
            // Random.Range with ints excludes the upper bound. With three locked packs it gives a
            // position from 0 to 2, which is then mapped to the pack index.
            int index = Random.Range(0, unLockIndex.Count);
            index = unLockIndex[index];
            data.PackSkinList[index] = true;
            data.packID = index;
            // The pack is unlocked and equipped, coins are taken, and everything is saved before
            // the views refresh. UpdatePackInfo runs first, so the buttons and price colour
            // reflect the new coin count.
            data.coinsCount -= price;
            Singleton<YLZJ_DataManager>.Instance.SaveByJson();
            UpdatePackInfo();
            UpdateInfo();
            // The parent is the AllSkinPanel object, which holds the shop's coin text. The main
            // panel's coin text is refreshed too.
            transform.parent.GetComponent<YLZJ_AllSkinPanelCol>().UpdataCoin();
            YLZJ_MainPanelCol.Instance.UpdateCoin();
        }
        else
        {
            AndroidInvoke.WelvaBex.ShowToast("金币不足");
        }
    }
    void BtnBuyPackVideoClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        // Only the exact string "success" unlocks a pack; any other answer shows a toast.
        AndroidInvoke.WelvaBex.OpenAd((str) =>
        {
            if (str == "success")
            {
                // Invoke calls DelayCall by name after 0.1 seconds of scaled time.
                Invoke("DelayCall", 0.1f);
            }
            else
            {
                AndroidInvoke.WelvaBex.ShowToast("暂无视频广告，请稍后再试");
            }

        });

    }

    private void DelayCall()
    {
        // Draws from the unLockIndex list built at the last refresh. No coins are taken on this
        // path, and the coin texts are left as they are.
        int index = Random.Range(0, unLockIndex.Count);
        index = unLockIndex[index];
        data.PackSkinList[index] = true;
        data.packID = index;
        Singleton<YLZJ_DataManager>.Instance.SaveByJson();
        UpdatePackInfo();
        UpdateInfo();
    }
}
