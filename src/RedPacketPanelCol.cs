/*
 * Each opening stores the type and close callback. Closing plays the click sound, hides the panel,
 * sets Time.timeScale back to 1, then runs the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包界面：拾取红包时游戏已暂停，关闭时恢复时间
/// </summary>
public class RedPacketPanelCol : MonoSingleton<RedPacketPanelCol>
{
    public Button btnClose;
    public RedTypes redType;
    private Action onClose;

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }

    public void ActiveRedPanel(RedTypes type, Action onClose = null)
    {
        redType = type;
        this.onClose = onClose;
        // Removing before adding keeps exactly one close listener, however many times the panel is
        // opened.
        btnClose.onClick.RemoveListener(BtnCloseClick);
        btnClose.onClick.AddListener(BtnCloseClick);
        gameObject.SetActive(true);
    }

    void BtnCloseClick()
    {
        AudioManager.Instance.PlaySound((int)YLZJ_EasySound.clickSound);
        gameObject.SetActive(false);
        Time.timeScale = 1;
        if (onClose != null)
        {
            onClose();
        }
    }
}
