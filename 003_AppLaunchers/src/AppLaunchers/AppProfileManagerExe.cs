/*
 * Launches the profile manager executable named by the -f token of InitData.ArgBat, first running
 * any pending profile installation listed in the client download folder. initializeApp must run
 * before processStart, because it fills ExeFileName and ExeArguments, which both InstallProfile
 * and the final launch use. processStart reads the program folder from a one-line file under
 * ProductsInfoDirPath and starts the executable there with the wait flag off. InstallProfile
 * starts it from the RIP Bin folder with the wait flag on. Unlike AppRIPExe, initializeApp here
 * loads no resources and checks no license.
 */
using System;
using System.IO;
using System.Text;

using TelriVikCom.ComConst;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Initialize;
using TelriVikCom.RegFile;

namespace AppLaunchers
{
    /// <summary>
    /// Start screen for ProfileManager.
    /// </summary>
    internal class AppProfileManagerExe : TelriVik.Launcher.AppRIPExe
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AppProfileManagerExe()
        {
            m_strClsName = "AppProfileManagerExe";
        }

        /// <summary>
        /// It put out in the initialization process of the product start program.
        /// </summary>
        /// <returns>result</returns>
        public override bool initializeApp()
        {
            bool ret = false;

            //Exception class
            MiwsException miwsEx = new MiwsException(m_strClsName + "(processStart)");
            try
            {
                //Split file name.
                ParseArgBat(InitData.Instance.ArgBat, out ExeFileName, out ExeArguments);

                // ParseArgBat handles its own errors and its return value is not checked, so this
                // method returns true even when ExeFileName stays null.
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
            int iRet = 0;
            string binDir = null;
            RegFileAccess regFileAcs = null;

            //Exception class
            MiwsException miwsEx = new MiwsException(m_strClsName + "(processStart)");
            try
            {
                //Install the Profile.
                InstallProfile();

                //Read the program folder of the product.
                Encoding enc = new UTF8Encoding(false);
                regFileAcs = new RegFileAccess();
                // binDir receives the single line read from the REG_KEY_BINDIR file; the
                // executable and its working directory are both built under
                // binDir\AppProfileManager.
                regFileAcs.Read1Line(InitData.Instance.ProductsInfoDirPath + "\\" + AbComConst.REG_KEY_BINDIR, enc, out binDir);

                // Start application.
                iRet = AppExecute(binDir + "\\AppProfileManager\\" + ExeFileName, ExeArguments, binDir + "\\AppProfileManager", false, true);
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

        /// <summary>
        /// Install Profile
        /// </summary>
        protected override void InstallProfile()
        {
            string listPath = null;
            string path = null;
            string arg = null;
            string work_dir = null;
            int iRet = 0;

            //Exception class
            MiwsException miwsEx = new MiwsException(m_strClsName + "(InstallProfile)");
            try
            {
                miwsEx.NtLogOut(1, "Start--->");

                //Get the List.txt file path.
                listPath = AppSettings.Instance.MmkClientPath + AbComConst.DOWNLOAD_FOLDER_PROFILE + "\\" + AbComConst.PROFILE_INSTALL_LIST;

                //Installation will start if there is a List.txt file.
                if (File.Exists(listPath))
                {
                    // Both the path and the working directory come from RipPath, not from the bin
                    // directory read in processStart. ExeFileName must already have been set by
                    // initializeApp.
                    path = AppSettings.Instance.RipPath + "\\Bin\\AppProfileManager\\" + ExeFileName;
                    work_dir = AppSettings.Instance.RipPath + "\\Bin\\AppProfileManager\\";

                    //Specify the file path that is output to the List.txt.
                    arg = string.Format(AppSettings.ARG_PF_INST_LIST, listPath);
                    // The installer is started with the wait flag on and WaitForTimeFunc is called
                    // after it, so the launch in processStart follows only after that wait.
                    arg = AppSettings.ARG_HIDE + arg;

                    //Start.
                    iRet = AppExecute(path, arg, work_dir, true, true);

                    //Waiting time for until the Installer will be completed.
                    WaitForTimeFunc();
                }
            }
            catch (MiwsException ex)
            {
                // Errors are shown here rather than rethrown, so processStart goes on to launch
                // the profile manager even when installation failed.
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
        }
    }
}
