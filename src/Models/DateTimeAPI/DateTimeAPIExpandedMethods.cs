/*
 * Extension methods convert a DateTime to whole milliseconds since the Unix epoch and back,
 * without regard to the value's Kind.
 */
using System;

namespace NorroRix.Models.DateTimeAPI
{
    public static class DateTimeAPIExpandedMethods
    {
        public static long TimeToUnix(this DateTime time)
        {
            return Convert.ToInt64((time - new DateTime(1970, 1, 1)).TotalMilliseconds);
        }
        public static DateTime UnixToTime(this Int64 unix)
        {
            return new DateTime(1970, 1, 1) + new TimeSpan(unix * TimeSpan.TicksPerMillisecond);
        }
    }
}
