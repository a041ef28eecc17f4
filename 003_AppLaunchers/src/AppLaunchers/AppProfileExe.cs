/*
 * Runs profile installation and then launches the profile executable from the client Bin folder.
 * It passes the RIP and web registry arguments and adds the HKLM flag only when InitData reports
 * no HKLM access. Success means AppExecute returned 1; a caught exception leaves the result at 0
 * and gives false.
 */
using System;
using System.IO;

using TelriVikCom.ComConst;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Initialize;

namespace AppLaunchers
{
    /// <summary>
    /// Start screen for Profile.
    /// </summary>
    internal class AppProfileExe : TelriVik.Launcher.AbAppExecute
    {
	    /// <summary>
	    /// Wait flag handed to AppExecute; the parameterless constructor leaves it at the default
	    /// false.
	    /// </summary>
	    bool iswait;
        private static string APPNAME_PROFILE = "AppWebcProfile.exe";

        /// <summary>
        /// Constructor.
        /// </summary>
        public AppProfileExe()
        {
            m_strClsName = "AppProfileExe";
        }

        public AppProfileExe(bool iswait)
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
			// InstallProfile runs before the path is built, so an exception it throws skips the
			// launch and ends in the catch blocks below.
			try
			{
                miwsEx.NtLogOut(1, "Start--->");

				//Install the Profile.
				InstallProfile();

				//Path to the Programs and executables.
				path = AppSettings.Instance.MmkClientPath + "\\Bin\\" + APPNAME_PROFILE;

				//Argument to be passed to the program is set forth.
				//
				//-regrip			RegistryKey of the RIP
				//-regweb			WebRegistryKey 
				//-nhklm			Write disabled HKLM
				arg = string.Format(AppSettings.ARG_REG_RIP, InitData.Instance.ArgRegRLP) +
                      string.Format(AppSettings.ARG_REG_WEB, InitData.Instance.ArgRegWeb);
				if (!InitData.Instance.AcsHKLM)
				{
					arg += AppSettings.ARG_NOTACSHKLM;
				}
					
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
			if (iRet != 1)
			{
				return false;
			}
            return true;
        }
    }
}
