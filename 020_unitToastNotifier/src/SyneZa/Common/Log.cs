/*
 * Exposes a single process-wide DailyLog through static methods, guarded by lockObj. Open must be
 * called first. Each entry is written as "<time:G> [LEVEL] message\r\n" and also sent to Trace.
 * Every public logging method swallows all exceptions, including the one thrown when Open was
 * never called, so logging never throws into the caller.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SyneZa.Common
{
    public static class Log
    {
        private static DailyLog _logger = null;
        private static object lockObj = new object();

        // logger
        public static void Open(string dirPath, string fileName)
        {
            lock (lockObj)
            {
                // Each call creates a new DailyLog for today's day and opens its file straight
                // away.
                _logger = new DailyLog(dirPath, fileName);
                _logger.LoadFile();
            }
        }

        // logger
        public static void Close()
        {
            lock (lockObj)
            {
                if (_logger != null)
                {
                    _logger.CloseFile();
                    _logger = null;
                }
            }
        }

        public static void InfoLog(string message)
        {
            try
            {
                OutputLogMain("[INFO]", message);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The compiler fills memberName with the caller's method name; errorCode 5 from a method
        /// named Save logs "5 [Save]".
        /// </summary>
        public static void ErrorLog(int errorCode, [CallerMemberName] string memberName = "")
        {
            try
            {
                string message = string.Format("{0} [{1}]", errorCode, memberName);
                OutputLogMain("[ERROR]", message);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only the file-name part of the caller's path is kept, giving text such as "IOException
        /// [Foo.cs:42][message]".
        /// </summary>
        public static void ExcepionLog(Exception ex, [CallerFilePath] string fileName = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                var message = $"{ex.GetType().Name} [{Path.GetFileName(fileName)}:{line}][{ex.Message}]";
                OutputLogMain("[ERROR]", message);
            }
            catch (Exception)
            {
            }
        }

        public static void DebugLog(string message)
        {
            try
            {
                OutputLogMain("[DEBUG]", message);
            }
            catch (Exception)
            {
            }
        }

        private static void OutputLogMain(string level, string message)
        {
            if (_logger == null)
            {
                throw new Exception();
            }

            lock (lockObj)
            {
                System.Diagnostics.Trace.WriteLine(message);
                // "G" formats the time as short date plus long time in the current culture.
                String logMsg = String.Format("{0:G} {1} {2}\r\n", DateTime.Now, level, message);

                if (!String.IsNullOrEmpty(logMsg))
                {
                    // No logDay is passed, so the file rotates by the current day.
                    _logger.OutputLog(logMsg);
                }
            }
        }

        public static void OutputGetLastError([CallerLineNumber] int line = 0, [CallerMemberName] string name = "")
        {
            // Must be read right after the failing P/Invoke call; a later such call can overwrite
            // the stored code.
            int errorCode = Marshal.GetLastWin32Error();
            InfoLog(name + "[" + line.ToString() + "] GetLastError:Code=" + errorCode.ToString());
        }
    }
}
