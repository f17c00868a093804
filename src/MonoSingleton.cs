/*
 * The static field exists once per closed type, so each subclass caches its own object. When no
 * object of T exists, Instance returns null and searches again on the next access. isInit belongs
 * to the object, so a newly found object gets its own Init.
 */
using UnityEngine;

/// <summary>
/// 场景中的单例：Instance是场景里的那一个，物体未激活时也能找到；Init只调用一次
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;
    private bool isInit;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>(true);
            }
            if (instance != null && !instance.isInit)
            {
                instance.isInit = true;
                instance.Init();
            }
            return instance;
        }
    }

    //初始化
    protected abstract void Init();

    //注销
    protected abstract void UnInit();
}
