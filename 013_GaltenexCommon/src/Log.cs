/*
 * Process-wide logger that sends each public write method through one shared DailyLog under a
 * lock, writing each line both to Trace listeners and to the daily file. Open must be called
 * first. Until then, or after Close, writes do nothing visible, because the private writer throws
 * and each public entry point swallows every exception. Each file line holds the local time in
 * general format, a level tag and the message, ended by CRLF.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Galtenex.Common
{
    /// <summary>
    /// ログ出力処理
    /// </summary>
    public static class Log
    {
        private static object _objLock = new object();
        private static DailyLog _dailyLog = null;

        #region open/close

        /// <summary>
        /// If LoadFile throws, the new DailyLog stays assigned with no open file, so later writes
        /// throw internally and are swallowed.
        /// </summary>
        public static void Open(string dirPath, string fileName)
        {
            lock (_objLock)
            {
                _dailyLog = new DailyLog(dirPath, fileName);
                _dailyLog.LoadFile();
            }
        }

        public static void Close()
        {
            lock (_objLock)
            {
                // Calling Close before Open, or twice, does nothing.
                if (_dailyLog != null)
                {
                    _dailyLog.CloseFile();
                    _dailyLog = null;
                }
            }
        }

        #endregion

        #region public function

        /// <summary>
        /// Infoログ出力
        /// </summary>
        /// <param name="message"></param>
        public static void InfoLog(string message)
        {
            // Swallowing the exception keeps a logging failure from reaching the caller.
            try
            {
                DebugOutputLog("[INFO]", message);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Errorログ出力
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="memberName"></param>
        public static void ErrorLog(int errorCode, [CallerMemberName] string memberName = "")
        {
            try
            {
                // For example, errorCode 12 logged from method Save gives "12 [Save]".
                string outputString = string.Format("{0} [{1}]", errorCode, memberName);
                DebugOutputLog("[ERROR]", outputString);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 例外エラーログ出力
        /// </summary>
        /// <param name="ex"></param>
        public static void ExcepionLog(Exception ex, [CallerFilePath]string fileName="", [CallerLineNumber] int line = 0)
        {
            try
            {
                string outputString = string.Format("{0} [{1}:{2}][{3}]",
                    ex.GetType().Name, System.IO.Path.GetFileName(fileName),line, ex.Message);
                DebugOutputLog("[ERROR]", outputString);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Debugログ出力
        /// </summary>
        /// <param name="message"></param>
        public static void DebugLog(string message)
        {
            try
            {
                DebugOutputLog("[DEBUG]", message);
            }
            catch (Exception)
            {
            }
        }

        #endregion


        #region private function

        /// <summary>
        /// デバッグログ出力
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="lineMessage"></param>
        private static void DebugOutputLog(string prefix,string lineMessage)
        {
            // This check runs outside the lock; the resulting throw is caught by every public
            // caller.
            if (_dailyLog == null)
            {
                throw new CommonException();
            }

            lock (_objLock)
            {
                // Trace receives only the bare message, without the time or level tag.
                Trace.WriteLine(lineMessage);

                string logMessage = string.Format("{0:G} {1} {2}\r\n", DateTime.Now, prefix, lineMessage);
                if (!string.IsNullOrEmpty(logMessage))
                {
                    _dailyLog.OutputLog(logMessage);
                }

            }
        }


        #endregion

		/// <summary>
		/// コール位置のソース行数とメソッド名を出力する
		/// </summary>
		/// <param name="line"></param>
		/// <param name="name"></param>
		public static void OutputGetLastError([CallerLineNumber] int line = 0, [CallerMemberName] string name = "")
        {
            // GetLastWin32Error returns the code left by the last platform-invoke call made with
            // SetLastError, so this must be called right after that call. The result is logged at
            // INFO level.
            int nErrCode = Marshal.GetLastWin32Error();
            InfoLog(name + "[" + line.ToString() + "] GetLastError:Code=" + nErrCode.ToString());
        }
    }
}
