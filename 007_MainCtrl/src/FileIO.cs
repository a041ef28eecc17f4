/*
 * Static and instance helpers that copy, delete and create files and folders and total a folder's
 * size. Most of them return true on success and false when the source is missing or when an
 * exception is caught and logged at Info, so callers test the bool rather than catch.
 * CopyFileToNewDirectory chains CreateDirectory and CopyFileToDirectory, and CreateDirectory calls
 * DeleteFolder when asked to recreate. GetDirectorySize does not catch, and SaveBinalyFile returns
 * false on failure without logging.
 */
using System;
using System.IO;
using System.Text;

namespace MainCtrl
{
    /// <summary>
    /// ファイル・フォルダ操作のユーティリティクラス
    /// </summary>
    public class FileIO
    {
        /// <summary>
        /// 指定したフォルダを中身ごと削除する
        /// </summary>
        public bool DeleteDirectory(string targetDirectoryPath)
        {
            bool result = false;
            try
            {
                // A missing folder returns false, the same as a failed delete, so callers cannot
                // tell the two cases apart.
                if (!Directory.Exists(targetDirectoryPath))
                    return result;

                // true removes all files and subfolders recursively.
                Directory.Delete(targetDirectoryPath, true);
                result = true;
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// ファイルを上書きコピーする
        /// </summary>
        public static bool CopyFile(string sourceFilePath, string destinationFilePath)
        {
            bool result = false;
            try
            {
                // Without this check a missing source would throw and be logged; with it the
                // method returns false quietly.
                if (!File.Exists(sourceFilePath))
                    return result;

                // true overwrites an existing destination file.
                File.Copy(sourceFilePath, destinationFilePath, true);
                result = true;
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                result = false;
            }
            return result;
        }

        /// <summary>
        /// フォルダ内のファイルとサブフォルダを再帰的にコピーする
        /// </summary>
        public static bool CopyFiles(string srcDirPath, string destDirPath)
        {
            try
            {
                var srcDir = new DirectoryInfo(srcDirPath);
                var destDir = new DirectoryInfo(destDirPath);
                // Attributes are copied only when this call creates the folder; an existing
                // destination keeps its own attributes.
                if (!destDir.Exists)
                {
                    destDir.Create();
                    destDir.Attributes = srcDir.Attributes;
                }

                foreach (FileInfo file in srcDir.GetFiles())
                {
                    // Same-named files in the destination are overwritten; '/' joins the paths,
                    // which Windows also accepts.
                    file.CopyTo(destDir.FullName + "/" + file.Name, true);
                }

                foreach (DirectoryInfo subDir in srcDir.GetDirectories())
                {
                    // A failure at a deeper level is logged and returns false at that level; this
                    // loop does not read that result and goes on with the next subfolder.
                    CopyFiles(subDir.FullName, destDir.FullName + "/" + subDir.Name);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// ファイルを削除する
        /// </summary>
        public static bool DeleteFile(string filePath)
        {
            try
            {
                // A missing file returns false without logging.
                if (!File.Exists(filePath))
                    return false;

                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// フォルダを中身ごと削除する
        /// </summary>
        public static bool DeleteFolder(string pr_targetDirectoryPath)
        {
            try
            {
                if (!Directory.Exists(pr_targetDirectoryPath))
                    return false;

                Directory.Delete(pr_targetDirectoryPath, true);
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// フォルダを作成する。recreate指定時は既存のフォルダを削除して作り直す
        /// </summary>
        public static bool CreateDirectory(string dirPath, bool recreate = false)
        {
            try
            {
                // An existing folder counts as success unless recreate is set. With recreate it is
                // removed through DeleteFolder, which logs its own errors, then created again;
                // CreateDirectory(p, true) on a folder holding files leaves p empty.
                if (Directory.Exists(dirPath))
                {
                    if (!recreate)
                        return true;

                    DeleteFolder(dirPath);
                }
                Directory.CreateDirectory(dirPath);
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// ファイルを指定したフォルダにコピーする
        /// </summary>
        public static bool CopyFileToDirectory(string filePath, string dirPath, out string destFilePath)
        {
            // An out parameter must be set on every path, so a missing source yields false with an
            // empty path.
            destFilePath = "";
            try
            {
                if (!File.Exists(filePath))
                    return false;

                destFilePath = dirPath + "/" + Path.GetFileName(filePath);
                // No overwrite flag, so a file of that name in dirPath makes Copy throw; this is
                // logged and returns false, and destFilePath still holds the computed path.
                File.Copy(filePath, destFilePath);
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// フォルダを作成し、そこへファイルをコピーする
        /// </summary>
        public static bool CopyFileToNewDirectory(string sourceFilePath, string dirPath, out string destFilePath)
        {
            destFilePath = "";
            try
            {
                if (!File.Exists(sourceFilePath))
                    return false;

                // false keeps an existing folder as it is instead of clearing it.
                if (!CreateDirectory(dirPath, false))
                    return false;

                if (!CopyFileToDirectory(sourceFilePath, dirPath, out destFilePath))
                    return false;
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Overload for callers that do not need the destination path.
        /// </summary>
        public static bool CopyFileToNewDirectory(string sourceFilePath, string dirPath)
        {
            string destFilePath;
            return CopyFileToNewDirectory(sourceFilePath, dirPath, out destFilePath);
        }

        /// <summary>
        /// フォルダ内のファイルサイズの合計を再帰的に取得する
        /// </summary>
        public static long GetDirectorySize(DirectoryInfo dirInfo)
        {
            long size = 0L;
            // With no try/catch, a missing folder or access error propagates to the caller. A
            // folder with a 10-byte file and a subfolder holding a 5-byte file gives 15.
            foreach (FileInfo file in dirInfo.GetFiles())
            {
                size += file.Length;
            }
            foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
            {
                size += GetDirectorySize(subDir);
            }
            return size;
        }

        /// <summary>
        /// バイナリデータをファイルの末尾に書き込む
        /// </summary>
        public static bool SaveBinalyFile(byte[] data, string savePath)
        {
            try
            {
                // The encoding applies only to string writes; Write(byte[]) writes the raw bytes
                // unchanged.
                Encoding encoding = new UTF8Encoding(false);
                // OpenWrite opens or creates the file without truncating it, and the Seek to End
                // makes each call append after the existing content.
                using (Stream stream = File.OpenWrite(savePath))
                using (var writer = new BinaryWriter(stream, encoding))
                {
                    writer.Seek(0, SeekOrigin.End);
                    writer.Write(data);
                }
            }
            catch (Exception)
            {
                // Failures return false without logging.
                return false;
            }
            return true;
        }
    }
}
