using System;
using System.Collections.Generic;
using System.IO;

using TelriVikCom.NtComDll;
using TelriVikCom.NtLogDll;
using TelriVikCom.XmlParam;
using TelriVikCom.XmlParam.MiwsProxy;

namespace TelriVikCom.Initialize
{
    /// <summary>
    /// Start and end of a program: its arguments, its folders and settings, and its log output
    /// (InitData.Instance.LogOutInstance). A program names itself in setModuleName.
    /// </summary>
    public abstract class AbAppInitialize
    {
        protected string m_moduleName = "";

        public abstract void setModuleName();

        /// <summary>
        /// Writes one line to the program's log (the console output, see ConsoleSetting).
        /// </summary>
        public virtual void LogOut(int level, string text)
        {
            Console.WriteLine("{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] {2} {3}", DateTime.Now, level, m_moduleName, text);
        }

        /// <summary>
        /// Takes the launchers' arguments (-key:value) into InitData; the others are kept in ArgBat.
        /// </summary>
        public virtual bool ArgNativeInitilize(string logName, string[] args)
        {
            InitData data = InitData.Instance;
            List<string> others = new List<string>();
            LogOut(1, logName + " " + string.Join(" ", args));
            foreach (string arg in args)
            {
                int colon = arg.IndexOf(':');
                string key = (colon < 0 ? arg : arg.Substring(0, colon)).ToLowerInvariant();
                string value = colon < 0 ? "" : arg.Substring(colon + 1);
                switch (key)
                {
                    case "-regrip": data.ArgRegRLP = data.RegRLP = value; break;
                    case "-regweb": data.ArgRegWeb = data.RegWeb = value; break;
                    case "-miwsmode": data.ModeMiws = value; break;
                    case "-nhklm": data.AcsHKLM = false; break;
                    case "-appsettingpath": data.AppSettingPath = value; break;
                    case "-productinfo": data.ProductsInfoDirPath = value; break;
                    case "-advance": data.ModeAdvance = value; break;
                    default: others.Add(arg); break;
                }
            }
            data.ArgBat = string.Join(" ", others);
            return true;
        }

        /// <summary>
        /// Finds the GaltenexProducts folder and reads the user's proxy settings. The system drive root is
        /// WELSATIA_SYSTEM_ROOT where it is set (as for 001), else the root of the system folder ("/" under Mono).
        /// </summary>
        public virtual bool InitilizeClientApp()
        {
            try
            {
                InitData data = InitData.Instance;
                string root = Environment.GetEnvironmentVariable("WELSATIA_SYSTEM_ROOT") ?? Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System) + Path.DirectorySeparatorChar);
                data.GaltenexProductsPath = Path.Combine(root, "GaltenexProducts");
                data.XmlParmIOInstance = new XmlParamIO(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Galtenex", "Miws"));
                data.ParamProxyInstance = data.XmlParmIOInstance.LoadXmlParam<XmlParamProxy>();
                return true;
            }
            catch (Exception e)
            {
                LogOut(0, "Error: " + e.Message);
                return false;
            }
        }

        public virtual void FinalizeClientApp()
        {
            NtComDllCtrl.NtWebClientCom_Finalize();
            NtLogDllCtrl.NtWebClientLog_Finalize();
        }
    }
}
