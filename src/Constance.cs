/*
 * Holds shared tuning values and time helpers: the current Unix time in UTC seconds and a
 * countdown formatter.
 */
using System;
using System.Collections.Generic;

public class Constance
{
    public static List<int> presentTime = new List<int> { 300, 600, 1200, 1800 };
    public static int presentGetTip = 20;
    public static int tipCost = 10;
    public static Dictionary<string, string> emptyDic = new Dictionary<string, string>();

    public static long GetCurrentTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 3725 gives 1:02:05, 125 gives 02:05, and a negative input shows as 00:00.
    /// </summary>
    public static string GetRemainTime(int seconds)
    {
        seconds = Math.Max(seconds, 0);
        if (seconds >= 3600)
        {
            return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
