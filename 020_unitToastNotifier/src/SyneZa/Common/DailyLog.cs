/*
 * Writes log text to one file per day of the month, named "<dir>\<name>_DD.log". The constructor
 * only records today's day; LoadFile must run before OutputLog, which throws while no writer is
 * open. Each write calls Rotate, which closes and reopens the file when the day changes. Because
 * the name holds only the day of the month, the same file comes up again a month later. LoadFile
 * appends when the file was last written today and otherwise overwrites it. Dispose or CloseFile
 * releases the writer.
 */
using System;
using System.IO;

namespace SyneZa.Common
{
    public class DailyLog : IDisposable
    {
        public string FilePath => filePath;
        public int FileDay => fileDay;

        protected StreamWriter writer = null;

        protected String directoryPath = "";

        protected String fileName = "";

        protected String filePath = "";

        protected int fileDay = 0;

        private bool _disposed = false;

        /// <summary>
        /// Throws when either argument is null or empty; no disk access happens here.
        /// </summary>
        public DailyLog(string dirPath, string fileName)
        {
            // create log file
            if (String.IsNullOrEmpty(dirPath) || String.IsNullOrEmpty(fileName))
            {
                throw new Exception();
            }

            directoryPath = dirPath;
            this.fileName = fileName;

            fileDay = DateTime.Now.Day;
        }

        /// <summary>
        /// A second call is a no-op, and the file is closed only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // release
            if (disposing)
            {
                // close file
                CloseFile();
            }

            _disposed = true;
        }

        public void Dispose()
        {
            this.Dispose(true);

            // not collect GC
            GC.SuppressFinalize(this);
        }

        public void LoadFile()
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // With dir "logs", name "app" and fileDay 5, this gives "logs\app_05.log".
            filePath = String.Format("{0}_{1:D2}.log", Path.Combine(directoryPath, fileName), fileDay);
            // For a file that does not exist yet, GetLastWriteTime returns a far-past time, so the
            // date never matches today and a new file is created.
            var writeDate = System.IO.File.GetLastWriteTime(filePath).Date;
            // 当日ファイルの場合は追記で開く
            if (writeDate == DateTime.Now.Date)
            {
                writer = new StreamWriter(filePath, true);
            }
            else
            {
                writer = new StreamWriter(filePath, false);
            }
        }

        public void CloseFile()
        {
            if (writer != null)
            {
                writer.Close();
                writer.Dispose();
                writer = null;
            }
        }

        /// <summary>
        /// The default logDay of 0 falls outside 1 to 31, so Rotate uses today's day.
        /// </summary>
        public void OutputLog(string message, int logDay = 0)
        {
            if (writer == null)
            {
                throw new Exception();
            }

            // check log day
            Rotate(logDay);

            if (!String.IsNullOrEmpty(message))
            {
                // write log
                writer.Write(message);

                // flush
                writer.Flush();
            }
        }

        /// <summary>
        /// A rotateDay between 1 and 31 is used as given; any other value, such as 0, means today.
        /// fileDay is updated before LoadFile because LoadFile builds the path from it.
        /// </summary>
        public void Rotate(int rotateDay = 0)
        {
            int day = 0;
            if ((1 <= rotateDay) && (rotateDay <= 31))
            {
                day = rotateDay;
            }
            else
            {
                day = DateTime.Now.Day;
            }

            // rotate
            if ((day != fileDay))
            {
                // write day update
                fileDay = day;

                // close
                CloseFile();

                // reload
                LoadFile();
            }
        }
    }
}
