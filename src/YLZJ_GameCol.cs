/*
 * Singleton that loads the current level prefab, totals its absorbable scores and tracks play
 * state and progress. LoadLv replaces any existing level. The level's own YLZJ_LVCol then fills
 * player, Car, CarPos and Enemys back into this object. NextLv and BackMain reload the level and
 * switch panels.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class YLZJ_GameCol : MonoSingleton<YLZJ_GameCol>
{
    //开始游戏
    public bool IsPlaying;
    public Camera UICamera;
    public GameObject CurrentLVObj;
    public GameObject player;
    //当前关卡总分数
    public int CurrentLvAllScore;
    //当前关卡分数
    public int CurrentScore;
    public Transform Absorbables;
    YLZJ_GameData data;
    public int LV=1;
    public Transform CarPos;
    public Transform HBGrids;
    public GameObject Car;
    public List<GameObject> Enemys;
    public float sld;
    public bool IsStopZhui;
    public bool isRevie;


    //初始化
    protected override void Init()
    {


    }

    //注销
    protected override void UnInit()
    {
    }

    //关卡数据
    int lv;
    void Update()
    {
        if (IsPlaying)
        {
            // Progress fraction: 30 of 120 points gives 0.25. A level whose pieces sum to 0 gives
            // NaN.
            sld = (float)CurrentScore / CurrentLvAllScore;
        }
    }

    void Start()
    {
        //开始游戏
        IsPlaying = true;
        //游戏数据
        data = YLZJ_DataManager.Instance.data;
        Car = null;
        LoadLv();
    }
   

    /// <summary>
    /// 加载关卡
    /// </summary>
    void LoadLv()
    {
        IsStopZhui = false;
        // Cleared before spawning so the new level's YLZJ_LVCol refills it with only its own
        // guards.
        Enemys = new List<GameObject>();
        //如果当前关卡obj不为空，就删掉它
        if (CurrentLVObj)
        {
            Destroy(CurrentLVObj);
        }
        lv = data.currentLv;

        if (lv > Singleton<Const>.Instance.maxLV)
        {
            // Past the last level, a random level from 1 to maxLV is loaded, since the integer
            // Range excludes its upper bound. data.currentLv itself is not changed.
            lv = UnityEngine.Random.Range(1, Singleton<Const>.Instance.maxLV+1);
        }

        //实例化新实例化的关卡
        GameObject lvObj = Instantiate(Resources.Load<GameObject>("Lv/Lv_" + lv));
        CurrentLVObj = lvObj;
        Absorbables = lvObj.transform.Find("Absorbables");
        HBGrids = lvObj.transform.Find("HB");

        //当前关卡总分数
        CurrentLvAllScore = 0;
        //当前关卡分数
        CurrentScore = 0;
        //遍历计算分数
        foreach (Transform t in Absorbables.transform.GetComponentsInChildren<Transform>(true))
        {
            if (t.GetComponent<YLZJ_AbsorbableCol>())
            {
                CurrentLvAllScore += t.GetComponent<YLZJ_AbsorbableCol>().Score;
            }
        }

        IsPlaying = true;
        // The HB grid's visibility follows the saved red-packet setting.
        HBGrids.gameObject.SetActive(YLZJ_DataManager.Instance.data.isOpenRedPacket);
    }


    /// <summary>
    /// 换装
    /// </summary>
    public void ChangePlayer()
    {
        //销毁当前角色
        GameObject m = Instantiate(YLZJ_ResManager.Instance.LoadPlayer(data.playerID), player.transform.position, player.transform.rotation);
        // The new model copies the old one's position, rotation and parent. player is pointed at
        // the new model before the old object is destroyed.
        m.transform.parent = player.transform.parent;
        GameObject des = player;
        player = m;
        Destroy(des);
    }

    /// <summary>
    /// 下一关
    /// </summary>
    public void NextLv()
    {
        LoadLv();
        MonoSingleton<YLZJ_MainPanelCol>.Instance.gameObject.SetActive(false);
        // Turning the game panel off and back on makes its disable and enable handlers run again
        // for the new level.
        MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(false);
        MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// 回首页
    /// </summary>
    public void BackMain()
    {
        // Play stops after reloading, since LoadLv starts it; while the main panel is up, score
        // progress stops updating and guards do not spot the player until start is pressed.
        LoadLv();
        IsPlaying = false;
        MonoSingleton<YLZJ_MainPanelCol>.Instance.gameObject.SetActive(true);
        MonoSingleton<YLZJ_GamePanelCol>.Instance.gameObject.SetActive(false);
    }
}
