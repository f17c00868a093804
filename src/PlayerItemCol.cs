/*
 * Draws and handles one character skin tile. UpdataItem compares index with playerID and checks
 * PlayerSkinList and the trial end string in PlayerLimitTimeList to set highlight, tint, lock and
 * countdown badge. BtnClick switches to owned characters or those in a running trial, saves via
 * the data manager, and refreshes the YLZJ_PlayerPanelCol two levels up. TxtJiShi updates the
 * countdown every real second and, once the trial ends, moves selection back to character 0 if
 * needed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// skin界面中的item
/// </summary>
public class PlayerItemCol : MonoBehaviour
{
    /// <summary>
    /// Position in PlayerSkinList and PlayerLimitTimeList, also compared with data.playerID.
    /// </summary>
    public int index;
    private YLZJ_GameData data;
    private Button btn;
    private Transform imgJiShi;
    private Transform txtJiShi;
    void Awake()
    {
        // Shared data object whose playerID is updated here before SaveByJson.
        data = Singleton<YLZJ_DataManager>.Instance.data;
        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(BtnClick);
        // Child 0 is the character image, child 1 the lock overlay, child 2 the countdown badge
        // with its Text at child 1; changing this order breaks these lookups.
        imgJiShi = transform.GetChild(2);
        txtJiShi = transform.GetChild(2).GetChild(1);
    }
    /// <summary>
    /// The badge shows only for a running trial; an unselected character that is neither owned nor
    /// in trial is tinted black and shows the lock.
    /// </summary>
    public void UpdataItem()
    {
        if (data.playerID == index)
        {
            transform.GetComponent<Image>().sprite = Singleton<YLZJ_ResManager>.Instance.LoadImg("skin_Choose");
            transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            transform.GetChild(1).gameObject.SetActive(false);
            if (data.PlayerSkinList[index])
            {
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                // Trial is running while GetBetweenSec(now, end) is below zero; the label shows
                // the swapped difference truncated to int seconds.
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) < 0)
                {
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PlayerLimitTimeList[index]), DateTime.Now));
                    // Started by string so the StopCoroutine("TxtJiShi") call inside it refers to
                    // the same name.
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
            if (data.PlayerSkinList[index])
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                transform.GetChild(1).gameObject.SetActive(false);
                imgJiShi.gameObject.SetActive(false);
            }
            else
            {
                transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 1);
                transform.GetChild(1).gameObject.SetActive(true);
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) < 0)
                {
                    transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    transform.GetChild(1).gameObject.SetActive(false);
                    imgJiShi.gameObject.SetActive(true);
                    txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PlayerLimitTimeList[index]), DateTime.Now));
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
    /// No change when the tapped character is already selected; unowned characters with no running
    /// trial only show the not-yet-unlocked toast.
    /// </summary>
    void BtnClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        if (data.playerID != index)
        {
            if (data.PlayerSkinList[index])
            {
                data.playerID = index;
                Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                transform.parent.parent.GetComponent<YLZJ_PlayerPanelCol>().UpdateInfo();
            }
            else
            {
                if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) < 0)
                {
                    data.playerID = index;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                    transform.parent.parent.GetComponent<YLZJ_PlayerPanelCol>().UpdateInfo();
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
        while (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) < 0)
        {
            // Realtime waiting keeps the countdown updating even when Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
            txtJiShi.GetComponent<Text>().text = TimeTools.FormatTwoTime((int)TimeTools.GetBetweenSec(DateTime.Parse(data.PlayerLimitTimeList[index]), DateTime.Now));
            if (TimeTools.GetBetweenSec(DateTime.Now, DateTime.Parse(data.PlayerLimitTimeList[index])) >= 0)
            {
                // Resets to character 0 and saves only if the expired character was selected; the
                // panel refresh happens either way.
                if (data.playerID == index)
                {
                    data.playerID = 0;
                    Singleton<YLZJ_DataManager>.Instance.SaveByJson();
                }
                transform.parent.parent.GetComponent<YLZJ_PlayerPanelCol>().UpdateInfo();

                StopCoroutine("TxtJiShi");
            }
        }
    }
}
