/*
 * Holds the timestamp format strings used elsewhere and converts a clock value, read as the local
 * zone's standard time, into a DateTimeOffset that reflects daylight saving. The conversion pins
 * the value to the base offset and lets TimeZoneInfo apply the local rules, so no DST rule is
 * written here.
 */
using System;

namespace prtPHEventCtrl
{
    public class DateTimeUtility
    {
        /// <summary>
        /// ISO8601準拠のタイムゾーン付き日時フォーマット
        /// 例：20250601T153045+0900
        /// </summary>
        public const string ISOTimeStampFormat = "yyyyMMdd'T'HHmmsszzzz";

        /// <summary>
        /// ファイルパス用ISOタイムスタンプ（UTC）
        /// 例：20250601T153045Z
        /// </summary>
        public const string ISOTimeStampFormatForFilePath = "yyyyMMdd'T'HHmmss'Z'";

        /// <summary>
        /// DBTableから√ISO形式の日時を取得するためのフォーマット
        /// </summary>
        public const string ISOTimeStampFormatSelectTable = "yyyyMMdd'T'HH";
        /// <summary>
        /// The date digits followed by a literal T with no hour, the shorter form of the
        /// hour-precision format above.
        /// </summary>
        public const string ISOTimeStampDateFormatSelectTable = "yyyyMMdd'T'";

        /// <summary>
        /// 一般的な日時フォーマット
        /// </summary>
        public const string DateTimeFormat = "yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// 年月フォーマット
        /// </summary>
        public const string YearMonthFormat = "yyyyMM";

        /// <summary>
        /// 年月日フォーマット
        /// </summary>
        public const string YearMonthDayFormat = "yyyyMMdd";

        /// <summary>
        /// 現在のタイムゾーンでサマータイムがサポートされているかを確認
        /// </summary>
        /// <returns>
        /// true:サマータイムをサポート / false:サマータイムをサポートしていない
        /// </returns>
        public static bool IsLocalTimeZoneSupportingDST()
        {
            // True only means the local zone has daylight saving rules at all, not that daylight
            // saving is in effect at the moment.
            return TimeZoneInfo.Local.SupportsDaylightSavingTime;
        }

        /// <summary>
        /// サマータイムを考慮した日時に変換
        /// </summary>
        /// <param name="nonOffsetDateTime">非Offset日時データ</param>
        /// <returns>サマータイムを考慮した日時</returns>
        public static DateTimeOffset ConvertToDaylightSavingsTime(DateTime nonOffsetDateTime)
        {
            // Unspecified kind lets the DateTimeOffset constructor accept any offset, because a
            // Local or Utc kind with a different offset would make it throw. Example: with a base
            // offset of +01:00 and a one-hour shift, 12:00 becomes 12:00+01:00 and then
            // 13:00+02:00 while daylight saving applies; outside it, the value stays 12:00+01:00.
            DateTime UnspecifiedDateTime = DateTime.SpecifyKind(nonOffsetDateTime, DateTimeKind.Unspecified);

            //「現在のタイムゾーン」の情報取得
            TimeZoneInfo localTimeZone = TimeZoneInfo.Local;

            //「標準のUTCオフセット」を取得
            TimeSpan utcOffset = localTimeZone.BaseUtcOffset;

            //入力カレンダーから「基準オフセット値」を取得
            DateTimeOffset localTimeDateTimeOffset = new DateTimeOffset(UnspecifiedDateTime, utcOffset);

            //localTimeDateTimeOffsetを localTimeZone(LocalTimeZone)のローカルタイムに変換する
            return TimeZoneInfo.ConvertTime(localTimeDateTimeOffset, localTimeZone);
        }
    }
}
