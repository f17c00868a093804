/// <summary>
/// 红包种类
/// </summary>
public enum RedTypes
{
    xjRed,
}
