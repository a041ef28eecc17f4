using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

using AppLaunchers;
using TelriVikCom.ComConst;
using TelriVikCom.MiwsExcept;

namespace TelriVik.Launcher
{
    /// <summary>
    /// One launcher: the start (Program.Main) runs initializeApp, processStart and processFinish.
    /// </summary>
    public abstract class AbAppExecute
    {
        public static string APPNAME_PROFILEMANAGER = "AppProfileManager.exe";
        public static string PROJECTCREATOR_NAME = "AppProjectCreator.exe";

        /// <summary>Milliseconds given to an installer to finish what it goes on with after it ends.</summary>
        private const int INSTALL_WAIT = 3000;

        /// <summary>The launcher's name in its log lines.</summary>
        protected string m_strClsName;

        public virtual bool initializeApp()
        {
            return true;
        }

        public abstract bool processStart();

        public virtual void processFinish()
        {
        }

        /// <summary>
        /// Installs the profiles that were downloaded (the list Download/Profile/List.txt) with the profile manager.
        /// </summary>
        protected virtual void InstallProfile()
        {
            string listPath = AppSettings.Instance.MmkClientPath + AbComConst.DOWNLOAD_FOLDER_PROFILE + "/" + AbComConst.PROFILE_INSTALL_LIST;
            if (File.Exists(listPath))
            {
                string workDir = AppSettings.Instance.RipPath + "/Bin/AppProfileManager/";
                AppExecute(workDir + APPNAME_PROFILEMANAGER, AppSettings.ARG_HIDE + string.Format(AppSettings.ARG_PF_INST_LIST, listPath), workDir, true, true);
                WaitForTimeFunc();
            }
        }

        /// <summary>
        /// Starts exe with args in workDir (null: the launcher's own), through the shell when useShell is set,
        /// and waits for its end when wait is set. 1 when it was started, else 0 (the failure is logged).
        /// </summary>
        protected int AppExecute(string exe, string args, string workDir, bool wait, bool useShell)
        {
            MiwsException mex = new MiwsException(m_strClsName + "(AppExecute)");
            mex.NtLogOut(1, "Start " + exe + " " + args + (workDir != null ? " in " + workDir : "") + (wait ? ", waits" : ""));
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(exe, args ?? "") { WorkingDirectory = workDir ?? "", UseShellExecute = useShell };
                using (Process process = Process.Start(info))
                {
                    if (wait && process != null)
                    {
                        process.WaitForExit();
                        mex.NtLogOut(1, "Exit code " + process.ExitCode);
                    }
                }
                return 1;
            }
            catch (Exception ex)
            {
                mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Cannot start " + exe + ": " + ex.Message);
                mex.NtOutwithMode();
                return 0;
            }
        }

        /// <summary>
        /// Waits for an installer that goes on after its own end.
        /// </summary>
        protected void WaitForTimeFunc()
        {
            Thread.Sleep(INSTALL_WAIT);
        }

        /// <summary>
        /// After the project installer: waits for it as WaitForTimeFunc does.
        /// </summary>
        protected void MoveProAfter()
        {
            WaitForTimeFunc();
        }
    }
}
