/*
 * Drives the player character and the follow camera. While isMove is true, each frame scans a
 * sphere around the player and tweens matching objects into packPos. Absorbables add score and a
 * pooled floating score text; HB objects end in a time stop and a red packet panel. OnMonveStart
 * and OnMonveEnd switch between moving and crouching, changing collider trigger mode and animator
 * flags. GameOver, GameFail and touching the car with sld of at least 0.6 are the paths that end a
 * round.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class YLZJ_PlayerCol : MonoBehaviour
{

    /// <summary>
    /// Set by OnMonveStart and cleared by OnMonveEnd; absorption runs only while it is true.
    /// </summary>
    public bool isMove;
    public Animator playerAnimator;
    public Animator xiangZiAnimator;
    /// <summary>
    /// Anchor that holds the pack skin and the trail, and the point absorbed objects fly to.
    /// </summary>
    public Transform packPos;
    private bool isMouseDown;
    private Vector3 lastMousePosition = Vector3.zero;
    private Collider[] colliders;

    public ETCJoystick _etcJoystick;
    private YLZJ_GameData data;
    private void Start()
    {
        // Data must be cached before ChangePack reads data.packID.
        data = Singleton<YLZJ_DataManager>.Instance.data;
        ChangePack();
    }
    private void OnEnable()
    {
        // Resets the joystick speed to 4 on each enable; JiaSuKaiJu raises it to 4.8.
        _etcJoystick.tmSpeed = 4f;
        Camera.main.transform.LookAt(transform.position + Vector3.up * 2f);
        // Snaps the camera to the fixed cameraOffset so the first Update lerp begins at the target
        // instead of sweeping in from elsewhere.
        Camera.main.transform.position = transform.position + cameraOffset;
    }
    private void Update()
    {
        if (isMove)
        {
            // Sphere of radius 2 centred 0.8 above the player's pivot.
            colliders = Physics.OverlapSphere(transform.position + new Vector3(0, 0.8f, 0), 2f);
            foreach (var col in colliders)
            {
                // The tween below lasts 0.4 s while the object stays in range, so isBeUsed and the
                // disabled collider stop it from scoring again on later frames.
                if (col.tag == "Absorbable" && !col.GetComponent<YLZJ_AbsorbableCol>().isBeUsed)
                {
                    AudioManager.Instance.PlaySound(15);
                    col.GetComponent<Collider>().enabled = false;
                    // Device vibration (10, 10) only when the player has shaking enabled in the
                    // saved data.
                    if (data.isShake)
                    {
                        AndroidInvoke.WelvaBex.Shock(10, 10);
                    }
                    col.GetComponent<YLZJ_AbsorbableCol>().isBeUsed = true;
                    Transform txtScore = PathologicalGames.PoolManager.Pools["UIPool"].Spawn("txtScore");
                    // Ab_Type values not listed here leave the pooled text's color as it was.
                    switch (col.GetComponent<YLZJ_AbsorbableCol>().ab_Type)
                    {
                        case Ab_Type.YiBan:
                            txtScore.GetComponent<Text>().color = white;
                            break;

                        case Ab_Type.TeShu_1:
                            txtScore.GetComponent<Text>().color = yellow;
                            break;

                        case Ab_Type.TeShu_2:
                            txtScore.GetComponent<Text>().color = red;
                            break;
                    }
                    MonoSingleton<YLZJ_GameCol>.Instance.CurrentScore += col.GetComponent<YLZJ_AbsorbableCol>().Score;

                    // Projects a point 0.5 above the object to the screen, then onto the score
                    // text's plane through the UI camera; if that conversion fails, the text stays
                    // where the pool spawned it.
                    Vector3 pos = Camera.main.WorldToScreenPoint(col.transform.position + new Vector3(0, 0.5f, 0));
                    Vector3 pp;
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(txtScore.GetComponent<RectTransform>(), pos, MonoSingleton<YLZJ_GameCol>.Instance.UICamera, out pp))
                    {
                        txtScore.transform.position = pp;
                    }
                    txtScore.GetComponent<YLZJ_TxtScoreCol>().Active(col.GetComponent<YLZJ_AbsorbableCol>().Score);
                    // All three tweens share duration, so the object shrinks to 0.01 scale as it
                    // arrives 0.4 units in front of packPos.
                    col.transform.DORotate(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)), duration);
                    col.transform.DOMove(packPos.position + transform.forward * 0.4f, duration);
                    col.transform.DOScale(Vector3.one * 0.01f, duration).SetEase(Ease.OutBack).OnComplete(() =>
                    {
                        Destroy(col.gameObject);
                        // Runs after every absorbed object is destroyed, so the highlight check
                        // follows the remaining count.
                        IsOpenHighLight();
                    });
                }
                // HB items have no isBeUsed guard; disabling the collider keeps one staying in
                // range from starting this tween again on later frames.
                if (col.tag == "HB")
                {
                    col.GetComponent<Collider>().enabled = false;
                    col.transform.DORotate(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)), duration);
                    col.transform.DOMove(packPos.position + transform.forward * 0.4f, duration);
                    col.transform.DOScale(Vector3.one * 0.01f, duration).SetEase(Ease.OutBack).OnComplete(() =>
                    {
                        Destroy(col.gameObject);
                        // Setting the time scale to 0 pauses scaled-time gameplay while the red
                        // packet panel is shown.
                        Time.timeScale = 0;
                        RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.xjRed);
                    });
                }
            }
        }
        // Runs whether or not the player is moving, so the camera always follows.
        var targetPos = transform.position + cameraOffset;

        // A fixed factor of 0.7 per frame: a 1-unit gap becomes 0.3 after one frame and 0.09 after
        // two, so smoothness depends on frame rate.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, targetPos, 0.7f);
        Camera.main.transform.LookAt(transform.position + Vector3.up * 2f);
    }

    /// <summary>
    /// 打开背包里那一圈
    /// </summary>
    private void IsOpenHighLight()
    {
        // Example: with 6 children left nothing happens; once 5 or fewer remain, every remaining
        // absorbable turns on its highlight.
        if (MonoSingleton<YLZJ_GameCol>.Instance.Absorbables.childCount <= 5)
        {
            foreach (Transform item in MonoSingleton<YLZJ_GameCol>.Instance.Absorbables)
            {
                item.GetComponent<YLZJ_AbsorbableCol>().OpenHighLight();
            }
        }
    }
    Color white = new Color(1, 1, 1, 1);
    Color yellow = new Color(0.93f, 0.8f, 0.3f, 1);
    Color red = new Color(1, 0, 0, 1);
    /// <summary>
    /// Camera sits 10 above and 8 behind the player, looking at a point 2 above it.
    /// </summary>
    Vector3 cameraOffset = new Vector3(0, 10, -8);
    float duration = 0.4f;
    /// <summary>
    /// Speed boost for the round start, which also adds a trail from Resources under packPos;
    /// ChangePack later removes every packPos child, and the trail with them.
    /// </summary>
    public void JiaSuKaiJu()
    {
        _etcJoystick.tmSpeed = 4.8f;
        GameObject go = Resources.Load<GameObject>("TX/tuowei");
        Debug.Log("测试：加载拖尾成功");
        Instantiate(go, packPos);
    }
    /// <summary>
    /// 修改背包
    /// </summary>
    public void ChangePack()
    {
        // Clears the old pack and any other children before adding the skin for the saved packID.
        foreach (Transform item in packPos)
        {
            Destroy(item.gameObject);
        }
        Instantiate(Singleton<YLZJ_ResManager>.Instance.LoadPackSkin(data.packID), packPos);
    }

    /// <summary>
    /// 倒计时结束
    /// </summary>
    public void GameOver()
    {
        // Ends play and the chase and locks the joystick; sld at or above 0.6 shows the pass
        // panel, otherwise the fail panel, and the game panel is hidden in both cases.
        MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying = false;
        MonoSingleton<YLZJ_GameCol>.Instance.IsStopZhui = true;
        _etcJoystick.activated = false;
        if (MonoSingleton<YLZJ_GameCol>.Instance.sld >= 0.6f)
        {
            MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(false);
            MonoSingleton<YLZJ_GamePanelCol>.Instance.PassPanel.SetActive(true);
        }
        else
        {
            MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(false);
            MonoSingleton<YLZJ_GamePanelCol>.Instance.FailPanel.SetActive(true);
        }
    }
    /// <summary>
    /// 失败
    /// </summary>
    public void GameFail()
    {
        MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying = false;
        MonoSingleton<YLZJ_GameCol>.Instance.IsStopZhui = true;
        _etcJoystick.activated = false;
        // isRevie allows one revive offer; a second failure goes straight to the fail panel.
        if (!MonoSingleton<YLZJ_GameCol>.Instance.isRevie)
        {
            MonoSingleton<YLZJ_GamePanelCol>.Instance.RevivePanel.SetActive(true);
            MonoSingleton<YLZJ_GameCol>.Instance.isRevie = true;
        }
        else
        {
            MonoSingleton<YLZJ_GamePanelCol>.Instance.FailPanel.SetActive(true);
        }
    }
    #region 动画部分
    public void OnMonveStart()
    {
        if (MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying)
        {
            // A solid collider while moving lets OnCollisionEnter fire against the car; trigger
            // colliders do not raise collision callbacks.
            transform.GetComponent<Collider>().isTrigger = false;
            AudioManager.Instance.PlaySound(10);
            playerAnimator.SetTrigger("Start");
            playerAnimator.SetBool("Dun", false);
            xiangZiAnimator.SetBool("Active", false);
            isMove = true;
        }

    }

    public void OnMonveEnd()
    {
        if (MonoSingleton<YLZJ_GameCol>.Instance.IsPlaying)
        {
            // The box animation plays only on a real move-to-stop change, not when a stop event
            // repeats.
            if (isMove)
            {
                xiangZiAnimator.gameObject.SetActive(true);
                xiangZiAnimator.SetBool("Active", true);
            }
            transform.GetComponent<Collider>().isTrigger = true;
            AudioManager.Instance.PlaySound(10);
            playerAnimator.SetBool("Dun", true);
            isMove = false;
        }

    }

    public void BeZhua()
    {
        playerAnimator.SetTrigger("Die");
        xiangZiAnimator.gameObject.SetActive(false);
    }

    public void Revive()
    {
        AudioManager.Instance.PlaySound(16);
        // Clearing and reloading the controller from Resources restarts its state machine, so the
        // character leaves the Die state set in BeZhua.
        playerAnimator.runtimeAnimatorController = null;
        playerAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animator/Player");
        AudioManager.Instance.PlayMusic(1, true);
    }
    #endregion

    //检测人物是否接通粥车
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Car")
        {
            // Contact with the car below an sld of 0.6 does nothing.
            if (MonoSingleton<YLZJ_GameCol>.Instance.sld >= 0.6f)
            {
                AudioManager.Instance.PlaySound(14);
                MonoSingleton<YLZJ_GameCol>.Instance.IsStopZhui = true;
                gameObject.SetActive(false);
                // The car's 10-unit slide over 2 s runs on its own; GameOver is called at once,
                // without waiting for it.
                MonoSingleton<YLZJ_GameCol>.Instance.Car.transform.DOBlendableMoveBy((Vector3.right * 10), 2f).OnComplete(() =>
                {
                });
                GameOver();
            }

        }
    }
}
