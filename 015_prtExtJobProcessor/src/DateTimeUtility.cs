using System;

namespace prtExtJobProcessor
{
    /// <summary>
    /// Shared format strings for timestamps, plus DST-aware time offset helpers.
    /// </summary>
    public class DateTimeUtility
    {
        /// <summary>
        /// Timestamp storage format
        /// Time zone format is obtained from the system
        /// </summary>
        public const string ISOTimeStampFormat = "yyyyMMdd'T'HHmmsszzzz";

        /// <summary>
        /// Timestamp storage file path format
        /// Save as UTC
        /// </summary>
        public const string ISOTimeStampFormatForFilePath = "yyyyMMdd'T'HHmmss'Z'";

        /// <summary>
        /// Timestamp format (Data is an acquisition condition for data acquisition processing. One hour is specified. Data before and after the selected time is not acquired)
        /// </summary>
        public const string ISOTimeStampFormatSelectTable = "yyyyMMdd'T'HH";

        /// <summary>
        /// Timestamp format (Data is an acquisition condition for data acquisition processing. One date is specified. Data before and after the selected date is not acquired)
        /// </summary>
        public const string ISOTimeStampDateFormatSelectTable = "yyyyMMdd'T'";

        /// <summary>
        /// DateTime format
        /// </summary>
        public const string DateTimeFormat = "yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// Year and Month format
        /// </summary>
        public const string YearMonthFormat = "yyyyMM";

        /// <summary>
        /// Year, Month and Day format
        /// </summary>
        public const string YearMonthDayFormat = "yyyyMMdd";

        /// <summary>
        /// Year, Month and Day format with Line 
        /// </summary>
        public const string YearMonthDayLineFormat = "yyyy/MM/dd";

        /// <summary>
        /// TimeStamp format
        /// </summary>
        public const string DateTimeFormatTimeStamp = "yyyyMMddHHmmss";

        /// <summary>
        /// Two-digit year, so it does not sort correctly across centuries.
        /// </summary>
        public const string DateTimeFormatTimeStampShort = "yyMMddHHmmss";

        /// <summary>
        /// "ff" gives hundredths of a second, not milliseconds.
        /// </summary>
        public const string DateTimeFormatTimeStampMillisec = "yyyyMMddHHmmssff";
        /// <summary>
        /// Check if local time zone supports DST
        /// </summary>
        /// <returns> true: Supports DST, false: Not supported</returns>
        public static bool IsLocalTimeZoneSupportingDST()
        {
            return TimeZoneInfo.Local.SupportsDaylightSavingTime;
        }

        /// <summary>
        /// Offset the time with the specified time (seconds)
        /// </summary>
        public static DateTime OffsetDate(DateTime dateTime, int offset)
        {
            // Get as local because DateTime * DateTimeOffset always hold without specified
            DateTimeOffset d = new DateTimeOffset(dateTime).AddSeconds(offset);

            // Only DST-observing zones are re-converted; elsewhere the plain offset result is
            // returned.
            if (IsLocalTimeZoneSupportingDST())
            {
                // If daylight saving time is used, correct because there is a seasonal shift in the offset
                d = TimeZoneInfo.ConvertTime(d, TimeZoneInfo.Local);
            }

            // Returns the local wall-clock time; the offset is dropped.
            return d.DateTime;
        }

        /// <summary>
        /// Convert to local time considering offset considering DST
        /// </summary>
        /// <param name="nonOffsetDateTime">Not offsetDateTime type</param>
        /// <returns> Converted DateTimeOffset type</returns>
        public static DateTimeOffset ConvertToDaylightSavingsTime(DateTime nonOffsetDateTime)
        {
            // DST OFFSET is DST doesn't deal with changes to GetUTCoffset.If you do not specify DateTimeKind.Unspecified, you will
            // Resolve.For some reason, even if it is indispositive, DateTimeKind.Local will be treated, so specify Unspecify forcent
            nonOffsetDateTime = DateTime.SpecifyKind(nonOffsetDateTime, DateTimeKind.Unspecified);

            // Local time zone setting
            TimeZoneInfo tzi = TimeZoneInfo.Local;

            // Create a DateTimeOffset type with a function that can specify the time offset
            TimeSpan offset = tzi.BaseUtcOffset;

            // Convert by local time zone
            return TimeZoneInfo.ConvertTime(new DateTimeOffset(nonOffsetDateTime, offset), tzi);
        }
    }
}
