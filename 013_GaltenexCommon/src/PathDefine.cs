/*
 * Builds the program's folder paths from two roots: the folder one level above the executing
 * assembly's folder (DocumentRoot) and the machine-wide data folder (ProgramDataRoot). Roots are
 * computed on first access and cached in static fields without locking, while derived paths are
 * recombined on every call. Device folders sit under Printers, named by the device number padded
 * to four digits. Several paths end in "/", and WorkDirectory and BackupConfig depend on that when
 * they append by plain concatenation.
 */
using System;
using System.IO;
using System.Reflection;

namespace Galtenex.Common
{
    /// <summary>
    /// プログラム内で使用するパス定義
    /// </summary>
    public static class PathDefine
    {
        /// <summary>
        /// Null means not yet computed. Once set, each value is reused for the life of the process.
        /// </summary>
        private static string _programRoot;
        private static string _documentRoot;
        private static string _programDataRoot;

        /// <summary>
        /// プログラムの配置されたフォルダ
        /// </summary>
        public static string ProgramRoot
        {
            get
            {
                if (_programRoot == null)
                {
                    // プログラムフォルダからの相対パスを作る
                    Assembly currentAssm = Assembly.GetExecutingAssembly();
                    Module[] modules = currentAssm.GetModules();
                    // The first module's fully qualified name is the assembly file path, and its
                    // directory becomes the root.
                    string programFilePath = modules[0].FullyQualifiedName;
                    _programRoot = Path.GetDirectoryName(programFilePath);
                }

                return _programRoot;
            }
        }

        /// <summary>
        /// ドキュメントフォルダ
        /// </summary>
        public static string DocumentRoot
        {
            get
            {
                if (_documentRoot == null)
                {
                    // "..\\" resolves to the parent of ProgramRoot. For example, "C:\App\bin"
                    // gives "C:\App\". A failure result of string.Empty is also cached, because
                    // only null triggers recomputation.
                    _documentRoot = GetDocumentRoot("..\\");
                }

                return _documentRoot;
            }
        }

        public static string ProgramDataRoot
        {
            get
            {
                if (_programDataRoot == null)
                {
                    // The machine-wide application data folder, shared by all users rather than
                    // per user.
                    // The ProgramData setting (Windows sets it to this same folder) points it elsewhere, e.g. on Linux
                    _programDataRoot = Environment.GetEnvironmentVariable("ProgramData") ?? Environment.GetFolderPath(
                        Environment.SpecialFolder.CommonApplicationData);
                }

                return _programDataRoot;
            }
        }

        public static string Resources
        {
            get
            {
                return Path.Combine(DocumentRoot, "Resources");
            }
        }

        /// <summary>
        /// The images of the windows
        /// </summary>
        public static string Images
        {
            get
            {
                return Path.Combine(Resources, "Images");
            }
        }

        /// <summary>
        /// The folder of TelsaTec.exe, beside the program's folder (TelsaTec reads ../Printers as RALTENIA Up writes it)
        /// </summary>
        public static string TelsaTec
        {
            get
            {
                return Path.Combine(DocumentRoot, "TelsaTec");
            }
        }

        public static string Printers
        {
            get
            {
                return Path.Combine(DocumentRoot, "Printers");
            }
        }

        public static string Devices(int deviceNo)
        {
            // For example, deviceNo 7 gives "0007", so the result is Printers\0007.
            string deviceNoString = string.Format("{0:0000}", deviceNo);
            return Path.Combine(Printers, deviceNoString);
        }

        public static string DeviceSettings(int deviceNo)
        {
            return Path.Combine(Devices(deviceNo), "Setting");
        }

        public static string DeviceLogs(int deviceNo)
        {
            return Path.Combine(Devices(deviceNo), "Logs");
        }

        public static string UploadFileDir(int deviceNo)
        {
            // For example, device 7 gives DocumentRoot\Printers\0007\Logs\Upload/.
            // ParameterHeadCountUtility searches this folder for parameter files.
            return Path.Combine(DeviceLogs(deviceNo), "Upload/");
        }

        public static string DeviceHistory(int deviceNo)
        {
            return Path.Combine(Devices(deviceNo), "History/");
        }

        public static string Log
        {
            get
            {
                return Path.Combine(DocumentRoot, "Logs/");
            }
        }

        public static string Configs
        {
            get
            {
                return Path.Combine(DocumentRoot, "Configs/");
            }
        }

        public static string ExtJobReceive
        {
            get
            {
                return Path.Combine(WorkDirectory, "ExtJobReceive/");
            }
        }

        public static string AppDataReceive
        {
            get
            {
                return Path.Combine(WorkDirectory, "AppDataReceive/");
            }
        }

        public static string AppDataPendingUpload
        {
            get
            {
                // The relative part contains two levels, so the result is WorkDirectory followed
                // by Tmp/AppData/.
                return Path.Combine(WorkDirectory, "Tmp/AppData/");
            }
        }

        public static string GaltenexDirectory
        {
            get
            {
                // Path.Combine with a name ending in "/" makes this result end in "/".
                return Path.Combine(ProgramDataRoot, "Galtenex/");
            }
        }

        /// <summary>
        /// Because GaltenexDirectory ends in "/", this gives ProgramDataRoot\Galtenex/RALTENIAUp/.
        /// </summary>
        public static string WorkDirectory
        {
            get
            {
                // Plain string concatenation relies on GaltenexDirectory ending with a backslash.
                return GaltenexDirectory + "RALTENIAUp/";
            }
        }

        public static string BackupConfig
        {
            get
            {
                // This depends on WorkDirectory ending in "/" to separate the appended folder.
                return WorkDirectory + "BackupConfig/";
            }
        }

        /// <summary>
        /// ドキュメントフォルダを取得
        /// </summary>
        /// <param name="relativePath">ProgramRootからの相対パス</param>
        /// <returns></returns>
        private static string GetDocumentRoot(string relativePath)
        {
            try
            {
                // The trailing separator makes Uri treat ProgramRoot as a directory. Without it,
                // "..\\" would resolve from the parent of the last segment and climb two levels.
                string startPath = ProgramRoot + "\\";
                Uri startUri = new Uri(startPath);
                Uri combined = new Uri(startUri, relativePath);
                return combined.LocalPath;
            }
            catch (Exception)
            {
                // Failures such as a malformed URI yield an empty string instead of an exception.
                return string.Empty;
            }
        }

    }
}
