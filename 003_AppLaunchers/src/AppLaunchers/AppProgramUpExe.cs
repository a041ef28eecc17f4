/*
 * Hands a downloaded update package over to the updater executable extracted from it.
 * initializeApp copies the package named by AppSettings.DLProgramPath into a timestamped backup
 * folder and stores the copy's path in BackupProgramFilePath. processStart then finds the updater
 * in the temporary unzip folder and starts it with the wait flag off, passing mode, registry,
 * batch, backup-path, update keyword, this program's location and the hide flag. processFinish
 * deletes the original package. DLProgramPath must already be set, as AppRIPExe.checkCancelKey
 * does. initializeApp must precede processStart so that the backup path is available.
 */
using System;
using System.IO;

using TelriVikCom.MiwsExcept;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;

using System.Reflection;

namespace AppLaunchers
{
    internal class AppProgramUpExe : TelriVik.Launcher.AbAppExecute
    {
        private static string APPNAME_PROGRAMUP = "AppWebcUpdate.exe";

		/// <summary>
        /// Constructor.
        /// </summary>
        public AppProgramUpExe()
        {
            m_strClsName = "AppProgramUp";
        }

        /// <summary>
        /// It put out in the initialization process of the product start program.
        /// </summary>
        /// <returns>result</returns>
        public override bool initializeApp()
        {
            bool ret = false;

            //Save day.
            DateTime saveDay = DateTime.Now;

            //Exception class
            MiwsException miwsEx = new MiwsException(m_strClsName + "(initializeApp)");
            try
            {
                //Directory creation within the Temporary folder update files.
                string strDayNow;
                // The folder name is the current time in AppSettings.dtFormat, so each run gets
                // its own folder unless two runs produce the same formatted value.
                strDayNow = saveDay.ToString(AppSettings.dtFormat);
                string pathBackup;
                pathBackup = AppSettings.Instance.MmkClientPath + AbComConst.BACKUP_PROGRAM_FOLDER + "/" + strDayNow;
                Directory.CreateDirectory(pathBackup);

                //File copy.
                string strFileName = Path.GetFileName(AppSettings.Instance.DLProgramPath);
                string pathDLNewFile = pathBackup + "/" + strFileName;
                // File.Copy does not overwrite, so an existing file of the same name in that
                // folder makes it throw; the catch below then reports it and the method returns
                // false.
                File.Copy(AppSettings.Instance.DLProgramPath, pathDLNewFile);

                AppSettings.Instance.BackupProgramFilePath = pathDLNewFile;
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
			string path;
			string path_arg;
			int iRet = 0;

            //Exception class
            MiwsException miwsEx = new MiwsException(m_strClsName + "(processStart)");
            try
            {
                miwsEx.NtLogOut(1, "Start--->");

                //Path to the Programs and executables.
                Assembly myAssembly = Assembly.GetEntryAssembly();
                // Location of the entry assembly, the running launcher, which is passed to the
                // updater through ARG_THISPATH_ARG.
                path = myAssembly.Location;

                string[] files;
                String fileName;
                //Search the extracted package for the updater, use the first one found.
                files = Directory.GetFiles(Path.GetTempPath() + AbComConst.UNZIP_TEMP_FOLDER, APPNAME_PROGRAMUP, SearchOption.AllDirectories);
                // No match anywhere in the unzip tree is an error. The MiwsException thrown here
                // is caught by this method's own catch, so processStart reports it and returns
                // false.
                if (files.Length <= 0)
                {
                    miwsEx.SetParameter(MiwsException.OUT_MODE_ERROUT, "verification file is not exist.");
                    throw miwsEx;
                }
                // Directory.GetFiles guarantees no ordering, so when several copies exist any one
                // of them may come first.
                path_arg = files[0];

                //Program mode.
                fileName = AppSettings.Instance.getArgMode(AbComConst.MODE_RIPEXE);

                //Argument of RegistryKey.
                fileName += AppSettings.Instance.getArgRipReg() + AppSettings.Instance.getArgMiwsReg();

                // fileName collects the updater's whole argument string, with each getArg call
                // appending one option.
                fileName += AppSettings.Instance.getArgBat();

                //Save path the most recent file.
                fileName += AppSettings.Instance.getArgBackupPath(AppSettings.Instance.BackupProgramFilePath);

                //Update mode.
                fileName += AppSettings.Instance.getArgKeyWord("miwsupdate");

                //Path of own program.
                fileName += string.Format(AppSettings.ARG_THISPATH_ARG, path);

                //Hide.
                fileName += AppSettings.ARG_HIDE;

				//Start the AppWebcUpdate.exe.
				iRet = AppExecute(path_arg, fileName, null, false, false); //No work_dir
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
        /// End process.
        /// </summary>
        public override void processFinish()
        {			
			//Cleanup of a temporary file.
			if (File.Exists(AppSettings.Instance.DLProgramPath))
			{	
				// Deletes the package at DLProgramPath, the one initializeApp backed up; nothing
				// happens when it is already gone.
				File.Delete(AppSettings.Instance.DLProgramPath);
			}
        }
    }
}
