/*
 * Loads the save once, on first Instance access, falling back to a fresh YLZJ_GameData. Callers
 * change data in place and call SaveByJson, which writes the whole object as one JSON file,
 * replacing the previous one.
 */
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// 存档管理：YLZJ_GameData以Json保存在persistentDataPath
/// </summary>
public class YLZJ_DataManager : Singleton<YLZJ_DataManager>
{
    public YLZJ_GameData data;

    string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "YLZJ_GameData.json"); }
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void SaveByJson()
    {
        File.WriteAllText(FilePath, JsonMapper.ToJson(data));
    }

    /// <summary>
    /// 读取存档，没有存档时用默认数据
    /// </summary>
    protected override void Init()
    {
        if (File.Exists(FilePath))
        {
            data = JsonMapper.ToObject<YLZJ_GameData>(File.ReadAllText(FilePath));
        }
        else
        {
            data = new YLZJ_GameData();
        }
    }

    protected override void UnInit()
    {
    }
}
