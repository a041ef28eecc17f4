using System.CodeDom;

namespace Galtenex.Common
{
    /// <summary>
    /// Date and time format strings shared across the program; the ISO variants put a literal T
    /// between date and time, with either a numeric offset or a literal Z.
    /// </summary>
    public class CommonFormatString
    {
        /// <summary>
        /// DateTimeの書式文字列
        /// </summary>
        public const string DateTimeFormat = "yyyy/MM/dd HH:mm:ss";

        /// <summary>
        /// 日付けの書式文字列
        /// </summary>
        public const string DayFormat = "yyyyMMdd";

        /// <summary>
        /// ISO時刻フォーマット
        /// </summary>
        public const string ISOTimeStampFormat = @"yyyyMMdd'T'HHmmsszzzz";

        /// <summary>
        /// ISOUTCタイムスタンプの書式文字列
        /// </summary>
        public const string ISOUTCTimeStampFormat = @"yyyyMMdd'T'HHmmss'Z'";
    }
}
