using System;

namespace net.xhfz.common
{
    public class DateUtil
    {
        /// <summary>
        /// Gives the seconds since 1970-01-01 UTC.
        /// </summary>
        public static int getCurTime()
        {
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
