/*
 * Wraps Resources loads behind fixed folder prefixes, building each path from a folder and an
 * index or name; for example, LoadCarSkin(3) loads Car/Car_3. A missing asset comes back as null
 * from the single loaders and as an empty array from the LoadAll helpers. Only LoadDataConfig
 * reports the miss.
 */
using UnityEngine;
/// <summary>
/// 资源加载管理
/// </summary>
public class YLZJ_ResManager : Singleton<YLZJ_ResManager>
{
    /// <summary>
    /// 加载物体
    /// </summary>
    public GameObject LoadeGameObjectPrefabs(string name)
    {
        return Resources.Load<GameObject>(name);
    }

    /// <summary>
    /// 加载预设物-小人
    /// </summary>
    public GameObject LoadPlayer(int index)
    {
        return Resources.Load<GameObject>("Player/Player_" + index);
    }

    /// <summary>
    /// 加载预设物-车
    /// </summary>
    public GameObject LoadCarSkin(int index)
    {
        return Resources.Load<GameObject>("Car/Car_" + index);
    }

    /// <summary>
    /// 加载预设物-背囊
    /// </summary>
    public GameObject LoadPackSkin(int index)
    {
        return Resources.Load<GameObject>("Pack/Pack_" + index);
    }

    /// <summary>
    /// 加载预设物-装饰
    /// </summary>
    public GameObject LoadPlayerSkin(int index)
    {
        return Resources.Load<GameObject>("PlayerSkin/PlayerSkin_" + index);
    }

    /// <summary>
    /// 加载预设物-装饰
    /// </summary>
    public GameObject LoadSkin(string name)
    {
        // Unlike LoadPlayerSkin, this looks under Prefabs/PlayerSkin by name.
        return Resources.Load<GameObject>("Prefabs/PlayerSkin/" + name);
    }

    /// <summary>
    /// 加载物体
    /// </summary>
    public GameObject LoadSkinUIItem(string name)
    {
        return Resources.Load<GameObject>("UI/" + name);
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    public Sprite LoadImg(string name)
    {
        // LoadImg and LoadSprits build the same UI path.
        return Resources.Load<Sprite>("UI/" + name);
    }

    /// <summary>
    /// 加载材质
    /// </summary>
    public Material LoadeMaterial(string name)
    {
        return Resources.Load<Material>("Materials/" + name);
    }

    /// <summary>
    /// 加载精灵
    /// </summary>
    public Sprite LoadSprits(string name)
    {
        return Resources.Load<Sprite>("UI/" + name);
    }

    public Sprite[] LoadPlayerSprits() 
    {
        // LoadAll returns every sprite found in the folder, so order and count depend on the
        // folder's contents.
        return Resources.LoadAll<Sprite>("UI/YLZJ_Players");
    }

    public Sprite[] LoadCarSprits()
    {
        return Resources.LoadAll<Sprite>("UI/YLZJ_Cars");
    }

    public Sprite[] LoadPackSprits()
    {
        return Resources.LoadAll<Sprite>("UI/YLZJ_Packs");
    }

    /// <summary>
    /// 加载配置,不需要解密
    /// </summary>
    public byte[] LoadDataConfig(string path)
    {
        // Returns the raw TextAsset bytes. When the asset is missing, both error messages are
        // logged and null is returned, so callers must check for null.
        byte[] bytes = null;
        TextAsset text = Resources.Load<TextAsset>(path);
        if (text != null)
        {
            bytes = text.bytes;
        }
        else
        {
            Debug.LogError("Cannot find data config, path: " + path);
        }
        // Once the asset exists, bytes holds its data, so this branch returns it.
        if (bytes != null)
        {
            return bytes;
        }
        Debug.LogError("Cannot find data in path: " + path);
        return null;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Init()
    {
    }

    /// <summary>
    /// /注销
    /// </summary>
    protected override void UnInit()
    {

    }
}
