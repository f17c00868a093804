/// <summary>
/// 可吸收物体种类：一般、特殊1、特殊2
/// </summary>
public enum Ab_Type
{
    YiBan,
    TeShu_1,
    TeShu_2,
}
