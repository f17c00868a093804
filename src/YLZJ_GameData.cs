/*
 * Serializable save data for progress, settings, currency and skin ownership. The constructor sets
 * defaults of level 1 and shaking on, and unlocks only the first of six entries in each car,
 * player and pack list.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 大厅数据存储
/// </summary>
[System.Serializable] 
public class YLZJ_GameData
{
    /// <summary>
    /// Read by GameCol.LoadLv. Values above the configured maximum make it load a random level.
    /// </summary>
    public int currentLv;
    public int currentSld;
    public bool isShake;
    public double allMoney;
    public int redPacket_Index;
    /// <summary>
    /// Decides whether LoadLv shows the level's HB grid.
    /// </summary>
    public bool isOpenRedPacket;
    public bool isFirstRedPacket;
    public bool isNewLv;
    public int index;
    public int coinsCount;
    /// <summary>
    /// Builds the player prefab path in LVCol and in ChangePlayer.
    /// </summary>
    public int playerID;
    public int carID;
    public int packID;

    public List<bool> CarSkinList;
    public List<bool> PlayerSkinList;
    public List<bool> PackSkinList;
    public List<string> CarLimitTimeList;
    public List<string> PackLimitTimeList;
    public List<string> PlayerLimitTimeList;
    public YLZJ_GameData()
    {
        currentLv = 1;
        isShake = true;
        isNewLv = true;
        index = 1;
         CarSkinList = new List<bool>() { true, false, false, false, false, false };
         PlayerSkinList = new List<bool>() { true, false, false, false, false, false };
         PackSkinList = new List<bool>() { true, false, false, false, false, false };
         // Each time list holds six strings, one for each entry of the matching unlock list.
         CarLimitTimeList = new List<string>() { "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10" };
         PackLimitTimeList = new List<string>() { "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10" };
        PlayerLimitTimeList = new List<string> () { "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10", "2000/1/1 10:10:10" };
    }

    /// <summary>
    /// 音效序号
    /// </summary>
    public enum SoundTypCol
    {
        clickButton = 20,
    }
}
