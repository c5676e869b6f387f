/*
 * Converts between date/time values and the web-access text formats, and formats values for
 * display. Web-access text uses an ISO-like pattern with a numeric offset, time-only text uses
 * HH:mm:ss, and offsets use the TimeSpan constant format. The display helpers that take a string
 * first try to parse it and return the input unchanged when parsing fails. Date-only values are
 * normalized to noon UTC by ExtractDateOnly, and both the 1970 check and the date-only formatters
 * build on that.
 */
using System;
using System.Globalization;

namespace Common.Helper
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// zzz appends the offset with a sign and a colon, such as +02:00; no fractional seconds
        /// are written.
        /// </summary>
        private static String WEB_ACCESS_DATE_TIME_FORMAT = "yyyy-MM-ddTHH:mm:sszzz"; // "YYYY-MM-DDThh:mm:ss[.s...]TZD"
        private static String WEB_ACCESS_TIME_FORMAT = @"HH:mm:ss";
        /// <summary>
        /// Month, day and hour without leading zeros plus an AM/PM designator;
        /// ParseFromUTCDateTimeString reads it with the invariant culture.
        /// </summary>
        private static String DATE_TIME_G_FORMAT = "M/d/yyyy h:mm tt";
        // https://docs.microsoft.com/en-us/dotnet/api/system.timespan.parseexact?view=netframework-4.7.2
        private static String TIME_OFFSET_FORMAT = "c"; // constant, "c"

        public static DateTimeOffset ParseFromWebAccessFormat(String strDateTime)
        {
            // Accepts any invariant-culture date form, not only the web-access pattern, and throws
            // on failure; text without an offset takes the local offset.
            return DateTimeOffset.Parse(strDateTime, CultureInfo.InvariantCulture);
        }

        public static DateTime ParseDateTimeFromWebAccessFormat(String strDateTime)
        {
            return DateTime.Parse(strDateTime, CultureInfo.InvariantCulture);
        }

        public static DateTime ParseTimeFromWebAccessFormat(String strDateTime)
        {
            // A null provider means the current culture; the text must be exactly HH:mm:ss, and
            // the date part becomes today.
            return DateTime.ParseExact(strDateTime, WEB_ACCESS_TIME_FORMAT, null);
        }

        public static bool TryParseFromWebAccessFormat(String strDateTime, out DateTimeOffset dateTime)
        {
            // AdjustToUniversal returns the value converted to offset zero, so the offset written
            // in the text is lost.
            return DateTimeOffset.TryParse(strDateTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dateTime);
        }

        public static bool TryParseFromWebAccessFormat(String strDateTime, out DateTime dateTime)
        {
            return DateTime.TryParse(strDateTime, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dateTime);
        }

        public static bool TryParseFromWebAccessOriFormat(String strDateTime, out DateTime dateTime)
        {
            DateTimeOffset temp = new DateTimeOffset();
            var blnResult = DateTimeOffset.TryParse(strDateTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out temp);
            // Unlike TryParseFromWebAccessFormat, this keeps the clock time exactly as written in
            // the text; on failure temp is default, so dateTime becomes DateTime.MinValue.
            dateTime = temp.DateTime;
            return blnResult;
        }

        public static bool TryParseTimeFromWebAccessFormat(String strTime, out DateTime dateTime)
        {
            return DateTime.TryParseExact(strTime, WEB_ACCESS_TIME_FORMAT, null, DateTimeStyles.None, out dateTime);
        }

        public static String ParseToWebAccessFormat(this DateTimeOffset dateTime)
        {
            return dateTime.ToString(WEB_ACCESS_DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public static String ParseToWebAccessFormat(this DateTime dateTime)
        {
            // Utc values are wrapped in a DateTimeOffset, whose zzz output is its own offset of
            // +00:00; other kinds are formatted directly.
            if (dateTime.Kind == DateTimeKind.Utc)
                return new DateTimeOffset(dateTime).ToString(WEB_ACCESS_DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
            return dateTime.ToString(WEB_ACCESS_DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public static String ParseToWebAccessDateFormat(this DateTimeOffset dateTime)
        {
            // The date is first moved to noon UTC, so the output always ends in T12:00:00+00:00.
            return dateTime.ExtractDateOnly().ToString(WEB_ACCESS_DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public static String ParseToWebAccessDateFormat(this DateTime dateTime)
        {
            return dateTime.ExtractDateOnly().ToString(WEB_ACCESS_DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public static String ParseToWebAccessTimeFormat(this DateTimeOffset dateTime)
        {
            return dateTime.ToString(WEB_ACCESS_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public static String ParseToWebAccessTimeFormat(this DateTime dateTime)
        {
            return dateTime.ToString(WEB_ACCESS_TIME_FORMAT, CultureInfo.InvariantCulture);
        }

        public static DateTimeOffset ParseFromUTCDateTimeString(string strUtcDateTime, string strTimeSpan)
        {
            TimeSpan ts = ParseFromTimeSpanString(strTimeSpan);

            // The parsed clock time is shifted forward by the offset and then labeled with that
            // same offset; for example, 8:00 AM with "02:00:00" becomes 10:00 AM +02:00.
            DateTimeOffset result = new DateTimeOffset(
                DateTime.ParseExact(strUtcDateTime, DATE_TIME_G_FORMAT, CultureInfo.InvariantCulture)
                    .AddTicks(ts.Ticks),
                ts);
            return result;
        }

        public static TimeSpan ParseFromTimeSpanString(string strDateTime)
        {
            // The "c" format is [-][d.]hh:mm:ss[.fffffff], such as "05:30:00" or "-03:00:00"; any
            // other shape throws FormatException.
            return TimeSpan.ParseExact(strDateTime, TIME_OFFSET_FORMAT, CultureInfo.InvariantCulture);
        }

        public static string ParseToTimeSpanString(this DateTimeOffset dateTime)
        {
            TimeSpan offset = dateTime.Offset;
            // Produces the same "c" text that ParseFromTimeSpanString reads; an offset of minus
            // three hours gives "-03:00:00".
            return offset.ToString(TIME_OFFSET_FORMAT);
        }

        public static String ParseToDateTimeString(this DateTimeOffset dateTime, bool toLocalTimeZone = false)
        {
            if (toLocalTimeZone)
            {
                // ConvertTime keeps the instant and switches to the device's offset; "g" then
                // prints the short date and time in the current culture.
                var localDateTime = TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.Local);
                return localDateTime.ToString("g");
            }
            return dateTime.ToString("g");
        }

        public static String ParseToDateTimeString(this DateTime dateTime, bool toLocalTimeZone = false)
        {
            if (toLocalTimeZone)
            {
                // A Utc DateTime is converted to local time; Local and Unspecified values are
                // treated as already local and come back unchanged.
                var localDateTime = TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.Local);
                return localDateTime.ToString("g");
            }
            return dateTime.ToString("g");

        }

        public static String ParseToDateTimeString(String strDateTime, bool toLocalTimeZone = false)
        {
            DateTimeOffset dateTime = DateTimeOffset.MinValue;
            // Parsing normalizes to UTC, so without toLocalTimeZone the printed time is the UTC
            // time rather than the time written in the text; unparsable text is returned as is.
            if (TryParseFromWebAccessFormat(strDateTime, out dateTime))
            {
                return ParseToDateTimeString(dateTime, toLocalTimeZone);
            }

            return strDateTime;
        }

        public static String ParseToDateString(this DateTimeOffset dateTime, bool toLocalTimeZone = false)
        {
            if (toLocalTimeZone)
            {
                var localDateTime = TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.Local);
                return localDateTime.ToString("d");
            }
            return dateTime.ToString("d");

        }

        public static String ParseToDateString(this DateTime dateTime, bool toLocalTimeZone = false)
        {
            if (toLocalTimeZone)
            {
                var localDateTime = TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.Local);
                return localDateTime.ToString("d");
            }
            return dateTime.ToString("d");
        }

        public static String ParseToDateString(String strDateTime, bool toLocalTimeZone = false)
        {
            DateTimeOffset dateTime = DateTimeOffset.MinValue;
            if (TryParseFromWebAccessFormat(strDateTime, out dateTime))
            {
                return ParseToDateString(dateTime, toLocalTimeZone);
            }

            return strDateTime;
        }

        public static String ParseToTimeString(this DateTimeOffset dateTime, bool toLocalTimeZone = false)
        {
            if (toLocalTimeZone)
            {
                var localDateTime = TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.Local);
                return localDateTime.ToString("t");
            }
            return dateTime.ToString("t");
        }

        public static String ParseToTimeString(this DateTime dateTime, bool toLocalTimeZone = false)
        {
            if (toLocalTimeZone)
            {
                var localDateTime = TimeZoneInfo.ConvertTime(dateTime, TimeZoneInfo.Local);
                return localDateTime.ToString("t");
            }
            return dateTime.ToString("t");
        }

        public static String ParseToTimeString(String strDateTime, bool toLocalTimeZone = false)
        {
            DateTime dateTime = DateTime.MinValue;
            // Only exact HH:mm:ss text parses; the result is Unspecified, so the local-zone
            // conversion leaves it unchanged.
            if (TryParseTimeFromWebAccessFormat(strDateTime, out dateTime))
            {
                return ParseToTimeString(dateTime, toLocalTimeZone);
            }

            return strDateTime;
        }

        public static String GetUTCOffsetString(this TimeZoneInfo timeZoneInfo)
        {
            // Uses the base offset, so daylight saving time is not reflected.
            return GetUTCOffsetString(timeZoneInfo.BaseUtcOffset);
        }

        public static String GetUTCOffsetString(this TimeSpan timeSpan)
        {
            if (timeSpan == TimeSpan.Zero)
            {
                return "UTC";
            }

            string symbol = (timeSpan < TimeSpan.Zero ? " -" : " +");
            // hh prints absolute hours, so the sign comes from symbol: minus five hours gives "UTC
            // -05:00", and plus five and a half hours gives "UTC +05:30".
            return "UTC" + symbol + timeSpan.ToString(@"hh\:mm");
        }

        public static DateTime MaxTimeValue(this DateTime dateTime)
        {
            // Starts at midnight of the same day and adds 23:59:59.999, the last millisecond of
            // that day; DateTimeOffset values keep their offset.
            var result = dateTime.MinTimeValue();
            result = result.AddHours(23);
            result = result.AddMinutes(59);
            result = result.AddSeconds(59);
            return result.AddMilliseconds(999);
        }

        public static DateTimeOffset MaxTimeValue(this DateTimeOffset dateTime)
        {
            var result = dateTime.MinTimeValue();
            result = result.AddHours(23);
            result = result.AddMinutes(59);
            result = result.AddSeconds(59);
            return result.AddMilliseconds(999);
        }

        public static DateTime MinTimeValue(this DateTime dateTime)
        {
            return dateTime.Date;
        }

        public static DateTimeOffset MinTimeValue(this DateTimeOffset dateTime)
        {
            // Keeps the offset, so midnight is measured in the value's own offset rather than in
            // UTC.
            return new DateTimeOffset(dateTime.Date, dateTime.Offset);
        }
        public static DateTime RoundHourUp(this DateTime dateTime)
        {
            // Always moves to the next whole hour, even from an exact hour: 14:00 and 14:30 both
            // become 15:00, and 23:10 becomes 00:00 of the next day.
            return dateTime.Date.AddHours(1 + dateTime.Hour);
        }

        public static DateTimeOffset RoundHourUp(this DateTimeOffset dateTime)
        {
            return new DateTimeOffset(dateTime.Date, dateTime.Offset).AddHours(1 + dateTime.Hour);
        }

        public static bool IsLessThan1970(String strDateTime, Boolean ignoreTime = true)
        {
            DateTimeOffset dateTimeInput = DateTimeOffset.MinValue;
            if (TryParseFromWebAccessFormat(strDateTime, out dateTimeInput))
            {
                // With ignoreTime the date is pinned to noon UTC, so any date on or before the
                // first day of 1970 returns true.
                if (ignoreTime)
                    dateTimeInput = ExtractDateOnly(dateTimeInput);

                return IsLessThan1970(dateTimeInput);
            }

            // Text that cannot be parsed counts as before 1970.
            return true;
        }

        public static bool IsLessThan1970(this DateTimeOffset dateTime)
        {
            // The cutoff is noon UTC, matching ExtractDateOnly, and the comparison is inclusive.
            var date1970 = new DateTimeOffset(1970, 1, 1, 12, 0, 0, TimeSpan.Zero);
            if (dateTime <= date1970)
            {
                return true;
            }
            return false;
        }

        public static DateTimeOffset ExtractDateOnly(String strDateTime)
        {
            DateTimeOffset result = DateTimeOffset.MinValue;
            if (TryParseFromWebAccessFormat(strDateTime, out result))
            {
                return ExtractDateOnly(result);
            }

            return result;
        }

        public static DateTimeOffset ExtractDateOnly(this DateTimeOffset dateTime)
        {
            // Keeps the year, month and day as seen in the value's own offset and pins the time to
            // noon UTC; noon keeps the day unchanged in any zone whose offset is under 12 hours.
            return new DateTimeOffset(dateTime.Year, dateTime.Month, dateTime.Day, 12, 0, 0, TimeSpan.Zero);
        }

        public static DateTimeOffset ExtractDateOnly(this DateTime dateTime)
        {
            return new DateTimeOffset(dateTime.Year, dateTime.Month, dateTime.Day, 12, 0, 0, TimeSpan.Zero);
        }
    }
}
