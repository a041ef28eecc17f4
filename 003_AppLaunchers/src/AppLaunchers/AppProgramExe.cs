/*
 * Launches the program executable from the client Bin folder with the wait flag off and returns
 * true only when AppExecute returns 1. It passes the RIP registry key, plus the HKLM and
 * settings-path flags when InitData calls for them.
 */
using System;

using TelriVikCom.ComConst;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Initialize;

namespace AppLaunchers
{
    /// <summary>
    /// Start screen for Program.
    /// </summary>
    internal class AppProgramExe : TelriVik.Launcher.AbAppExecute
    {
        /// <summary>
        /// Combined with MmkClientPath and "/Bin/"; Windows path handling accepts the forward
        /// slashes.
        /// </summary>
        private static string APPNAME_PROGRAM = "AppWebcProgram.exe";

        /// <summary>
        /// Constructor.
        /// </summary>
        public AppProgramExe()
        {
            m_strClsName = "AppProgramExe";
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
				path = AppSettings.Instance.MmkClientPath + "/Bin/" + APPNAME_PROGRAM;

				//Argument to be passed to the program is set forth.
				//
				//-regrip			RegistryKey of the RIP
				//-nhklm			Write disabled HKLM
				//-appsettingpath	Location
				arg = string.Format(AppSettings.ARG_REG_RIP, InitData.Instance.ArgRegRLP);
				if (!InitData.Instance.AcsHKLM)
				{
					arg += AppSettings.ARG_NOTACSHKLM;
				}
				// Unlike AppNotifyExe, the actual AppSettingPath value is formatted into the
				// argument here.
				if (InitData.Instance.AppSettingPath != null)
				{
					arg += string.Format(AppSettings.ARG_APPSETTINGPATH, InitData.Instance.AppSettingPath);
				}

				// Start application.
				iRet = AppExecute(path, arg, null, false, false); //No work_dir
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
			// iRet starts at 0, so an exception caught above always produces false.
			if (iRet != 1)
			{
				return false;
			}
            return true;
        }
    }
}
