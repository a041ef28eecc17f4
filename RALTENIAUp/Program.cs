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

        [STAThread]
        static void Main()
        {
            Log.Open(PathDefine.Log, "RALTENIAUp");
            Localize.Initialize();
            if (!Start())
            {
                Log.InfoLog("RALTENIA Up could not start its hub servers.");
            }
            Application.EnableVisualStyles();
            Application.Run(new PrinterManageDialog());
        }

        /// <summary>
        /// Everything but the window; false when a hub server does not start.
        /// </summary>
        internal static bool Start()
        {
            CloudSettings.CreateInstance();
            AppSetting.CreateInstance();
            StartupPrinterSettings.CreateInstance();
            var ports = PortSettings.CreateInstance();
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

            bool started = PHStatusEventManager.GetInstance().Initialize() &&
                PHOperationServerManager.GetInstance().Initialize(ports.GetMG2OperationPortNo()) &&
                PHStatusServerManager.GetInstance().Initialize(ports.GetMG2StatusPortNo());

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

            MainCtrl.AcqDevInfoScheduleManager.GetInstance().Start(AcquisitionIntervalMs);
            return started;
        }
    }
}
