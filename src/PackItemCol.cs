/*
 * Draws and handles one pack tile in the skin list, keyed by index. UpdataItem reads packID,
 * PackSkinList and the string end times in PackLimitTimeList to choose highlight, tint, lock
 * overlay and countdown badge. BtnClick selects an owned pack or one in a running trial, saves,
 * and refreshes the YLZJ_PackPanelCol two parents up. TxtJiShi updates the remaining time each
 * real second; at expiry it falls back to pack 0 if this pack was selected.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// skin界面中的item
/// </summary>
public class PackItemCol : MonoBehaviour
{
    /// <summary>
    /// Also used as the position in PackSkinList and PackLimitTimeList and compared with
    /// data.packID.
    /// </summary>
    public int index;//包包的ID值
    private YLZJ_GameData data;
    private Button btn;
    private Transform imgJiShi;
    private Transform txtJiShi;
    void Awake()
    {
        // Shared data object; packID is written here before SaveByJson.
        data = Singleton<YLZJ_DataManager>.Instance.data;
        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(BtnClick);
        // Fixed layout: child 0 is the pack image, child 1 the lock overlay, child 2 the countdown
        // badge with its Text at child 1.
        imgJiShi = transform.GetChild(2);
        txtJiShi = transform.GetChild(2).GetChild(1);
    }
    /// <summary>
    /// Selected packs always show the image untinted with no lock; unselected locked packs are
    /// blacked out unless a trial is still running, which also shows the badge.
    /// </summary>
    public void UpdataItem()
    {
        if (data.packID == index)
        {
            transform.GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadImg("skin_Choose");
            transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            transform.GetChild(1).gameObject.SetActive(false);
            if (data.PackSkinList[index])
            {
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                // A negative GetBetweenSec(now, end) means the trial end is still ahead; the text
                // uses the reversed difference cast to int seconds.
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) < 0)
                {
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PackLimitTimeList[index]), DateTime.Now));
                    // Named start, matching the StopCoroutine("TxtJiShi") call inside the
                    // coroutine.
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
            if (data.PackSkinList[index])
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                transform.GetChild(1).gameObject.SetActive(false);
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 1);
                transform.GetChild(1).gameObject.SetActive(true);
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) < 0)
                {
                    transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    transform.GetChild(1).gameObject.SetActive(false);
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PackLimitTimeList[index]), DateTime.Now));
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
    /// Reselecting the current pack does nothing beyond the sound; a locked pack with an expired or
    /// past trial only shows the not-yet-unlocked toast.
    /// </summary>
    void BtnClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        if (data.packID != index)
        {
            if (data.PackSkinList[index])
            {
                data.packID = index;
                Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                transform.parent.parent.GetComponent<YLZJ_PackPanelCol>().UpdateInfo();
            }
            else
            {
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) < 0)
                {
                    data.packID = index;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                    transform.parent.parent.GetComponent<YLZJ_PackPanelCol>().UpdateInfo();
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
        while (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) < 0)
        {
            // The wait ignores Time.timeScale, so the countdown keeps going during a pause.
            yield return new WaitForSecondsRealtime(1);
            txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PackLimitTimeList[index]), DateTime.Now));
            if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PackLimitTimeList[index])) >= 0)
            {
                // An expired pack is deselected only when it is the current one; the panel refresh
                // runs regardless.
                if (data.packID == index)
                {
                    data.packID = 0;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                }
                transform.parent.parent.GetComponent<YLZJ_PackPanelCol>().UpdateInfo();
                StopCoroutine("TxtJiShi");
            }
        }
    }
}
