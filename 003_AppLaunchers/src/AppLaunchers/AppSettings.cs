using System.IO;
using System.Reflection;
using System.Text;

using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using TelriVikCom.NtComDll;
using TelriVikCom.RegFile;

namespace AppLaunchers
{
    /// <summary>
    /// The launchers' settings: the arguments of the programs they start (each "-key:value " with its space),
    /// the folders those programs are in, and what one launcher step leaves for the next.
    /// </summary>
    public class AppSettings
    {
        public const string ARG_REG_RIP = "-regrip:{0} ";
        public const string ARG_REG_WEB = "-regweb:{0} ";
        public const string ARG_MIWS_MODE = "-miwsmode:{0} ";
        public const string ARG_NOTACSHKLM = "-nhklm ";
        public const string ARG_APPSETTINGPATH = "-appsettingpath:\"{0}\" ";
        public const string ARG_PRODUCTINFO = "-productinfo:\"{0}\" ";
        public const string ARG_PF_INST_LIST = "-list:\"{0}\" ";
        public const string ARG_HIDE = "-hide ";
        public const string ARG_SERIALKEY = "-serialkey:{0} ";
        public const string ARG_AUTH_RLP = "-group:{0} ";
        public const string ARG_THISPATH_ARG = "-thispath:\"{0}\" ";
        /// <summary>Name of a backup folder (the time it was made).</summary>
        public const string dtFormat = "yyyyMMddHHmmss";

        public static AppSettings Instance { get; } = new AppSettings();

        /// <summary>
        /// The web client's folder, whose Bin holds its programs (the launcher, AppWebcProgram.exe, AppWebcNotify.exe ...)
        /// and which holds Download and Backup: with -nhklm the folder above the launcher's, else the registry value
        /// InstallDir under the -regweb key (as 004 finds it).
        /// </summary>
        public string MmkClientPath
        {
            get
            {
                if (!InitData.Instance.AcsHKLM)
                {
                    return Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                }
                StringBuilder dir = new StringBuilder(AbComConst.REG_MAX_KEY_SIZE);
                NtComDllCtrl.GetSzEntry(AbComConst.REG_LOCAL_MACHINE, InitData.Instance.RegWeb, AbComConst.REG_KEY_INSTALLDIR, dir);
                return dir.ToString();
            }
        }

        public string ZenravikClientPath
        {
            get { return MmkClientPath; }
        }

        /// <summary>The RIP's folder: InstallDir in its product information folder (-productinfo:).</summary>
        public string RipPath
        {
            get
            {
                string dir;
                new RegFileAccess().Read1Line(InitData.Instance.ProductsInfoDirPath + "/" + AbComConst.REG_KEY_INSTALLDIR, new UTF8Encoding(false), out dir);
                return dir;
            }
        }

        /// <summary>The update package being applied (left in the download folder until the update ends).</summary>
        public string DLProgramPath { get; set; }
        /// <summary>Its copy in the backup folder, handed to the updater.</summary>
        public string BackupProgramFilePath { get; set; }
        /// <summary>Whether the product is licensed (set by the launcher's initializeApp).</summary>
        public bool CheckLicense { get; set; }

        public string getArgMode(string mode)
        {
            return string.Format(ARG_MIWS_MODE, mode);
        }

        public string getArgRipReg()
        {
            return string.Format(ARG_REG_RIP, InitData.Instance.ArgRegRLP);
        }

        public string getArgMiwsReg()
        {
            return string.Format(ARG_REG_WEB, InitData.Instance.ArgRegWeb);
        }

        /// <summary>The arguments the launcher was given that are not its own.</summary>
        public string getArgBat()
        {
            return InitData.Instance.ArgBat + " ";
        }

        public string getArgBackupPath(string path)
        {
            return string.Format("-backuppath:\"{0}\" ", path);
        }

        public string getArgKeyWord(string keyWord)
        {
            return string.Format("-keyword:{0} ", keyWord);
        }
    }
}
