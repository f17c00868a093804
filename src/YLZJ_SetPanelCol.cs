/*
 * A settings panel that toggles sound effects, music and vibration. Each toggle button has two
 * child objects: child 0 is shown when the setting is on and child 1 when it is off. OnEnable
 * redraws all three from stored state every time the panel is shown, and each click flips the
 * stored value, saves it and redraws that one button. Sound and music are kept as floats in
 * PlayerPrefs, while vibration is a flag in the shared game data that is saved through the data
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_SetPanelCol : MonoBehaviour
{
    public Button btnClose;
    public Button btnYinLiang;//声音
    public Button btnYinYue;//音乐
    public Button btnShake;//震动
    /// <summary>
    /// Fetched fresh in OnEnable, so BtnShakeClick reads and writes whatever data object the
    /// manager holds at the time the panel was last shown.
    /// </summary>
    YLZJ_GameData data;
    // Start is called before the first frame update
    void Start()
    {
        // Listeners are added once in Start rather than in OnEnable, so reopening the panel does
        // not stack duplicate handlers.
        btnClose.onClick.AddListener(BtnCloseClick);
        btnYinLiang.onClick.AddListener(BtnYinLiangClick);
        btnYinYue.onClick.AddListener(BtnYinYueClick);
        btnShake.onClick.AddListener(BtnShakeClick);
    }
    private void OnEnable()
    {
        data = Singleton<YLZJ_DataManager>.Instance.data;
        // Only an exact stored 1 counts as on. A missing key reads back as 0, and a stored value
        // such as 0.5 also shows the off icon.
        if (PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs) == 1)
        {
            btnYinYue.transform.GetChild(0).gameObject.SetActive(true);
            btnYinYue.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            btnYinYue.transform.GetChild(0).gameObject.SetActive(false);
            btnYinYue.transform.GetChild(1).gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs) == 1)
        {
            btnYinLiang.transform.GetChild(0).gameObject.SetActive(true);
            btnYinLiang.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            btnYinLiang.transform.GetChild(0).gameObject.SetActive(false);
            btnYinLiang.transform.GetChild(1).gameObject.SetActive(true);
        }
        if (data.isShake)
        {
            btnShake.transform.GetChild(0).gameObject.SetActive(true);
            btnShake.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            btnShake.transform.GetChild(0).gameObject.SetActive(false);
            btnShake.transform.GetChild(1).gameObject.SetActive(true);
        }
    }
    void __OpenAdInters()
    {
        AndroidInvoke.WelvaBex.OpenAdInters();
    }
    //关闭
    void BtnCloseClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_GameData.SoundTypCol.clickButton, 1);
        // Hiding the panel is enough to close it, because the next activation runs OnEnable and
        // redraws every button.
        this.gameObject.SetActive(false);
    }
    //音效
    void BtnYinLiangClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_GameData.SoundTypCol.clickButton, 1);
        // Same rule as in OnEnable: a stored 1 becomes 0, and any other value, including an absent
        // key, becomes 1.
        if (PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs) == 1)
        {
            PlayerPrefs.SetFloat(AudioManager.Instance.soundVolumePrefs, 0);
            btnYinLiang.transform.GetChild(0).gameObject.SetActive(false);
            btnYinLiang.transform.GetChild(1).gameObject.SetActive(true);
            // PlayerPrefs keeps the choice for later sessions, and this call applies the new
            // volume now.
            AudioManager.Instance.ChangeSoundVolume(0);
        }
        else
        {
            PlayerPrefs.SetFloat(AudioManager.Instance.soundVolumePrefs, 1);
            btnYinLiang.transform.GetChild(0).gameObject.SetActive(true);
            btnYinLiang.transform.GetChild(1).gameObject.SetActive(false);
            AudioManager.Instance.ChangeSoundVolume(1);
        }
    }

    //音乐
    void BtnYinYueClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_GameData.SoundTypCol.clickButton, 1);
        if (PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs) == 1)
        {
            PlayerPrefs.SetFloat(AudioManager.Instance.musicVolumePrefs, 0);
            btnYinYue.transform.GetChild(0).gameObject.SetActive(false);
            btnYinYue.transform.GetChild(1).gameObject.SetActive(true);
            AudioManager.Instance.ChangeMusicVolume(0);
        }
        else
        {
            PlayerPrefs.SetFloat(AudioManager.Instance.musicVolumePrefs, 1);
            btnYinYue.transform.GetChild(0).gameObject.SetActive(true);
            btnYinYue.transform.GetChild(1).gameObject.SetActive(false);
            AudioManager.Instance.ChangeMusicVolume(1);
        }
    }
    void BtnShakeClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_GameData.SoundTypCol.clickButton, 1);
        if (data.isShake)
        {
            data.isShake = false;
            // Saving right after the flag changes means the new vibration setting survives even if
            // the panel is never closed.
            Singleton<YLZJ_DataManager>.Instance.SaveByJson();
            btnShake.transform.GetChild(0).gameObject.SetActive(false);
            btnShake.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            data.isShake = true;
            Singleton<YLZJ_DataManager>.Instance.SaveByJson();
            btnShake.transform.GetChild(0).gameObject.SetActive(true);
            btnShake.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
