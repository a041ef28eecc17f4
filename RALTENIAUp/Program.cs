using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galtenex.Common;
using Galtenex.Data.Settings;
using Galtenex.UI;
using prtExtJobProcessor;
using prtPHEventCtrl;

namespace RALTENIAUp
{
    /// <summary>
    /// The start of RALTENIA Up: the settings, the log, the database, the hub servers, the file watchers and the
    /// acquisition, then the printer manager window (arguments "/h" hidden, "/config" cloud settings).
    /// </summary>
    static class Program
    {
        /// <summary>Every interval the registered printers' status goes to the hub's status sessions.</summary>
        private const int AcquisitionIntervalMs = 10000;

        /// <summary>Looks at the app-data files again that were skipped (still locked, database busy, application not enabled).</summary>
        private static System.Threading.Timer _rescan;

        [STAThread]
        static void Main()
        {
            Log.Open(PathDefine.Log, "RALTENIAUp");
            // 007's log (its file in the program's ../Logs, its level in ../Configs/SystemConfig), as TelsaTec's start makes it;
            // 007's paths are relative to the program's folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            MainCtrl.SystemConfigCtrl.Initialize();
            MainCtrl.SystemLogger.Initialize();
            Localize.Initialize();
            Start();
            Application.EnableVisualStyles();
            // The window subscribes its hub handlers and has its handle before the servers take requests, so that the
            // handlers reach the window's thread.
            var window = new PrinterManageDialog();
            _ = window.Handle;
            if (!StartHubServers())
            {
                Log.InfoLog("RALTENIA Up could not start its hub servers.");
            }
            Application.Run(window);
        }

        /// <summary>
        /// The settings, the database and the file watchers.
        /// </summary>
        private static void Start()
        {
            CloudSettings.CreateInstance();
            AppSetting.CreateInstance();
            StartupPrinterSettings.CreateInstance();
            PortSettings.CreateInstance();
            var jobSettings = OutputLocalDataSettings.CreateInstance();
            var appSettings = AppDataReceiveSettings.CreateInstance();

            // The folders the window watches.
            foreach (string dir in new[] { MainCtrl.PathDefine.StatusData, MainCtrl.PathDefine.PeriodicData, MainCtrl.PathDefine.JobData, MainCtrl.PathDefine.CutJobData })
            {
                Directory.CreateDirectory(dir);
            }
            var db = MainCtrl.DashBoardDBOperator.CreateInstance(MainCtrl.CommonConst.RunningDataDBPath);
            if (!File.Exists(MainCtrl.CommonConst.RunningDataDBPath))
            {
                db.CreateNewDatabaseFile();
            }
            MainCtrl.SettingConfigurator.InitializeConnectionToCloud();

            ExtJobFileWatcher.CreateInstance(jobSettings.JobDirectory).StartWatching();
            var appWatcher = AppDataFileWatcher.CreateInstance(appSettings.WatchDirectory, PathDefine.AppDataPendingUpload,
                appSettings.FileAccessMaxRetries, appSettings.FileAccessRetryDelayMs);
            appWatcher.IsApplicationEnabled = appSettings.IsApplicationEnabled;
            // The data goes to the pending folder as it came (it is already in the HEADER/PARA format), named by its
            // application, kind and time.
            appWatcher.TransformToRALTENIAUpFormat = json => json;
            appWatcher.CreateUploadFileName = (kind, code, atData) =>
                "IUP_APPDATA_" + code + "_" + kind + "_" + new string(atData.Where(char.IsDigit).ToArray()) + ".json";
            appWatcher.StartWatching();
            int rescanMs = appSettings.UploadIntervalSeconds * 1000;
            _rescan = new System.Threading.Timer(_ => appWatcher.RescanWatchDirectory(), null, rescanMs, rescanMs);
        }

        /// <summary>
        /// The hub servers on the PortSettings ports and the acquisition that feeds the status sessions; false when a server does not start.
        /// </summary>
        private static bool StartHubServers()
        {
            bool started = PHStatusEventManager.GetInstance().Initialize() &&
                PHOperationServerManager.GetInstance().Initialize(PortSettings.Instance.GetMG2OperationPortNo()) &&
                PHStatusServerManager.GetInstance().Initialize(PortSettings.Instance.GetMG2StatusPortNo());
            MainCtrl.AcqDevInfoScheduleManager.GetInstance().Start(AcquisitionIntervalMs);
            return started;
        }
    }
}
