namespace TelriVikCom.ComConst
{
    /// <summary>
    /// Constants shared by the programs. Folder names start with a separator, as the callers append them to
    /// a base path. The split Basic-auth values are coded secrets that are not shipped: they stay empty.
    /// </summary>
    public abstract class AbComConst
    {
        // Program start
        public const string MUTEX_NAME = "AppWebcProgram";
        public const string NT_LOG_ST_PROG = "AppWebcProgram";
        public const string NT_LOG_ST_NOTIFY = "AppWebcNotify";
        public const int NT_SUCCESS = 0;

        // -miwsmode: values
        public const string MODE_RIPEXE = "Rip";
        public const string MODE_PRINTERMANAGER = "PrinterManager";
        public const string MODE_SIMPLEPOPEXE = "SimplePop";
        public const string MODE_SIMPLEPOP_LICENSE = "SimplePopLicense";
        public const string MODE_NOTIFYSETTING = "NotifySetting";
        public const string MODE_PROGRAMDL_LATEST = "latestdl";

        // Folders and files under the client folder
        public const string DOWNLOAD_FOLDER_PROGRAM = "/Download/Program";
        public const string DOWNLOAD_FOLDER_PROFILE = "/Download/Profile";
        public const string BACKUP_PROGRAM_FOLDER = "/Backup/Program";
        public const string TEMP_FOLDER = "/Temp";
        public const string PROFILE_INSTALL_LIST = "List.txt";
        public const string PARAM_NOTIFY_FILE = "NotifySetting.xml";
        public const string PARAM_PROFILE_FILE = "ProfileSetting.xml";
        public const string UNZIP_TEMP_FOLDER = "MiwsUnzip";
        public const string UPDATE_FILE_NAME_EXTENSION = ".rlarp";

        // One-line product information files (GaltenexProducts\<product>\<name>)
        public const string REG_KEY_BINDIR = "BinDir";
        public const string REG_KEY_INSTALLDIR = "InstallDir";
        public const string REG_KEY_PRODUCTCODE = "ProductCode";
        public const string REG_KEY_RIP_VERSION = "Version";

        // Registry
        public const int REG_LOCAL_MACHINE = unchecked((int)0x80000002);
        public const int REG_MAX_KEY_SIZE = 255;

        // Licence data keys
        public const string INI_SERIALKEY = "SerialKey";
        public const string INI_PCID = "PcID";
        public const string INI_LOCALID = "LocaleID";
        public const string INI_PRODUCTNO = "ProductNo";
        public const string INI_RIPVERSION = "RipVersion";

        // Coding kinds (CodeCtrl)
        public const int CODE_FLG1_NW = 1;
        public const int CODE_FLG3_PARAM = 3;

        // Groups the RIP is started for
        public const string RLP_ARG_G_ADMIN = "Administrators";
        public const string RLP_ARG_G_USERS = "Users";

        // Basic authentication of the web service, coded and split in two
        public const string BASE_AUTH_USER1 = "";
        public const string BASE_AUTH_USER2 = "";
        public const string BASE_AUTH_PASSWD1 = "";
        public const string BASE_AUTH_PASSWD2 = "";
    }
}
