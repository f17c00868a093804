using System;

/// <summary>
/// 时间工具
/// </summary>
public class TimeTools
{
    /// <summary>
    /// 从b到a的秒数，b在a之后时为负
    /// </summary>
    public static double GetBetweenSec(DateTime a, DateTime b)
    {
        return (a - b).TotalSeconds;
    }

    /// <summary>
    /// 秒数格式化为 hh:mm:ss，例如3599为"00:59:59"
    /// </summary>
    public static string FormatTwoTime(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
