/*
 * Writes text to one log file per day of the month, named with the two-digit day, and switches to
 * another file when the day changes. The constructor only records the directory, the base name and
 * the current day. LoadFile must run before OutputLog, which otherwise throws. Each OutputLog
 * first calls Rotate, which closes and reloads the file when the day differs from _logDay. A file
 * last written today is appended to. One last written on any other date, such as the same day
 * number a month earlier, is overwritten.
 */
using System;
using System.IO;

namespace Galtenex.Common
{
    public class DailyLog : IDisposable
    {
        public string FilePath { get { return _logPath; } }
        public int FileDay { get { return _logDay; } }
        protected StreamWriter _writer = null;
        protected string _logDir = "";
        protected string _logFilename = "";
        protected string _logPath = "";
        /// <summary>
        /// Day of month, 1–31, used in the file name. It is set at construction and changed
        /// afterwards only by Rotate.
        /// </summary>
        protected int _logDay = 0;

        private bool _disposed = false;

        #region コンストラクタ/デストラクタ

        public DailyLog(string dirPath, string fileName)
        {
            if (string.IsNullOrEmpty(dirPath) || string.IsNullOrEmpty(fileName))
            {
                throw new CommonException();
            }
            _logDir = dirPath;
            _logFilename = fileName;
            // The day is captured here but no file is opened until LoadFile.
            _logDay = DateTime.Now.Day;
        }

        /// <summary>
        /// The disposing=false path leaves the writer alone; only explicit Dispose closes the file.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                CloseFile();
            }
            _disposed = true;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region public functions

        /// <summary>
        /// ログファイル出力
        /// </summary>
        public void LoadFile()
        {
            if (!Directory.Exists(_logDir))
            {
                Directory.CreateDirectory(_logDir);
            }

            // For example, directory "C:\logs", name "app" and day 5 give "C:\logs\app_05.log".
            _logPath = string.Format("{0}_{1:D2}.log",
                                    Path.Combine(_logDir, _logFilename), _logDay);

            // Only the date part is compared, so a file written earlier today keeps its lines. A
            // missing file reports a date that is not today, so it is created fresh.
            DateTime lastDay = File.GetLastWriteTime(_logPath).Date;
            if (lastDay == DateTime.Now.Date)
            {
                // 同日のログ時は追加ファイル
                _writer = new StreamWriter(_logPath, true);
            }
            else
            {
                // 別日の時は新規作成
                _writer = new StreamWriter(_logPath, false);
            }
        }

        /// <summary>
        /// ファイルクローズ
        /// </summary>
        public void CloseFile()
        {
            if (_writer != null)
            {
                _writer.Close();
                _writer.Dispose();
                // Clearing the field lets CloseFile be called repeatedly, and makes OutputLog
                // throw until LoadFile opens a writer again.
                _writer = null;
            }
        }

        /// <summary>
        /// ログメッセージ出力
        /// </summary>
        /// <param name="message"></param>
        public void OutputLog(string message, int logDay = 0)
        {
            if (_writer == null)
            {
                throw new CommonException();
            }

            // 日替わりログ対応
            Rotate(logDay);

            // Rotation has already happened even when the message is empty. Flushing after each
            // write keeps the file current.
            if (!string.IsNullOrEmpty(message))
            {
                _writer.Write(message);
                _writer.Flush();
            }
        }

        /// <summary>
        /// ログローテート
        /// </summary>
        public void Rotate(int rotateDay = 0)
        {
            int rotate;
            // Values outside 1..31, including the default 0, fall back to today's day. For
            // example, rotateDay 0 on the 12th gives 12; if _logDay is 11, file _11 is closed and
            // _12 is opened.
            if ((1 <= rotateDay) && (rotateDay <= 31))
            {
                rotate = rotateDay;
            }
            else
            {
                rotate = DateTime.Now.Day;
            }

            if (rotate != _logDay)
            {
                // This must be updated before LoadFile, because LoadFile builds the path from
                // _logDay.
                _logDay = rotate;

                // ログのローテート処理
                CloseFile();
                LoadFile();
            }
        }

        #endregion
    }
}
