/*
 * Main product launcher: it prepares resources and license state, then applies a pending update
 * package if one unpacks. Otherwise it installs profiles and starts the executable named by the -f
 * token of InitData.ArgBat from the RIP Bin folder. initializeApp must run first, since it fills
 * ExeFileName and ExeArguments and sets AppSettings.CheckLicense, which processStart reads.
 * processStart delegates to LicenseCheckExe when the license was not confirmed, to AppProgramUpExe
 * when ApplyPendingUpdates finds a package, and to AppNotifyExe in RIP mode. ApplyPendingUpdates
 * and checkCancelKey share state with AppProgramUpExe through AppSettings.DLProgramPath and the
 * temporary unzip folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

using TelriVikCom.MiwsExcept;
using TelriVikCom.Localize;
using TelriVikCom.Initialize;
using TelriVikCom.Properties.Resource;
using TelriVikCom.ComConst;
using TelriVikCom.Code;
using TelriVikCom.License.Confirm;
using TelriVikCom.NtComDll;
using TelriVikCom.Archive;
using TelriVikCom.RegFile;

using AppLaunchers;

namespace TelriVik.Launcher
{
    public class AppRIPExe : AbAppExecute
    {
		/// <summary>
		/// Executable name taken from the -f token of ArgBat by ParseArgBat; null until
		/// initializeApp runs.
		/// </summary>
		protected string ExeFileName;
		/// <summary>
		/// The remaining ArgBat tokens joined by spaces, or null when there are none; placed at the
		/// front of the launch arguments.
		/// </summary>
		protected string ExeArguments;
        /// <summary>
        /// When false, initializeApp records the license as valid without asking ConfirmLicense.
        /// </summary>
        protected bool CheckLicenseOnStart = true;
		
		/// <summary>
        /// Constructor.
        /// </summary>
        public AppRIPExe()
        {
            m_strClsName = "AppRIPExe";
        }

        public AppRIPExe(bool pr_licenseCheck)
        {
            m_strClsName = "AppRIPExe";
            CheckLicenseOnStart = pr_licenseCheck;
        }
		
		 /// <summary>
        /// It put out in the initialization process of the product start program.
        /// </summary>
        /// <returns>result</returns>
        public override bool initializeApp()
        {
            bool ret = false;
            PropResourceIO resIO = new PropResourceIO();
            string bat = null;
            string banner = null;

            MiwsException mex = new MiwsException(m_strClsName + "(initializeApp)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                //Split file name.
                ParseArgBat(InitData.Instance.ArgBat, out bat, out banner);

                // ParseArgBat's result is not checked; on failure bat and banner are null and
                // initialization carries on.
                this.ExeFileName = bat;		// App Name
                this.ExeArguments = banner;	// Args

                //CopyCat
                if (!resIO.SetupPropCopyCat())
                {
                    // Each resource step throws on failure. The throw is caught just below, so the
                    // error is shown and the method returns false without running the later steps
                    // or the license check.
                    mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(1)");
                    throw mex;
                }

                //For RIP Print
                if (!resIO.SetupPropRipPrn(InitData.Instance.RegRLP))
                {
                    mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialize Error :Cannot read the resource infomation.(2)");
                    throw mex;
                }

                //For RIP Cut
                if (!resIO.SetupPropRipCut(InitData.Instance.RegRLP))
                {
                    mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialize Error :Cannot read the resource infomation.(3)");
                    throw mex;
                }

                ConfirmLicense licenseStatus = new ConfirmLicense();
                // The license result is stored in AppSettings.CheckLicense, where processStart
                // reads it to decide whether to run LicenseCheckExe.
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
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                mex.NtLogOut(1, "End <---");
            }
            return ret;
        }

        /// <summary>
        /// Start process.
        /// </summary>
        /// <returns>result</returns>
        public override bool processStart()
        {
            string path, arg, work_dir;

            string blindArg = null;
            int iRet = 0;
            
			AbAppExecute existExe = null;
            AppProgramUpExe uporSetupExe = null;
            AppNotifyExe nfex = null;
            PropResourceIO resIO;
            RegFileAccess regFileAcs = null;
            OperatingSystem os = null;

            // License check.
            ConfirmLicense licenseStatus = null;
            string numlk = null;
            string dlrnum = null;

            MiwsException mex = new MiwsException(m_strClsName + "(processStart)");
            try
            {
                mex.NtLogOut(1, "Start--->");

                // Read once here for the authorization choice in RIP mode below.
                os = Environment.OSVersion;

                // An unconfirmed license runs LicenseCheckExe and, when it succeeds, loads the
                // three resource sets again. Its failure, or a failed load, aborts the launch.
                if (!AppSettings.Instance.CheckLicense)	{
                    // Execute License.
                    existExe = new LicenseCheckExe();
                    if (!existExe.processStart())
                    {
                        mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error : License.");
                        throw mex;
                    }

                    //For Load of resource file
                    resIO = new PropResourceIO();

                    //propCopyCat
                    if (!resIO.SetupPropCopyCat())
                    {
                        mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(1)");
                        throw mex;
                    }

                    //For RIP Print
                    if (!resIO.SetupPropRipPrn(InitData.Instance.RegRLP))
                    {
                        mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(2)");
                        throw mex;
                    }

                    //For RIP Cut
                    if (!resIO.SetupPropRipCut(InitData.Instance.RegRLP))
                    {
                        mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(3)");
                        throw mex;
                    }
                }
    
                // ApplyPendingUpdates is true only when a package was unpacked into the temporary
                // folder and DLProgramPath points to it; in that case the updater is started
                // instead of the product.
                if (this.ApplyPendingUpdates())
                {
                    // Execute the update of the program.
                    uporSetupExe = new AppProgramUpExe();
                    // initializeApp must succeed before processStart, because it creates the
                    // backup copy whose path processStart passes to the updater.
                    if (!uporSetupExe.initializeApp())
                    {
                        mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error : Update to program.");
                        throw mex;
                    }
                    // iRet is never set on this branch, so processStart returns false to its
                    // caller even after the updater starts.
                    if (!uporSetupExe.processStart())
                    {
                        mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error : Update to program.");
                        throw mex;
                    }
                }
                else
                {
                    // Execute the Profile of the Installer.
                    InstallProfile();

                    //Set the path exe.
                    path = AppSettings.Instance.RipPath + "\\Bin\\" + ExeFileName;

                    //Path for of the Instance directory.
                    work_dir = AppSettings.Instance.RipPath + "\\Bin\\";

                    //Get an argument-free startup program start.
                    splitMsnetKey(ref blindArg);

                    //Update the argument of the program.
                    arg  = ExeArguments + " " + string.Format(AppSettings.ARG_REG_RIP, InitData.Instance.ArgRegRLP);
                    // Example: with ExeArguments "-a" and key text K, the string becomes "-a "
                    // plus the formatted RIP key plus "-k:K ". A null ExeArguments concatenates as
                    // empty, leaving a leading space.
                    arg += blindArg + " ";

                    regFileAcs = new RegFileAccess();
                     
                    // In RIP mode the notify program is started through the parameterless
                    // constructor, whose wait flag is on, and its failure aborts the launch. The
                    // other modes only choose an authorization argument.
                    if (InitData.Instance.ModeMiws == AbComConst.MODE_RIPEXE)
                    {
                        nfex = new AppNotifyExe();
                        if (!nfex.processStart())
                        {   
                            mex.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error : Notify.");
                            throw mex;
                        }

                        licenseStatus = new ConfirmLicense();
                        // A second ConfirmLicense query decides whether the serial key is added.
                        // The key is passed through CodeCtrl.CodeString and appended only when
                        // that call succeeds.
                        if (licenseStatus.IsLicense())
                        {
                            numlk = PropResource.propCopyCat.propSerialKey;
                            if (CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, numlk, out dlrnum))
                            { // Serial Key.
                                arg += string.Format(AppSettings.ARG_SERIALKEY, dlrnum);
                            }
                        }

                        //Specification : Under US Users authority, if there is permission is launched in Administrator
                        if (os.Version.Major == 5 && os.Version.Minor == 1)
                        {
                            // OS version 5.1 always gets the administrator authorization argument.
                            // Other versions get it only when RegFileAccess.IsAdmin returns true,
                            // and the users argument otherwise.
                            arg += string.Format(AppSettings.ARG_AUTH_RLP, AbComConst.RLP_ARG_G_ADMIN);
                        }
                        else if (regFileAcs.IsAdmin())
                        {
                            arg += string.Format(AppSettings.ARG_AUTH_RLP, AbComConst.RLP_ARG_G_ADMIN);
                        }
                        else
                        {
                            arg += string.Format(AppSettings.ARG_AUTH_RLP, AbComConst.RLP_ARG_G_USERS);
                        }
                    }
                    else if (InitData.Instance.ModeMiws == AbComConst.MODE_PRINTERMANAGER)
                    {//PrinterManager
                        // PrinterManager mode always gets the administrator argument; any other
                        // mode gets the users argument.
                        arg += string.Format(AppSettings.ARG_AUTH_RLP, AbComConst.RLP_ARG_G_ADMIN);
                    }
                    else
                    {
                        arg += string.Format(AppSettings.ARG_AUTH_RLP, AbComConst.RLP_ARG_G_USERS);
                    }

                    // Start appication.
                    iRet = AppExecute(path, arg, work_dir, false, true);
                }
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                mex.SetParameter(ex.Message);
                mex.NtErrOutWithDialog();
            }
            finally
            {
                // Runs whenever the updater object was created, even if its initializeApp or
                // processStart failed, so the downloaded package is deleted in every such case.
                if (uporSetupExe != null)
                {
                    uporSetupExe.processFinish();
                }
                mex.NtLogOut(1, "End <---");
            }

            if (iRet != 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Divide the file name.
        /// </summary>
        /// <param name="str">the file name with the argument</param>
        /// <param name="fileName">exe file name</param>
        /// <param name="args">arguments</param>
        /// <returns>result</returns>
		protected bool ParseArgBat(string str, out string fileName, out string args)
		{
			bool ret = false;
			int cnt = 0;
			string[] splitstr;
			// Tokens are split on single spaces with empty entries kept, so two adjacent spaces
			// yield an empty token that is carried into args.
			string[] splitdatas = {" "};
			// Each token is split at its first colon only, so "-f:C:\x.exe" keeps "C:\x.exe" as
			// the value.
			string[] kv_data = {":"};
			fileName = null;
			args = null;
			
			//Exception class
			MiwsException miwsEx = new MiwsException(m_strClsName + "(splitFileName)");
			
			try
			{
                miwsEx.NtLogOut(1, "Start--->");

				splitstr = str.Split(splitdatas,StringSplitOptions.None);
				// Sized for all tokens; slots left unused after the -f token is taken out stay
				// null.
				string [] arr = new string[splitstr.Length];
				for (int i = 0; i < splitstr.Length ; i++)
				{
					string [] keyandvalue = splitstr[i].Split(kv_data, 2, StringSplitOptions.None);
					// When several -f tokens appear, the last one wins. A bare "-f" without a
					// colon has no second element, so indexing it throws and the method returns
					// false.
					if(keyandvalue[0] == "-f"){//When "-f" there is.
						fileName = keyandvalue[1];
					} else {//Other argument.
						arr[cnt] = splitstr[i];
						cnt++;
					}
				}
				if (cnt > 0)
				{
					// Example: "-f:App.exe -a -b" gives fileName "App.exe". The unused null slot
					// joins as an empty string, so args becomes "-a -b " with a trailing space.
					args = string.Join(" ", arr);
				}

				// A null str throws on Split above, which is caught, so the method returns false
				// with both outputs null.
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
        /// Confirmation program Update.
        /// </summary>
        /// <returns>result</returns>
        protected bool ApplyPendingUpdates()
        {
            bool ret = false;
            string pathDLProgram, pathDLFile, pathBackUp;

            //Exception class
            MiwsException miwsEx = new MiwsException(m_strClsName + "(checkDLProgram)");
            try
            {
                miwsEx.NtLogOut(1, "Start--->");

                //Path update program.
                pathDLProgram = AppSettings.Instance.MmkClientPath + AbComConst.DOWNLOAD_FOLDER_PROGRAM + "/" + InitData.Instance.ArgRegRLP;
                // Packages are matched by extension in the download folder for this RIP's registry
                // key, MmkClientPath + DOWNLOAD_FOLDER_PROGRAM + "/" + ArgRegRLP.
                String strfileName = "*" + AbComConst.UPDATE_FILE_NAME_EXTENSION; //For Update package.
					
                // A missing folder leaves ret false, meaning no update.
                if (Directory.Exists(pathDLProgram))
                {
                    string[] files = Directory.GetFiles(pathDLProgram, strfileName, SearchOption.TopDirectoryOnly);
                    // Sorting the paths lets the loop try packages in name order.
                    Array.Sort(files);
                    if (files.Length > 0)
                    {
                        //In order from the oldest file name: Use upon acquiring.
                        for (int i = 0; i < files.Length; i++)
                        {
                            //Usable update package.
                            if (checkCancelKey(files[i]))
                            {
                                // The first package that unpacks ends the search. DLProgramPath
                                // now names it, and any later packages stay in the folder
                                // untouched.
                                ret = true;
                                break;
                            }

                            pathDLFile = Path.GetFileName(files[i]);
                            // A package that fails to unpack is moved into a timestamped backup
                            // folder and removed from the download folder, so it is not tried
                            // again, and the user is told where it went.
                            pathBackUp = AppSettings.Instance.MmkClientPath + AbComConst.BACKUP_PROGRAM_FOLDER + "/";

                            //Directory creation of Instance save.
                            pathBackUp = pathBackUp + DateTime.Now.ToString(AppSettings.dtFormat);
                            Directory.CreateDirectory(pathBackUp);

                            string pathNewFile = pathBackUp + "/" + pathDLFile;

                            // Copy the file.
                            File.Copy(files[i], pathNewFile);
                            // Delete the file.
                            File.Delete(files[i]);

                            // String.Format fills the localized message with a newline and the
                            // backup path.
                            MessageBox.Show(String.Format(PropLocalize.propMessage.getString("WCOM:002"), '\n', pathNewFile));
                        }
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }
            catch (MiwsException ex)
            {
                ex.NtOutwithMode();
            }
            catch (Exception ex)
            {
                // An exception, from File.Copy for example, stops the loop and the method returns
                // false, though earlier packages may already have been moved.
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
        /// Confirm cancellation for Update.
        /// </summary>
        /// <param name="FileName">file name</param>
        /// <returns>result</returns>
        private bool checkCancelKey(string FileName)
        {
            bool ret = false;

            //Exception class
            MiwsException miwsEx = new MiwsException(m_strClsName + "(checkCancelKey)");
            try
            {
                miwsEx.NtLogOut(1, "Start--->");

                // Temporary folder of the command.
                string dircmdtemp = System.IO.Path.GetTempPath() + AbComConst.UNZIP_TEMP_FOLDER;
                // Delete the folder.
                if (Directory.Exists(dircmdtemp))
                {
                    // The unzip folder is cleared first so files from an earlier package cannot
                    // remain beside the new ones. AppProgramUpExe later searches this whole tree
                    // for its updater and uses the first match.
                    Directory.Delete(dircmdtemp, true);
                }

                //Uncompress the update package.
                if (!RLArchive.UnCompress_rlarp(FileName, dircmdtemp))
                {
                    // An uncompress failure is thrown and caught locally, so it is shown and the
                    // method returns false, letting ApplyPendingUpdates move the package aside.
                    string error = string.Format("Can not uncompress.[{0}{1}]", FileName, dircmdtemp);
                    miwsEx.SetParameter(MiwsException.OUT_MODE_ERROUT, error);
                    throw miwsEx;
                }
								
				//Remember the path to the update package.
				AppSettings.Instance.DLProgramPath = FileName;

                // DLProgramPath, set just above, is what AppProgramUpExe.initializeApp copies to
                // backup and processFinish deletes.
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
        /// Acquisition of the key for the argument.
        /// </summary>
        /// <param name="key">String of the key</param>
        private void splitMsnetKey(ref string key)
        {
            // The builder starts with capacity 256 and is filled by NtComDllCtrl.GetRlArgKey.
            StringBuilder mySB = new StringBuilder(256);
            NtComDllCtrl.GetRlArgKey(mySB);
            // Whatever the caller passed is replaced; the result is "-k:" followed by the
            // builder's text, for example "-k:K" for text K.
            key = "-k:" + mySB;
        }
    }
}
