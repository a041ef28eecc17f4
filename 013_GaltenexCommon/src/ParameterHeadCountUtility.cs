/*
 * Extracts a positive head count from parameter CSV text. A line with no comma names the current
 * section. Within a section named SystemParam (any case), the first row whose second field is HEAD
 * NO supplies the first positive integer among its later fields. The text can come from a string,
 * a file, raw bytes that may hold a ZIP archive, or the newest parameter file in a device's upload
 * folder. A result of 0 means nothing was found or reading failed; failures are logged through
 * Log.InfoLog rather than thrown.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace Galtenex.Common
{
    public static class ParameterHeadCountUtility
    {
        /// <summary>
        /// Matches names ending in _parameter.csv in the upload folder itself, without searching
        /// subfolders.
        /// </summary>
        private const string _parameterFileFilter = "*_parameter.csv";
        private const string _systemParamName = "SystemParam";
        private const string _headNoKey = "HEAD NO";

        public static int GetLatestHeadCount(int deviceNo)
        {
            try
            {
                string uploadDir = PathDefine.UploadFileDir(deviceNo);
                if (!Directory.Exists(uploadDir))
                    return 0;

                // Files are ordered newest first by UTC write time, and the loop returns the first
                // file that yields a positive count. Older files are read only when newer ones
                // have none.
                string[] parameterFiles = Directory.GetFiles(uploadDir, _parameterFileFilter)
                    .OrderByDescending(File.GetLastWriteTimeUtc)
                    .ToArray();

                foreach (string parameterFile in parameterFiles)
                {
                    int headCount = GetHeadCountFromFile(parameterFile);
                    if (headCount > 0)
                        return headCount;
                }
            }
            catch (Exception ex)
            {
                Log.InfoLog(string.Format("[ParameterHeadCountUtility] Failed to get head count. DeviceNo: {0}", deviceNo));
                Log.InfoLog(ex.ToString());
            }

            return 0;
        }

        public static int GetHeadCountFromFile(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                    return 0;

                // Bytes decode as ASCII, which is enough to match the ASCII section name and key.
                string content = File.ReadAllText(filePath, Encoding.ASCII);
                return GetHeadCountFromContent(content);
            }
            catch (Exception ex)
            {
                Log.InfoLog("[ParameterHeadCountUtility] Failed to parse parameter file: " + filePath);
                Log.InfoLog(ex.ToString());
            }

            return 0;
        }

        public static int GetHeadCountFromData(byte[] data)
        {
            try
            {
                if (data == null || data.Length == 0)
                    return 0;

                // When the first four bytes match this signature, every archive entry is parsed in
                // turn. If none yields a count, the raw bytes are then parsed as text as well. A
                // malformed archive throws and ends in 0.
                if (data.Length >= 4 && data[0] == 0x50 && data[1] == 0x4B && data[2] == 0x03 && data[3] == 0x04)
                {
                    using (MemoryStream ms = new MemoryStream(data))
                    using (ZipArchive archive = new ZipArchive(ms, ZipArchiveMode.Read))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            using (StreamReader reader = new StreamReader(entry.Open(), Encoding.ASCII))
                            {
                                int headCount = GetHeadCountFromContent(reader.ReadToEnd());
                                if (headCount > 0)
                                    return headCount;
                            }
                        }
                    }
                }

                return GetHeadCountFromContent(Encoding.ASCII.GetString(data));
            }
            catch (Exception ex)
            {
                Log.InfoLog("[ParameterHeadCountUtility] Failed to parse parameter data.");
                Log.InfoLog(ex.ToString());
            }

            return 0;
        }

        public static int GetHeadCountFromContent(string content)
        {
            if (string.IsNullOrEmpty(content))
                return 0;

            // Splitting on both CR and LF and dropping empty entries handles CRLF and LF endings
            // and skips blank lines.
            string[] lines = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string currentSection = string.Empty;

            foreach (string line in lines)
            {
                string[] values = line.Split(new[] { ',' });
                // For example, "SystemParam" alone on a line is a header, while "0001,HEAD NO,0,4"
                // splits into four fields. The 0 is skipped, so 4 is returned.
                if (values.Length == 1)
                {
                    currentSection = values[0].Trim();
                    continue;
                }

                // Rows before any header have an empty section and are skipped.
                if (!string.Equals(currentSection, _systemParamName, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (values.Length < 3 || !string.Equals(values[1].Trim(), _headNoKey, StringComparison.OrdinalIgnoreCase))
                    continue;

                // Fields that are non-numeric or not above zero are skipped. If a matching row has
                // no positive value, scanning continues with later rows.
                for (int i = 2; i < values.Length; ++i)
                {
                    int headCount;
                    if (int.TryParse(values[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out headCount) && headCount > 0)
                        return headCount;
                }
            }

            return 0;
        }
    }
}
