/*
 * Draws and handles one car tile in the skin list. UpdataItem builds the tile's look from shared
 * game data: whether this index is the selected car, is owned in CarSkinList, or is in a trial
 * whose end time is stored as a string in CarLimitTimeList. BtnClick selects usable cars, saves,
 * and asks the YLZJ_CarPanelCol two levels up to refresh. While a trial runs, TxtJiShi ticks the
 * countdown and, when it expires, drops the selection back to car 0.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// skin界面中的item
/// </summary>
public class CarItemCol : MonoBehaviour
{
    /// <summary>
    /// Indexes CarSkinList and CarLimitTimeList and is compared with data.carID to detect
    /// selection.
    /// </summary>
    public int index;
    private YLZJ_GameData data;
    private Button btn;
    private Transform imgJiShi;
    private Transform txtJiShi;
    void Awake()
    {
        // Cached shared data object; carID is changed here before SaveByJson is called.
        data = Singleton<YLZJ_DataManager>.Instance.data;
        btn = GetComponent<Button>();
        btn.onClick.AddListener(BtnClick);
        // Depends on child order: child 3 is the countdown badge and its child 1 holds the Text,
        // while children 1 and 2 are the car image and lock overlay used in UpdataItem.
        imgJiShi = transform.GetChild(3);
        txtJiShi = transform.GetChild(3).GetChild(1);
    }
    /// <summary>
    /// Covers selected or unselected, crossed with owned, trial running or locked. Only unselected
    /// locked cars get a black tint with child 2 shown, and the badge appears only while a trial
    /// runs.
    /// </summary>
    public void UpdataItem()
    {
        if (data.carID == index)
        {
            transform.GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadImg("skin_Choose");
            transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            transform.GetChild(2).gameObject.SetActive(false);
            if (data.CarSkinList[index])
            {
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                // A trial counts as running while GetBetweenSec(now, end) is negative; the
                // remaining time shown swaps the arguments and truncates to whole seconds.
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) < 0)
                {
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.CarLimitTimeList[index]), DateTime.Now));
                    // Started by name so that the string-based StopCoroutine inside TxtJiShi
                    // refers to it.
                    StartCoroutine("TxtJiShi");
                }
                else
                {
                    imgJiShi.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            transform.GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadImg("skin_NoChoose");
            if (data.CarSkinList[index])
            {
                transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                transform.GetChild(2).gameObject.SetActive(false);
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                transform.GetChild(1).GetComponent<Image>().color = new Color(0, 0, 0, 1);
                transform.GetChild(2).gameObject.SetActive(true);
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) < 0)
                {
                    transform.GetChild(1).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    transform.GetChild(2).gameObject.SetActive(false);
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.CarLimitTimeList[index]), DateTime.Now));
                    StartCoroutine("TxtJiShi");
                }
                else
                {
                    imgJiShi.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Clicking the car that is already selected only plays the sound. Owned cars and cars in a
    /// running trial become selected and are saved; any other car shows the not-yet-unlocked toast.
    /// </summary>
    void BtnClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        if (data.carID != index)
        {
            if (data.CarSkinList[index])
            {
                data.carID = index;
                Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                transform.parent.parent.GetComponent<YLZJ_CarPanelCol>().UpdateInfo();
            }
            else
            {
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) < 0)
                {
                    data.carID = index;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                    transform.parent.parent.GetComponent<YLZJ_CarPanelCol>().UpdateInfo();
                }
                else
                {
                    AndroidInvoke.WelvaBex.ShowToast("暂未解锁");
                }
            }
        }
    }
    IEnumerator TxtJiShi()
    {
        while (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) < 0)
        {
            // A realtime wait keeps the countdown running while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
            txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.CarLimitTimeList[index]), DateTime.Now));
            if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.CarLimitTimeList[index])) >= 0)
            {
                // Only a selected expired car is reset to 0 and saved; the panel is refreshed in
                // either case.
                if (data.carID == index)
                {
                    data.carID = 0;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                }
                transform.parent.parent.GetComponent<YLZJ_CarPanelCol>().UpdateInfo();
                StopCoroutine("TxtJiShi");
            }
        }
    }
}
