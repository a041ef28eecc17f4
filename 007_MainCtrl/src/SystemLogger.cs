/*
 * Writes the program's log through one log4net logger named SYSTEM. Initialize attaches a file
 * appender under the folder from SystemConfigCtrl.GetPath() and sets the level from
 * SystemConfigCtrl.GetLogLevel(). Debug, Info, Warn and Error prefix each message with the calling
 * file name, line number, level and event type. GetCmdHeaderHexString renders a packet header as
 * hex text and reports its own failures through Error.
 */
using System;
using System.Text;
using System.IO;

using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

using static MainCtrl.SystemLogger;

namespace MainCtrl
{
    /// <summary>
    /// システムログクラス
    /// </summary>
    public class SystemLogger
    {
        /// <summary>
        /// システムログ生成用オブジェクトを取得
        /// </summary>
        private static readonly log4net.ILog systemLogger = log4net.LogManager.GetLogger("SYSTEM");

        /// <summary>
        /// ログファイル番号
        /// </summary>
        private static String _FileNum = "001";

        /// <summary>
        /// ロガー初期化
        /// </summary>
        public static void Initialize()
        {
            // Failures are reported through Error on this same logger. When an exception occurs,
            // the level and Configured assignments below are skipped.
            try
            {
                // 全配下のロガーの取得
                Logger logger = (Logger)systemLogger.Logger;

                // ログ設定をセット

                // ファイル添付型
                IndexRollingFileAppender indexRollingFileAppender = new IndexRollingFileAppender("RALTENIAExternalUnit")
                {
                    File = Path.Combine(SystemConfigCtrl.GetPath(), "RALTENIAExternalUnit" + _FileNum + ".log"),//出力ファイル
                    AppendToFile = true,//追加するかどうか
                    Encoding = Encoding.UTF8,
                    Layout = new PatternLayout("%d{yyyy/MM/dd HH:mm:ss}, %m%n"),
                    ImmediateFlush = true,
                    LockingModel = new log4net.Appender.FileAppender.MinimalLock()
                };
                // log4net applies the File, Layout, Encoding and locking settings only when
                // ActivateOptions runs, so it has to follow the property assignments and come
                // before the appender writes anything.
                indexRollingFileAppender.ActivateOptions();

                // ロガーにログ格納先を設定
                logger.AddAppender(indexRollingFileAppender);
                // Messages below this configured level are dropped by log4net; for example, Debug
                // calls produce nothing under an INFO level.
                logger.Level = SystemConfigCtrl.GetLogLevel();
                // Marks the repository as configured so log4net treats the appender added in code
                // as its active setup.
                logger.Repository.Configured = true;
            }
            catch (Exception ex)
            {
                Error(LogEventType.COMM, "Initialize() " + ex.Message);
            }
        }

        /// <summary>
        /// デバッグ出力のみ
        /// </summary>
        /// <param name="eventType">イベントタイプ</param>
        /// <param name="message">メッセージ</param>
        /// <param name="filePath">コール元ファイルのパス</param>
        /// <param name="lineNumber">コール元の行番号</param>
        public static void Debug(LogEventType eventType, string message, [System.Runtime.CompilerServices.CallerFilePath] string filePath = "", [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0)
        {
            string fileName = Path.GetFileName(filePath);
            string logMessage = $"{fileName} :{lineNumber},DEBUG,[{eventType.ToString()}]{message}";

            systemLogger.Debug(logMessage);
        }

        /// <summary>
        /// 開始・修了出力
        /// </summary>
        /// <param name="eventType">イベントタイプ</param>
        /// <param name="message">メッセージ</param>
        /// <param name="filePath">コール元ファイルのパス</param>
        /// <param name="lineNumber">コール元の行番号</param>
        public static void Info(LogEventType eventType, string message, [System.Runtime.CompilerServices.CallerFilePath] string filePath = "", [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0)
        {
            string fileName = Path.GetFileName(filePath);
            string logMessage = $"{fileName} :{lineNumber},INFO,[{eventType.ToString()}]{message}";

            systemLogger.Info(logMessage);
        }

        /// <summary>
        /// 問題なく処理続行出力
        /// </summary>
        /// <param name="eventType">イベントタイプ</param>
        /// <param name="message">メッセージ</param>
        /// <param name="filePath">コール元ファイルのパス</param>
        /// <param name="lineNumber">コール元の行番号</param>
        public static void Warn(LogEventType eventType, string message, [System.Runtime.CompilerServices.CallerFilePath] string filePath = "", [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0)
        {
            string fileName = Path.GetFileName(filePath);
            string logMessage = $"{fileName} :{lineNumber},WARN,[{eventType.ToString()}]{message}";

            systemLogger.Warn(logMessage);
        }

        /// <summary>
        /// エラー処理続行不可出力
        /// </summary>
        /// <param name="eventType">イベントタイプ</param>
        /// <param name="message">メッセージ</param>
        /// <param name="filePath">コール元ファイルのパス</param>
        /// <param name="lineNumber">コール元の行番号</param>
        public static void Error(LogEventType eventType, string message, [System.Runtime.CompilerServices.CallerFilePath] string filePath = "", [System.Runtime.CompilerServices.CallerLineNumber] int lineNumber = 0)
        {
            string fileName = Path.GetFileName(filePath);
            string logMessage = $"{fileName} :{lineNumber},ERROR,[{eventType.ToString()}]{message}";

            systemLogger.Error(logMessage);
        }
        /// <summary>
        /// パケットのヘッダ部分をHEX文字列に変換
        /// </summary>
        /// <param name="bytes">Byte配列</param>
        /// <returns>パケットのヘッダ部分のHEX文字列</returns>
        public static string GetCmdHeaderHexString(byte[] bytes)
        {
            // Starts empty, so a failure before the header is converted returns an empty string.
            string strHex = string.Empty;
            try
            {
                // ヘッダ部分(0-15)を16進数の文字列に変換
                byte[] headerData = new byte[16];
                // Requires at least 16 bytes. A shorter or null array throws here, and the catch
                // returns the empty string.
                Array.Copy(bytes, 0, headerData, 0, headerData.Length);
                // BitConverter.ToString gives dash-separated pairs; removing the dashes leaves 32
                // hex characters for the 16 bytes.
                strHex = BitConverter.ToString(headerData).Replace("-", string.Empty);

                // 終端文字が存在する場合は結合する
                byte[] rData = new byte[4];
                // Bytes 1 to 4 are passed through Message.ToBigEndian and then read as a 32-bit
                // integer.
                Array.Copy(bytes, 1, rData, 0, rData.Length);
                // Adding 17 gives the array length needed to reach one trailing byte. A value of 3
                // gives 20, so the byte at index 19 is appended when the array holds at least 20
                // bytes.
                Int32 num = BitConverter.ToInt32(Message.ToBigEndian(rData), 0) + 17;
                if (bytes.Length >= num)
                {
                    // Only that single byte is appended, separated from the header hex by a dot.
                    strHex = strHex + "." + BitConverter.ToString(bytes, num - 1, 1).Replace("-", string.Empty);
                }
            }
            catch (Exception ex)
            {
                // If the trailing-byte step throws, for example when a very large value makes num
                // wrap negative, the header hex built so far is still returned.
                Error(LogEventType.COMM, "GetCmdHeaderHexString() " + ex.Message);
            }

            return strHex;
        }
    }
}
