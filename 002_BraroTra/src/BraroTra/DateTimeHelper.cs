using System;
namespace BraroTra
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// convert from unixTime to DateTime
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime FromUnixTime(long unixTime)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            epoch.ToLocalTime();
            // The result keeps DateTimeKind.Utc. Unlike FromUTCTimeStamp, no conversion to local
            // time is applied.
            return epoch.AddSeconds(unixTime);
        }
        /// <summary>
        /// convert from UTC time to DateTime
        /// </summary>
        /// <param name="unixTime"></param>
        /// <returns></returns>
        public static DateTime FromUTCTimeStamp(long unixTime)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            epoch = epoch.AddSeconds(unixTime);
            // Converted to the machine's local time zone, so the same input gives different clock
            // times on servers in different zones.
            epoch = epoch.ToLocalTime();
            return epoch;
        }
        /// <summary>
        /// convert from DateTime to unixTime
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static long ToUnixTime(DateTime date)
        {
            DateTime tempDate = DateTime.SpecifyKind(date, DateTimeKind.Local);
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Local);
            // Both sides are local-kind, so no offset is applied. For example, one day after the
            // epoch gives 86400. Fractional seconds are rounded.
            return Convert.ToInt64((tempDate - epoch).TotalSeconds);
        }
        /// <summary>
        /// used for UTC time or DateTime selection
        /// </summary>
        /// <param name="time"></param>
        /// <param name="adDate"></param>
        /// <returns></returns>
        public static DateTime? setDateTimeValue(string time, DateTime? adDate)
        {
            // "UTC1600000000" takes the UTC path after the prefix is stripped. "" returns adDate
            // unchanged. Convert.ToInt32 throws for values outside the int range.
            if (time.StartsWith("UTC"))
            {
                time = time.Replace("UTC", "");
                adDate = FromUTCTimeStamp(Convert.ToInt32(time));
            }
            else if (time != "")
            {
                adDate = FromUnixTime(Convert.ToInt32(time));
            }
            return adDate;
        }
    }
}
