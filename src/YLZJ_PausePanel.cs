/*
 * Pauses the game while shown. OnEnable opens an interstitial ad and sets Time.timeScale to 0.
 * Each button hides the panel and restores timeScale to 1, then resumes play, returns to the main
 * screen or replays through NextLv.
 */
using UnityEngine;
using UnityEngine.UI;

public class YLZJ_PausePanel : MonoBehaviour
{
    public Button btnContinue;
    public Button btnBack;
    public Button btnRePlay;
    void Start()
    {
        // Start runs once per object, so these listeners are added only once, even across repeated
        // enables.
        btnContinue.onClick.AddListener(BtnContinueClick);
        btnBack.onClick.AddListener(BtnBackClick);
        btnRePlay.onClick.AddListener(BtnRePlayClick);
    }
    void OnEnable()
    {
        AndroidInvoke.WelvaBex.OpenAdInters();

        Time.timeScale = 0;
    }

    void __OpenAdInters()
    {
        AndroidInvoke.WelvaBex.OpenAdInters();
    }

    void BtnContinueClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        gameObject.SetActive(false);

        // Without restoring timeScale, any scaled time would stay frozen after the panel closes.
        Time.timeScale = 1;
    }

    void BtnBackClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        gameObject.SetActive(false);
        Time.timeScale = 1;
        YLZJ_GameCol.Instance.BackMain();
    }

    void BtnRePlayClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound, 1);
        gameObject.SetActive(false);
        Time.timeScale = 1;
        YLZJ_GameCol.Instance.NextLv();
    }
}
