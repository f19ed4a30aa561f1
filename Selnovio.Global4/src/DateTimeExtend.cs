/*
 * Converts between DateTime and compact integer forms: yyyyMMdd dates, HHmmss times, and whole
 * Unix seconds from a UTC epoch.
 */
using System;

namespace Selnovio.Global4
{
    /// <summary>
    /// 日期存为yyyyMMdd整数，时间存为HHmmss整数，时间戳为Unix秒数
    /// </summary>
    public static class DateTimeExtend
    {
        static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static int date()
        {
            // Uses local time, while timestamp() uses UTC.
            return DateTime.Now.date();
        }

        public static ulong timestamp()
        {
            // The cast drops fractional seconds.
            return (ulong)(DateTime.UtcNow - epoch).TotalSeconds;
        }

        public static int date(this DateTime dt)
        {
            return dt.Year * 10000 + dt.Month * 100 + dt.Day;
        }

        public static int time(this DateTime dt)
        {
            // Leading zeros vanish, so 9:05:07 gives 90507.
            return dt.Hour * 10000 + dt.Minute * 100 + dt.Second;
        }

        public static DateTime timestamp(this ulong value)
        {
            // The result is converted to local time.
            return epoch.AddSeconds(value).ToLocalTime();
        }

        public static DateTime timestamp(this string value)
        {
            // Non-numeric text makes Convert.ToUInt64 throw FormatException.
            return Convert.ToUInt64(value).timestamp();
        }
    }
}
