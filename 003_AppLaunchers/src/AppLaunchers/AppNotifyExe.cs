/*
 * Launches the notify executable from the client Bin folder and reports whether AppExecute
 * returned 1. The arguments carry the registry keys, the mode and optional flags, all built from
 * InitData. The wait flag chosen at construction goes straight to AppExecute: the parameterless
 * constructor sets it to true, and AppNotifyExe(false) starts notify with it off.
 */
using System;

using TelriVikCom.ComConst;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Initialize;

using System.Diagnostics;

namespace AppLaunchers
{
    /// <summary>
    /// Start screen for Notify.
    /// </summary>
    internal class AppNotifyExe : TelriVik.Launcher.AbAppExecute
    {
		/// <summary>
		/// Passed as the wait argument of AppExecute; true from the parameterless constructor,
		/// otherwise whatever the caller chose.
		/// </summary>
		bool iswait;
        private static string APPNAME_NOTIFY = "AppWebcNotify.exe";

        /// <summary>
        /// Constructor.
        /// </summary>
        public AppNotifyExe()
        {
            m_strClsName = "AppNotifyExe";
            iswait = true;
        }

        public AppNotifyExe(bool iswait)
        {
            this.iswait = iswait;
        }

        /// <summary>
        /// Start process.
        /// </summary>
        /// <returns>result</returns>
        public override bool processStart()
        {
			string path, arg;
			int iRet = 0;
			
			//Exception class
			MiwsException miwsEx = new MiwsException(m_strClsName + "(processStart)");
			try
			{
                miwsEx.NtLogOut(1, "Start--->");

				//Path to the Programs and executables.
				path = AppSettings.Instance.MmkClientPath + "/Bin/" + APPNAME_NOTIFY;
							
				// Trace.WriteLine writes only to the attached trace listeners, not to the Miws
				// log.
				Trace.WriteLine(path);

				//Argument to be passed to the program is set forth.
				//
				//-regrip			RegistryKey of the RIP
				//-regweb			WebRegistryKey
				//-miwsmode			Mode ("Rip", "Illust")
				//-nhklm			Write disabled HKLM
				//-appsettingpath	Location
				arg = string.Format(AppSettings.ARG_REG_RIP, InitData.Instance.ArgRegRLP) +
                      string.Format(AppSettings.ARG_REG_WEB, InitData.Instance.ArgRegWeb) +
                      string.Format(AppSettings.ARG_MIWS_MODE, InitData.Instance.ModeMiws) +
					  ((!InitData.Instance.AcsHKLM)?AppSettings.ARG_NOTACSHKLM:"") +
                      ((InitData.Instance.AppSettingPath != null) ? string.Format(AppSettings.ARG_APPSETTINGPATH, "ProgramDownloadSetting.xml") : "");
				
				// The HKLM flag is added only when InitData reports no HKLM access. When
				// AppSettingPath is non-null, the argument carries the fixed name
				// ProgramDownloadSetting.xml rather than that path.
				Trace.WriteLine(arg);

				// Start application.
				iRet = AppExecute(path, arg, null, iswait, false); //No work_dir
			}
			catch (MiwsException ex)
			{
				ex.NtOutwithMode();
			}
			catch (Exception ex)
			{
				miwsEx.SetParameter(ex.Message);
				miwsEx.NtErrOutWithDialog();
			}
			finally
			{
                miwsEx.NtLogOut(1, "End <---");
			}
			// AppExecute signals success with 1. Any other value gives false, including the
			// initial 0 that remains when an exception was caught above.
			if (iRet != 1)
			{
				return false;
			}
            return true;
        }
    }
}
