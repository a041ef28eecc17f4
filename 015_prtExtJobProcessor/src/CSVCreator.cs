/*
 * Static file helpers: one writes a header row plus data rows as comma-joined lines to a UTF-8
 * file, replacing any existing file, and reports success as a bool. The other moves a file by
 * copying and then deleting it, unless the destination exists and cannot be opened exclusively.
 * Both create a missing destination directory and log exceptions instead of throwing them.
 */
using Galtenex.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace prtExtJobProcessor
{
    public class CSVCreator
    {
        /// <summary>
        /// Returns true on success and false after logging any exception. A null headers array is
        /// added as a row and makes string.Join throw, so the result is false.
        /// </summary>
        public static bool CreateCSV(string filePath, string[] headers, List<string[]> newRows)
        {
            try
            {
                string directory = Path.GetDirectoryName(filePath);

                // A bare file name gives an empty directory, so no directory is created and the
                // file goes to the current directory.
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                List<string[]> rows = new List<string[]>();

                rows.Add(headers);
                rows.AddRange(newRows);

                // FileMode.Create truncates an existing file. FileShare.None keeps other processes
                // from opening it while it is being written.
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                using (StreamWriter writer = new StreamWriter(fs, Encoding.UTF8))
                {
                    foreach (var row in rows)
                    {
                        // Fields are joined exactly as given, with no quoting. string.Join writes
                        // null elements as empty fields.
                        writer.WriteLine(string.Join(",", row));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                Log.InfoLog("Failed to create CSV file: " + filePath);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Nothing is returned, so callers cannot tell whether the move happened. Failures are only
        /// logged.
        /// </summary>
        public static void CopyAndDeleteFile(string srcFilePath, string dstFilePath)
        {
            try
            {
                string dstDir = Path.GetDirectoryName(dstFilePath);

                if (!string.IsNullOrEmpty(dstDir) && !Directory.Exists(dstDir))
                {
                    Directory.CreateDirectory(dstDir);
                }

                // If a locked destination exists, nothing is copied and the source stays where it
                // is. The log line names the source path.
                if (File.Exists(dstFilePath) && IsFileInUse(new FileInfo(dstFilePath)))
                {
                    Log.InfoLog("File is currently in use and cannot be moved. FilePath: " + srcFilePath);
                }
                else
                {
                    // Overwrite is enabled. The delete runs only after a successful copy, so a
                    // failed copy leaves the source in place.
                    File.Copy(srcFilePath, dstFilePath, true);
                    File.Delete(srcFilePath);
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog(ex.ToString());
                Log.InfoLog("Failed to copy and delete files: " + dstFilePath);
            }
        }

        /// <summary>
        /// Probes the file by opening it exclusively for read and write. Only IOException counts as
        /// "in use"; other exceptions reach the caller's catch.
        /// </summary>
        private static bool IsFileInUse(FileInfo file)
        {
            try
            {
                using (FileStream stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    stream.Close();
                }
            }
            catch (IOException)
            {
                return true;
            }

            return false;
        }
    }
}
