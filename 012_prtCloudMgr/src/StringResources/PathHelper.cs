/*
 * Builds local working paths: a base directory decoded from EncodedStringTable, and a decryption
 * work directory made by appending a second decoded segment.
 */
namespace StringResources
{
    class PathHelper
    {
        public static string GaltenexDirPath()
        {
            // ローカルフォルダ
            var galtenexDirPath = EncodedStringTable.DecodeSegment488();

            return galtenexDirPath;
        }

        /// <summary>
        /// 一時展開用ディレクトリパスを返す
        /// </summary>
        /// <returns></returns>
        public static string DecryptWorkDirPath()
        {
            // Joined by concatenation rather than Path.Combine, so any separator must be part of
            // the decoded segments.
            var decryptWorkDirPath = GaltenexDirPath() + EncodedStringTable.DecodeSegment216();

            return decryptWorkDirPath;
        }
    }
}
