using System.IO;
using System.IO.Compression;

namespace MainCtrl
{
    /// <summary>
    /// Builds a zip file from a folder and its subfolders.
    /// </summary>
    internal static class ZipArchiveUitity
    {
        /// <summary>
        /// フォルダ配下のファイルをzip化し指定したパスに出力する
        /// </summary>
        /// <param name="targetDirPath">zip化対象のフォルダパス</param>
        /// <param name="outputPath">zipファイルの出力先パス</param>
        public static bool CreateZipArchiveFromDir(string targetDirPath, string outputPath, string filter = "*")
        {
            // A missing source folder returns false. Nothing is created or deleted in that case.
            if (!Directory.Exists(targetDirPath))
            {
                return false;
            }

            string outputDirPath = Path.GetDirectoryName(outputPath);
            // A bare file name has an empty directory part and is written to the current folder.
            if (!string.IsNullOrEmpty(outputDirPath) && !Directory.Exists(outputDirPath))
            {
                Directory.CreateDirectory(outputDirPath);
            }

            if (File.Exists(outputPath))
            {
                // Update mode would open an existing zip and add to it. Deleting first makes the
                // result contain only this run's files.
                File.Delete(outputPath);
            }

            // Subfolders are searched, and entries are stored by their path relative to the
            // source folder, so files with the same name in different folders stay distinct.
            string[] pathList = Directory.GetFiles(targetDirPath, filter, SearchOption.AllDirectories);

            using (ZipArchive archive = ZipFile.Open(outputPath, ZipArchiveMode.Update))
            {
                foreach (string filePath in pathList)
                {
                    // Exceptions from reading a file or writing the zip are not caught here. They
                    // reach the caller instead of a false return.
                    string entryName = filePath.Substring(targetDirPath.Length)
                        .TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                        .Replace(Path.DirectorySeparatorChar, '/');
                    archive.CreateEntryFromFile(filePath, entryName, CompressionLevel.Optimal);
                }
            }

            return true;
        }

    }
}
