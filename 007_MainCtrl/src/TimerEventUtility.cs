using System;

namespace MainCtrl
{
    class TimerEventUtility
    {
        static public bool SplitTimeString( string timeStr, out int hour, out int minute )
        {
            hour = 0;
            minute = 0;

            if (string.IsNullOrEmpty(timeStr))
            {
                return false;
            }

            string[] tmGroup = timeStr.Split(':');

            if (tmGroup.Length != 2)
            {
                return false;
            }

            if (!int.TryParse(tmGroup[0], out hour))
            {
                return false;
            }

            if (!int.TryParse(tmGroup[1], out minute))
            {
                return false;
            }

            return true;
        }

    }
}
