/*
 * Days left in this month after today, by local time: the 28th of a 30-day month gives 2.
 */
using System;

public static class TimeUtil
{
    /// <summary>
    /// 本月剩余天数
    /// </summary>
    public static int GetMonthlySurplusDays()
    {
        DateTime now = DateTime.Now;
        return DateTime.DaysInMonth(now.Year, now.Month) - now.Day;
    }
}
