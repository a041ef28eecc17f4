using log4net.Appender;
using log4net.Core;
using System.IO;
using System.Linq;

namespace MainCtrl
{
    class IndexRollingFileAppender : FileAppender
    {
        private const int MaxIndex = 50;
        private const long MaxSize = 1024 * 1024; // 1MB

        private string BaseName;
        private int currentIndex;
        private bool initialized;

        public IndexRollingFileAppender(string fileName)
        {
            BaseName = fileName;
            currentIndex = 1;
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            if (!initialized)
            {
                InitializeIndex();
                initialized = true;
            }

            RotateIfNeeded();
            base.Append(loggingEvent);
        }

        private void InitializeIndex()
        {
            string dir = Path.GetDirectoryName(File) ?? "";

            FileInfo latestFile = null;
            int latestIndex = 1;

            for (int i = 1; i <= MaxIndex; i++)
            {
                string path = Path.Combine(dir, $"{BaseName}{i:D3}.log");

                if (System.IO.File.Exists(path))
                {
                    var info = new FileInfo(path);

                    if (latestFile == null || info.LastWriteTime > latestFile.LastWriteTime)
                    {
                        latestFile = info;
                        latestIndex = i;
                    }
                }
            }

            currentIndex = latestIndex;
            File = Path.Combine(dir, $"{BaseName}{currentIndex:D3}.log");

            OpenFile(File, append: true);
        }

        private void RotateIfNeeded()
        {
            string dir = Path.GetDirectoryName(File) ?? "";
            string currentPath = Path.Combine(dir, $"{BaseName}{currentIndex:D3}.log");

            var fileInfo = new FileInfo(currentPath);

            if (fileInfo.Exists && fileInfo.Length < MaxSize)
            {
                return;
            }

            currentIndex++;

            if (currentIndex > MaxIndex)
            {
                currentIndex = 1;
            }

            string newPath = Path.Combine(dir, $"{BaseName}{currentIndex:D3}.log");

            if (System.IO.File.Exists(newPath))
            {
                System.IO.File.Delete(newPath);
            }

            File = newPath;
            OpenFile(File, append: false);
        }
    }
}
