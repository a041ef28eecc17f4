/*
 * Writes log text to one file per day of month, its name built from a directory, a base name and
 * the day number. LoadFile must run before OutputLog, which first calls Rotate and, on a day
 * change, closes and reopens the file for the new day. A file last written on an earlier date is
 * truncated, so each day's file is reused from month to month.
 */
using System;
using System.IO;
using StringResources;

namespace prtCloudMgr.Common
{
    public class DailyLog : IDisposable
    {
        protected string dirPath = "";
        protected string fileName = "";
        protected string filePath = "";

        protected StreamWriter writer;
        /// <summary>
        /// Day of month, 1 to 31, that the open file belongs to.
        /// </summary>
        protected int fileDay = 0;

        public string FilePath
        {
            get { return filePath; }
        }

        public int FileDay
        {
            get { return fileDay; }
        }

        private bool disposed = false;

        public DailyLog(string dirPath, string fileName)
        {
            // Both parts are required because the file path is built from them.
            if (string.IsNullOrEmpty(dirPath) || string.IsNullOrEmpty(fileName))
            {
                throw new CommonException();
            }

            this.dirPath = dirPath;
            this.fileName = fileName;
            fileDay = DateTime.Now.Day;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                CloseFile();
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        public void LoadFile()
        {
            if (false == Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            // The path combines directory, base name and fileDay through a decoded format string.
            filePath = String.Format(EncodedStringTable.DecodeSegment0(), Path.Combine(dirPath, fileName), fileDay);

            // A file written today is appended to; a missing file, or one last written on another
            // date, is opened fresh and loses its old content.
            if (File.GetLastWriteTime(filePath).Date == DateTime.Now.Date)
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

        public void OutputLog(string message, int logDay = 0)
        {
            if (writer == null)
            {
                throw new CommonException();
            }

            Rotate(logDay);

            if (!string.IsNullOrEmpty(message))
            {
                writer.Write(message);
                writer.Flush();
            }
        }

        public void Rotate(int rotateDay = 0)
        {
            int logDay;

            // Only 1 to 31 counts as an explicit day; 0, the default, or any other value falls
            // back to today, e.g. Rotate(0) on the 5th uses 5.
            if ((rotateDay >= 1) && (rotateDay <= 31))
            {
                logDay = rotateDay;
            }
            else
            {
                logDay = DateTime.Now.Day;
            }

            if (logDay != fileDay)
            {
                fileDay = logDay;

                CloseFile();
                LoadFile();
            }
        }
    }
}
