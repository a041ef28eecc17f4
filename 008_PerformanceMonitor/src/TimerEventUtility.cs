/*
 * Splits "hour:minute" text into two integers and returns false when the text is empty, has other
 * than one colon, or either part is not an integer.
 */
using MainCtrl;
using System;

namespace PerformanceMonitor
{
    class TimerEventUtility
    {
        static public bool SplitTimeString(string timeStr, out int hour, out int minute)
        {
            hour = 0;
            minute = 0;

            if (String.IsNullOrEmpty(timeStr)) return false;

            string[] split = timeStr.Split(':');
            if (split.Length != 2) return false;

            // Values are not range-checked, so "25:99" succeeds. If the minute fails to parse,
            // hour keeps its parsed value.
            if (!int.TryParse(split[0], out hour)) return false;

            if (!int.TryParse(split[1], out minute)) return false;

            return true;
        }
    }
}
