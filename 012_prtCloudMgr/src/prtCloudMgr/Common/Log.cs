/*
 * Static front end over one shared DailyLog. Open must be called before any logging. Each level
 * method formats its text, passes a decoded area label to loc_log, and swallows every exception,
 * including the one raised when Open was never called. loc_log writes to Trace, then timestamps
 * the line and writes it to the file under the lock.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using StringResources;

namespace prtCloudMgr.Common
{
    public static class Log
    {
        /// <summary>
        /// Guards log_File and the writes to it across threads.
        /// </summary>
        static private object log_Lock = new object();
        static private DailyLog log_File = null;

        static public void Open(string dirPath, string fileName)
        {
            lock (log_Lock)
            {
                log_File = new DailyLog(dirPath, fileName);

                log_File.LoadFile();
            }
        }

        static public void Close()
        {
            lock (log_Lock)
            {
                if (log_File != null)
                {
                    log_File.CloseFile();
                    log_File = null;
                }
            }
        }

        public static void InfoLog(string message)
        {
            try
            {
                loc_log(EncodedStringTable.DecodeSegment532(), message);
            }
            catch (Exception)
            {
            }
        }

        static public void ErrorLog(int errorCode, [CallerMemberName] string memberName = "")
        {
            try
            {
                // The error code and the caller's member name, supplied at the call site, fill a
                // decoded format.
                var message = String.Format(EncodedStringTable.DecodeSegment328(), new object[] { errorCode, memberName });

                loc_log(EncodedStringTable.DecodeSegment246(), message);
            }
            catch (Exception)
            {
            }
        }

        static public void ExcepionLog(Exception ex, [CallerFilePath] string fileName = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                // CallerFilePath and CallerLineNumber are filled in at the call site; only the
                // file-name part of the path is logged.
                string message = String.Format(EncodedStringTable.DecodeSegment558(),
                    ex.GetType().Name,
                    Path.GetFileName(fileName),
                    line,
                    ex.Message);

                loc_log(EncodedStringTable.DecodeSegment246(), message);
            }
            catch (Exception)
            {
            }
        }

        static public void DebugLog(string message)
        {
            try
            {
                loc_log(EncodedStringTable.DecodeSegment544(), message);
            }
            catch (Exception)
            {
            }
        }

        private static void loc_log(string area, string msg)
        {
            // Checked outside the lock; this throw is what the public methods swallow when Open
            // was never called.
            if (log_File == null)
            {
                throw new CommonException();
            }

            lock (log_Lock)
            {
                // Trace gets the bare message even if the file write then fails.
                Trace.WriteLine(msg);

                string log = String.Format(EncodedStringTable.DecodeSegment298(),
                    DateTime.Now, area, msg);

                if (!string.IsNullOrEmpty(log))
                {
                    log_File.OutputLog(log);
                }
            }
        }

        public static void OutputGetLastError([CallerLineNumber] int line = 0, [CallerMemberName] string name = "")
        {
            // GetLastWin32Error is only meaningful right after a P/Invoke call made with
            // SetLastError, so call this immediately after the failing call.
            int errorNo = System.Runtime.InteropServices.Marshal.GetLastWin32Error();

            InfoLog(name + EncodedStringTable.DecodeSegment28() + line.ToString() + EncodedStringTable.DecodeSegment38() + errorNo.ToString());
        }
    }
}
