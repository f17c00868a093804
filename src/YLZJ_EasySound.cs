/// <summary>
/// 音效序号
/// </summary>
public enum YLZJ_EasySound
{
    passpanel = 11,
    clickSound = 20,
}
