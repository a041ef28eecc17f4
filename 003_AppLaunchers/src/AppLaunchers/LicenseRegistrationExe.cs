/*
 * Launches the license registration program from the client's Bin folder. Its command line is
 * built from the registration values held in InitData and AppSettings. Success is reported only
 * when the launch call returns 1, and errors are logged or shown in a dialog through MiwsException
 * instead of reaching the caller.
 */
using System;

using TelriVik.Launcher;
using TelriVikCom.ComConst;
using TelriVikCom.Localize;
using TelriVikCom.Initialize;
using TelriVikCom.License.Confirm;
using TelriVikCom.MiwsExcept;


namespace AppLaunchers
{
    class LicenseRegistrationExe : AbAppExecute
    {
        /// <summary>
        /// Program file name appended to ZenravikClientPath plus "/Bin/" to form the path that
        /// processStart launches.
        /// </summary>
        private static string curLicenseFile = "AppWebcLicense.exe";

        #region constructorMethods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseRegistrationExe() 
        { 
            // Prefix of every MiwsException log context created in this class, so log lines from
            // here carry this name.
            this.m_strClsName = "AppUserRegistLicenseExe"; 
        }
        #endregion

        #region wellknownMethods

        /// <summary>
        /// プロセス起動
        /// </summary>
        /// <returns>True(正常),False(異常)</returns>
        public override bool processStart()
        {
            string curapp;
            // Stays 0 if anything before the launch throws, which makes processStart return false.
            int lastargs = 0;
            
            
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(processStart)");
            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                curapp = AppSettings.Instance.ZenravikClientPath + "/Bin/" + curLicenseFile;
                // Arguments are concatenated in a fixed order: RIP registration, web registration
                // and product information folder, then the optional HKLM flag and finally the mode
                // argument.
                string curargs = string.Format(AppSettings.ARG_REG_RIP, InitData.Instance.ArgRegRLP)
                                 + string.Format(AppSettings.ARG_REG_WEB, InitData.Instance.ArgRegWeb)
                                 + string.Format(AppSettings.ARG_PRODUCTINFO, InitData.Instance.ProductsInfoDirPath);

                //HKLMにアクセスしない場合
                if (!InitData.Instance.AcsHKLM) 
                    curargs = curargs + AppSettings.ARG_NOTACSHKLM;
                        
                // The simple-pop mode is replaced by the simple-pop license mode when passed on;
                // every other mode value is forwarded unchanged.
                if (InitData.Instance.ModeMiws == AbComConst.MODE_SIMPLEPOPEXE) {
                    curargs = curargs + string.Format(AppSettings.ARG_MIWS_MODE, AbComConst.MODE_SIMPLEPOP_LICENSE);
                }else{
                    curargs = curargs + string.Format(AppSettings.ARG_MIWS_MODE, InitData.Instance.ModeMiws);
                }

                lastargs = AppExecute(curapp, curargs, null, true, false);

            }
            catch (MiwsException exerble)
            {
                exerble.NtOutwithMode();
            }
            catch (Exception ex)
            {
                oMiwsException.SetParameter(ex.Message);
                oMiwsException.NtErrOutWithDialog();
            }
            finally
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "End <---");
            }


            // Any result other than 1 counts as failure, including the initial 0 left when an
            // exception was caught.
            if (lastargs != 1)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
