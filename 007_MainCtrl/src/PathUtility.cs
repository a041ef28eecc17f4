using System;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

namespace MainCtrl
{
    public static class PathDefine
    {
        private static string _programRoot;

        public static string ProgramRoot
        {
            get
            {
                // The folder of the executing assembly's first module, computed on first use and
                // cached.
                return _programRoot ?? (_programRoot = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName));
            }
        }

        public static string Tmp
        {
            // E.g. "C:\ProgramData\Galtenex/RALTENIAUp/Tmp/".
            get { return Path.Combine(GetWorkDirectoryPath(), "Tmp/"); }
        }

        #region path define
        /// <summary>
        /// Returns the passname of the Galtenex folder to be used in this program.
        /// e.g. "C:\ProgramData\Galtenex"
        /// </summary>
        /// <returns></returns>
        public static string GetGaltenexDirectoryPath()
        {
            // The ProgramData setting (Windows sets it to this same folder) points it elsewhere, e.g. on Linux
            string directoryPath = Path.Combine(Environment.GetEnvironmentVariable("ProgramData") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Galtenex/");
            return directoryPath;
        }

        /// <summary>
        /// The folder path used by RALTENIAUp to store data e.g. "C:\ProgramData\Galtenex\RALTENIAUp\"
        /// </summary>
        /// <returns></returns>
        public static string GetWorkDirectoryPath()
        {
            // Plain concatenation depends on the trailing "/" from GetGaltenexDirectoryPath, e.g.
            // "C:\ProgramData\Galtenex/RALTENIAUp/".
            string directoryPath = GetGaltenexDirectoryPath() + "RALTENIAUp" + "/";
            return directoryPath;
        }
        #endregion

        /// <summary>
        /// RALTENIA Hub の情報ファイル: あれば RALTENIA Hub からの起動
        /// </summary>
        public static string RALTENIAHubInfoFile
        {
            // The file sits under Galtenex/RALTENIAHub, not under the RALTENIAUp work folder.
            get { return Path.Combine(GetGaltenexDirectoryPath(), "RALTENIAHub", "RALTENIAHubInfo.json"); }
        }

        /// <summary>
        /// 送信待ちデータのフォルダ（RALTENIA Up の作業フォルダの下）
        /// </summary>
        public static string StatusData
        {
            // These data folder paths end with "/", so a file name can be appended directly.
            get { return Path.Combine(GetWorkDirectoryPath(), "StatusData/"); }
        }

        public static string PeriodicData
        {
            get { return Path.Combine(GetWorkDirectoryPath(), "PeriodicData/"); }
        }

        public static string JobData
        {
            get { return Path.Combine(GetWorkDirectoryPath(), "JobData/"); }
        }

        public static string CutJobData
        {
            get { return Path.Combine(GetWorkDirectoryPath(), "CutJobData/"); }
        }
    }

    /// <summary>
    /// Utility function class that performs processing of folders and files.
    /// </summary>
    public class PathUtility
    {
        /// <summary>
        /// Method to create a folder for working in your PC's work area
        /// </summary>
        /// <returns></returns>
        public static bool CreateWorkDirectory()
        {
            try
            {
                // Create a folder in the C drive in the home folder for Galtenex
                if (!Directory.Exists(PathDefine.GetGaltenexDirectoryPath()))
                    Directory.CreateDirectory(PathDefine.GetGaltenexDirectoryPath());
                // Create a folder called work area in the home folder
                if (!Directory.Exists(PathDefine.GetWorkDirectoryPath()))
                    Directory.CreateDirectory(PathDefine.GetWorkDirectoryPath());

                // The result is ignored, so a failed permission change still returns true.
                AllowDirectoryFullControll(PathDefine.GetWorkDirectoryPath());
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Method to create a working folder in your PC's work folder
        /// </summary>
        /// <returns></returns>
        public static bool CreateWorkTmpDirectory()
        {
            try
            {
                // The result is ignored. Directory.CreateDirectory below creates any missing
                // parent folders by itself.
                CreateWorkDirectory();
                if (!Directory.Exists(PathDefine.Tmp))
                    Directory.CreateDirectory(PathDefine.Tmp);
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 指定したフォルダ内の存在するファイルを削除する
        /// </summary>
        /// <param name="filter">削対象とするファイル名のパターン。
        /// (例) "*"    = すべてのファイルを表します。
        ///  "*.exe"　　= 拡張子がexeであるすべてのファイルを表します。
        /// </param>
        public static void ClearDir(string dirPath, string filter = "*")
        {
            // A missing folder is a no-op. A file that fails to delete is logged and the remaining
            // files are still tried.
            if (!Directory.Exists(dirPath)) return;

            // Only files directly in the folder are removed; subfolders are left alone.
            foreach (string file in Directory.GetFiles(dirPath, filter))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    SystemLogger.Info(LogEventType.COMM, ex.ToString());
                }
            }
        }

        /// <summary>
        /// The process has been changed so that all users of the PC can run without restriction
        /// </summary>
        /// <param name="dirPath">Folder path you want to allow</param>
        /// <returns>Whether the permission change is successful(true:successful,false:not successful)</returns>
        private static bool AllowDirectoryFullControll(string dirPath)
        {
            // Returns true early when an Allow rule for "everyone" already grants exactly
            // FullControl. Otherwise it adds such a rule, inherited by subfolders and files.
            try
            {
                var di = new DirectoryInfo(dirPath);
                var acl = di.GetAccessControl();
                // Inherited rules are included, so a matching rule from a parent folder is enough.
                var rules = acl.GetAccessRules(true, true, typeof(NTAccount));

                foreach (FileSystemAccessRule rule in rules)
                {
                    if (rule.AccessControlType == AccessControlType.Allow
                        && ((NTAccount)rule.IdentityReference).Value == "everyone")
                    {
                        // The enum text is compared, so only a value of exactly FullControl
                        // matches; combined rights give a different string.
                        if (rule.FileSystemRights.ToString() == "FullControl")
                            return true;
                    }
                }
                var sec = new FileSystemAccessRule(new NTAccount("everyone"), FileSystemRights.FullControl,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None, AccessControlType.Allow);
                var ds = di.GetAccessControl();
                ds.SetAccessRule(sec);
                di.SetAccessControl(ds);
            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
                return false;
            }
            return true;
        }
    }
}
