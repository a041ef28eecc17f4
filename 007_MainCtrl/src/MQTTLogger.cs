/*
 * Writes cloud command log lines through the log4net logger named MQTT to a UTF-8 file in the
 * configured log folder. Initialize must run first: it creates and activates an
 * IndexRollingFileAppender, adds it to that logger and applies the configured level. The four
 * level methods add the calling file name, line number, level text and event type to each message.
 * GetCmdHeaderHexString formats a 16-byte header as hex and may add one later byte chosen by a
 * value read from offset 1.
 */
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;

namespace MainCtrl
{
    public class MQTTLogger
    {
        /// <summary>
        /// Every method below writes through this named logger, which stays without this class's
        /// appender until Initialize runs.
        /// </summary>
        private static readonly ILog mqttLogger = LogManager.GetLogger("MQTT");
        // Note:1ファイルに設定されたファイルサイズを超えた場合、クリアされる事象がある。プログラムの修正のため
        // ログ出力先にインデックスを付加、設定時にカウントアップしてファイルを照合する
        private static string _FileNum = "001";

        #region Initialize Logger
        /// <summary>
        /// Run once at startup; a failure here is logged through Error on this same logger.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                IndexRollingFileAppender Appender = new IndexRollingFileAppender("RALTENIACloudCommand");
                // Gives RALTENIACloudCommand001.log in the folder from SystemConfigCtrl.GetPath().
                Appender.File = Path.Combine(SystemConfigCtrl.GetPath(), "RALTENIACloudCommand" + _FileNum + ".log");
                Appender.AppendToFile = true;
                Appender.Encoding = Encoding.UTF8;
                Appender.Layout = new PatternLayout("%d{yyyy/MM/dd HH:mm:ss}, %m%n");
                Appender.ImmediateFlush = true;
                // With MinimalLock the file is opened only for each write, so other processes can
                // open it between writes.
                Appender.LockingModel = new FileAppender.MinimalLock() as FileAppender.LockingModelBase;
                // Must follow all the property settings, because the appender applies them only
                // when activated.
                Appender.ActivateOptions();
                var logger = (Logger)((ILoggerWrapper)mqttLogger).Logger;
                logger.AddAppender(Appender);
                logger.Level = SystemConfigCtrl.GetLogLevel();
                // Marks the repository as configured so log4net uses it without a configuration
                // file.
                logger.Repository.Configured = true;
            }
            catch (Exception e)
            {
                Error(LogEventType.COMM, "Initialize() " + e.Message);
            }
        }
        #endregion

        #region write to log text with log level
        public static void Debug(LogEventType eventType, string message,
            [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            string fileName = Path.GetFileName(filePath);
            string logMsg = $"{fileName} :{lineNumber},DEBUG,[{eventType}]{message}";
            mqttLogger.Debug(logMsg);
        }

        /// <summary>
        /// INFO variant; it is dropped when the configured level is above INFO.
        /// </summary>
        public static void Info(LogEventType eventType, string message,
            [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            string fileName = Path.GetFileName(filePath);
            string logMsg = $"{fileName} :{lineNumber},INFO,[{eventType}]{message}";
            mqttLogger.Info(logMsg);
        }

        public static void Warn(LogEventType eventType, string message, 
            [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            string fileName = Path.GetFileName(filePath);
            string logMsg = $"{fileName} :{lineNumber},WARN,[{eventType}]{message}";
            mqttLogger.Warn(logMsg);
        }

        public static void Error(LogEventType eventType, string message,
            [CallerFilePath] string filePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            string fileName = Path.GetFileName(filePath);
            string logMsg = $"{fileName} :{lineNumber},ERROR,[{eventType}]{message}";
            mqttLogger.Error(logMsg);
        }
        #endregion

        #region Get CmdHeader info
        /// <summary>
        /// A buffer under 16 bytes throws on the first copy; the error is logged and an empty
        /// string is returned.
        /// </summary>
        public static string GetCmdHeaderHexString(byte[] bytes)
        {
            string retHex = string.Empty;

            try
            {
                // Header部作成
                byte[] headerByteArray = new byte[16];
                Array.Copy(bytes, 0, headerByteArray, 0, headerByteArray.Length);
                retHex = BitConverter.ToString(headerByteArray).Replace("-", String.Empty);

                byte[] byteArray3 = new byte[4];
                Array.Copy(bytes, 1, byteArray3, 0, byteArray3.Length);
                // The four bytes at offset 1 are reordered by Message.ToBigEndian and read as an
                // int; adding 17 gives a 1-based position, so a value of 0 selects index 16, the
                // first byte after the header.
                int resultCode = BitConverter.ToInt32(Message.ToBigEndian(byteArray3), 0) + 17;
                // Without enough bytes for that position, only the 32 hex digits of the header are
                // returned.
                if (bytes.Length >= resultCode)
                {
                    retHex += "." + BitConverter.ToString(bytes, resultCode - 1, 1).Replace("-", String.Empty);
                }
            }
            catch (Exception e)
            {
                Error(LogEventType.COMM, "GetCmdHeaderHexString() " + e.Message);
            }
            return retHex;
        }
        #endregion
    }
}
