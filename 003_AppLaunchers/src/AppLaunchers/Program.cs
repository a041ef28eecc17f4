using System;

using TelriVik.Launcher;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;

namespace AppLaunchers
{
    /// <summary>
    /// The launchers' start: takes the mode (-miwsmode:) and the other -key:value arguments into InitData and runs
    /// the mode's launcher: initializeApp, processStart, processFinish. Exit code 0 when its program was started.
    /// </summary>
    internal class Program : AbAppInitialize
    {
        public override void setModuleName()
        {
            m_moduleName = "AppLaunchers";
        }

        [STAThread]
        internal static int Main(string[] args)
        {
            Program app = new Program();
            app.setModuleName();
            InitData.Instance.LogOutInstance = app;
            AbAppExecute launcher = app.ArgNativeInitilize("AppLaunchers", args) && app.InitilizeClientApp() ? Create(InitData.Instance.ModeMiws) : null;
            bool ret = launcher != null && launcher.initializeApp() && launcher.processStart();
            if (launcher != null)
            {
                launcher.processFinish();
            }
            app.FinalizeClientApp();
            return ret ? 0 : 1;
        }

        /// <summary>
        /// The launcher of a mode; null (logged) for an unknown mode.
        /// </summary>
        private static AbAppExecute Create(string mode)
        {
            switch (mode)
            {
                case AbComConst.MODE_RIPEXE:
                case AbComConst.MODE_PRINTERMANAGER: return new AppRIPExe();
                case AbComConst.MODE_SIMPLEPOPEXE: return new SimplePopExe();
                case AbComConst.MODE_NOTIFYSETTING:
                case "Notify": return new AppNotifyExe();
                case "Profile": return new AppProfileExe();
                case "ProfileManager": return new AppProfileManagerExe();
                case "Program": return new AppProgramExe();
                case "ProgramUp": return new AppProgramUpMulti();
                case "License": return new LicenseRegistrationExe();
                case "Mcg": return new AppMcgExe();
                case "RL7": return new AppRL7Exe();
                case "Setup": return new AppSetupExe();
            }
            InitData.Instance.LogOutInstance.LogOut(0, "Unknown mode: " + mode);
            return null;
        }
    }
}
