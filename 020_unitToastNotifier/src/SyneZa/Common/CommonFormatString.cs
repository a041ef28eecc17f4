namespace SyneZa.Common
{
    /// <summary>
    /// Shared format strings; DayFormat is a compact year-month-day key such as 20240105 for
    /// day-based file checks.
    /// </summary>
    public class CommonFormatString
    {
        /// <summary>
        /// 日時書式文字列
        /// </summary>
        public const string DateTimeFormat = "yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// 旧ファイルチェック用日書式
        /// </summary>
        public const string DayFormat = "yyyyMMdd";
    }
}
