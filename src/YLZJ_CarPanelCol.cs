/*
 * Runs the car-skin tab of the shop. Awake builds one grid item per entry of the saved CarSkinList
 * and wires the two buy buttons. Each enable redraws the preview of the selected car, refreshes
 * the items and recomputes which skins are still locked. Buying with coins, or after a rewarded
 * video, picks a random locked skin, marks it owned, selects it and saves. It then rebuilds both
 * the shop preview and the car in the running game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_CarPanelCol : MonoBehaviour {
    public Transform CarGrids,CarPos;
    public Button btnBuyCar,btnBuyCarVideo;
    public List<int> unLockIndex;
    public GameObject CarShow, PackShow, PlayerShow;
    YLZJ_GameData data;
    private  int price= 1000;
    void Awake() {
        data = YLZJ_DataManager.Instance.data;
        for (int i = 0; i < data.CarSkinList.Count; i++)
        {
            GameObject car = Instantiate(YLZJ_ResManager.Instance.LoadSkinUIItem("CarItem"), CarGrids);
            car.GetComponent<CarItemCol>().index = i;
            // Sprite i must exist for every skin index, so the sprite list has to be at least as
            // long as CarSkinList.
            car.transform.GetChild(1).GetComponent<Image>().sprite =YLZJ_ResManager.Instance.LoadCarSprits()[ i];
        }
        btnBuyCar.onClick.AddListener(BtnBuyCarClick);
        btnBuyCarVideo.onClick.AddListener(BtnBuyCarVideoClick);
    }
    private void OnEnable()
    {
        // Destroy is deferred to the end of the frame, so removing children while iterating CarPos
        // is allowed.
        foreach (Transform item in CarPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(YLZJ_ResManager.Instance.LoadCarSkin(data.carID), CarPos).transform.localScale = Vector3.one;

        foreach (Transform item in CarGrids)
        {
            item.GetComponent<CarItemCol>().UpdataItem();
        }
        UpdateCarInfo();
        CarShow.SetActive(true);
        PackShow.SetActive(false);
        PlayerShow.SetActive(false);
    }
    public void UpdateInfo() {
        foreach (Transform item in CarPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(YLZJ_ResManager.Instance.LoadCarSkin(data.carID), CarPos);
        foreach (Transform item in CarGrids)
        {
            item.GetComponent<CarItemCol>().UpdataItem();
        }
        // Swaps the in-game car too, placing the new instance at the local origin of
        // YLZJ_GameCol's CarPos.
        Destroy(YLZJ_GameCol.Instance.Car);
        YLZJ_GameCol.Instance.Car = Instantiate(YLZJ_ResManager.Instance.LoadCarSkin(data.carID));
        YLZJ_GameCol.Instance.Car.transform.SetParent(YLZJ_GameCol.Instance.CarPos);
        YLZJ_GameCol.Instance.Car.transform.localPosition = Vector3.zero;
    }
    void UpdateCarInfo() {
        // Collects indices whose CarSkinList entry is false; for example, {true, false, true,
        // false} gives unLockIndex {1, 3}. Both buy buttons hide when the list is empty.
        unLockIndex = new List<int>();
        for (int i = 0; i < data.CarSkinList.Count; i++)
        {
            if (!data.CarSkinList[i])
            {
                unLockIndex.Add(i);
            }
        }
        if (unLockIndex.Count == 0)
        {
            btnBuyCar.gameObject.SetActive(false);
            btnBuyCarVideo.gameObject.SetActive(false);
        }
        else {
            btnBuyCarVideo.gameObject.SetActive(true);
            btnBuyCar.gameObject.SetActive(true);
            
        }
        // The price label turns red below 1000 coins, for example at 999, and white from 1000 up.
        if (data.coinsCount < price)
        {

            btnBuyCar.transform.GetChild(1).GetComponent<Text>().color = Color.red;
        }
        else {
            btnBuyCar.transform.GetChild(1).GetComponent<Text>().color = Color.white;
        }
        btnBuyCar.transform.GetChild(1).GetComponent<Text>().text = "x" + price;
    }
    void BtnBuyCarClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        if (data.coinsCount >= price)
        {

            // Random.Range with ints excludes the upper bound, so with unLockIndex {1, 3} it
            // yields 0 or 1, and the skin becomes 1 or 3.
            int index = Random.Range(0, unLockIndex.Count);
            index=unLockIndex[index];
            data.CarSkinList[index] = true;
            data.carID = index;
            data.coinsCount -= price;
            // Saved before the UI refresh; UpdateCarInfo then drops the bought index and recolours
            // the price for the new balance.
            YLZJ_DataManager.Instance.SaveByJson();
            UpdateCarInfo();
            UpdateInfo();
            // Expects the parent object to carry YLZJ_AllSkinPanelCol; both coin labels are
            // refreshed after the deduction.
            transform.parent.GetComponent<YLZJ_AllSkinPanelCol>().UpdataCoin();
            YLZJ_MainPanelCol.Instance.UpdateCoin();


        }
        else
        {
            AndroidInvoke.WelvaBex.ShowToast("金币不足");
        }
        
    }
    void BtnBuyCarVideoClick() {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
       
        AndroidInvoke.WelvaBex.OpenAd((str) =>
        {
            if (str == "success")
            {

                // The unlock runs 0.1 s later through Invoke on this component rather than inside
                // the ad callback.
                Invoke("DelayCall", 0.1f);
            }
            else {
                AndroidInvoke.WelvaBex.ShowToast("暂无视频广告，请稍后再试");
            }
        });

    }

    /// <summary>
    /// Same unlock as the coin purchase but with no deduction, so no coin labels are refreshed.
    /// </summary>
    void DelayCall() {
        int index = Random.Range(0, unLockIndex.Count);
        index = unLockIndex[index];
        data.CarSkinList[index] = true;
        data.carID = index;
        YLZJ_DataManager.Instance.SaveByJson();
        UpdateCarInfo();
        UpdateInfo();
    }
}
