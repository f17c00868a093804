/// <summary>
/// 皮肤种类
/// </summary>
public enum SkinType
{
    car,
    pack,
    player,
}
