/*
 * Counts the level prefabs under Resources/Lv once, on first Instance access, and keeps the count
 * as maxLV.
 */
using UnityEngine;

/// <summary>
/// 常量
/// </summary>
public class Const : Singleton<Const>
{
    //关卡数量：Resources下Lv/的关卡预设数
    public int maxLV;

    protected override void Init()
    {
        maxLV = Resources.LoadAll<GameObject>("Lv").Length;
    }

    protected override void UnInit()
    {
    }
}
