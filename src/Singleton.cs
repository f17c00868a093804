/// <summary>
/// 普通单例：第一次使用时创建，并调用Init
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    /// <summary>
    /// One instance per closed type T, created with new T().
    /// </summary>
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
                // The field is set before Init runs, so code inside Init that reads Instance gets
                // this same object rather than making another.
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
