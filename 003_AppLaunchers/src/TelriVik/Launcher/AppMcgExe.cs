/*
 * Variant of AppRIPExe that starts a fixed executable in the RIP Bin folder with the raw
 * InitData.ArgBat, after launching the notify program with the wait flag off. Its initializeApp
 * only records the license result in AppSettings.CheckLicense, skipping the argument parsing and
 * resource loading of the base class. Its processStart neither consults that result nor runs
 * updates. InstallProfile runs the profile manager in the RIP folder over the install list and,
 * unlike the other launchers, rethrows its failures to the caller.
 */
using System;
using System.IO;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Initialize;
using TelriVikCom.License.Confirm;
using TelriVikCom.ComConst;

using AppLaunchers;

namespace TelriVik.Launcher
{
    public class AppMcgExe : AppRIPExe
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public AppMcgExe()
        {
            m_strClsName = "AppMcgExe";
        }

        /// <summary>
        /// A licenseCheck of false makes initializeApp record the license as valid without asking
        /// ConfirmLicense.
        /// </summary>
        public AppMcgExe(bool licenseCheck)
        {
            m_strClsName = "AppMcgExe";
            this.CheckLicenseOnStart = licenseCheck;
        }

        /// <summary>
        /// It put out in the initialization process of the product start program.
        /// </summary>
        /// <returns>result</returns>
        public override bool initializeApp()
        {
            bool ret = false;

            MiwsException miwsEx = new MiwsException(m_strClsName + "(processStart)");
            try
            {
                miwsEx.NtLogOut(1, "Start--->");

                // Check the license.
                ConfirmLicense licenseStatus = new ConfirmLicense();
                if (CheckLicenseOnStart)
                {
                    // Check the license.
                    AppSettings.Instance.CheckLicense = licenseStatus.IsLicense();
                }
                else
                {
                    AppSettings.Instance.CheckLicense = true;
                }
                
                ret = true;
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
            return ret;
        }
		
        /// <summary>
        /// Start process.
        /// </summary>
        /// <returns>result</returns>
        public override bool processStart()
        {
            //String of McGate.exe
			string path;
			string work_dir = null;
            int iRet = 0;

            //Exception class
            MiwsException miwsEx = new MiwsException(m_strClsName + "(processStart)");
            try
            {
                miwsEx.NtLogOut(1, "Start--->");

                // Notify is started with the wait flag off. A notify failure is reported through
                // NtOutwithMode but not thrown, so the main launch continues.
                AppNotifyExe notifyExe = new AppNotifyExe(false); //No Wait mode.
                if (!notifyExe.processStart())
                {   
                    miwsEx.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error : Notify.");
                    miwsEx.NtOutwithMode();
                }

                work_dir = AppSettings.Instance.RipPath + "\\Bin";

                //Specify the path for McgExe.
                path = work_dir + "\\unitGaltenexCloudGateway.exe";

                // Start.
                iRet = AppExecute(path, InitData.Instance.ArgBat, work_dir, false, true);
                // The AppExecute result is overwritten, so processStart returns true whenever no
                // exception occurred before this point; only a caught exception leaves iRet at 0.
                iRet = 1;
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

            if (iRet != 1)
            {
                return false;
            }

            return true;
        }
		
		/// <summary>
        /// Install Profile
        /// </summary>
        protected override void InstallProfile()
        {
            //Get the List.txt file path.
            MiwsException miwsEx = new MiwsException(m_strClsName + "(InstallProfile)");
            try
            {
                miwsEx.NtLogOut(1, "Start--->");

                string listPath;
                listPath = AppSettings.Instance.MmkClientPath + AbComConst.DOWNLOAD_FOLDER_PROFILE +
                           "\\" + AbComConst.PROFILE_INSTALL_LIST;

                //Installation will start if there is a List.txt file.
                if (File.Exists(listPath))
                {
                    //Application executes the profile manager.
                    AppProfileManagerExe appProfileManager = new AppProfileManagerExe();
                    // The executable name is the fixed AbAppExecute.APPNAME_PROFILEMANAGER, not
                    // the -f name from ArgBat that AppProfileManagerExe uses. This class's
                    // initializeApp never fills ExeFileName, so the fixed name is what this path
                    // relies on.
                    string path = AppSettings.Instance.RipPath + "\\Bin\\AppProfileManager\\" + AbAppExecute.APPNAME_PROFILEMANAGER;

                    //Set the folder that contains the program to start.
                    string work_dir = AppSettings.Instance.RipPath + "\\Bin\\AppProfileManager\\";

                    //Specify the file path that is output to the List.txt.
                    string arg;
                    // Same argument layout as AppProfileManagerExe.InstallProfile: the hide flag,
                    // then the list path formatted with ARG_PF_INST_LIST.
                    arg = AppSettings.ARG_HIDE + String.Format(AppSettings.ARG_PF_INST_LIST, listPath);

                    //Start.
                    int iRet = AppExecute(path, arg, work_dir, true, true);

                    //Waiting time for until the Installer will be completed.
                    WaitForTimeFunc();
                }
            }
            catch (MiwsException ex)
            {
                // MiwsException is rethrown unchanged, so the caller, not this method, shows the
                // error; the finally block still logs End as the exception leaves.
                throw ex;
            }
            catch (Exception ex)
            {
                //System error message.
                miwsEx.SetParameter(ex.Message);
                // Other exceptions are wrapped: their message goes into miwsEx, which is thrown in
                // their place.
                throw miwsEx;
            }
            finally
            {
                miwsEx.NtLogOut(1, "End <---");
            }
        }
    }
}
