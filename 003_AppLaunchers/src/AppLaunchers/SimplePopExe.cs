/*
 * Starts the SimplePop program from the RIP folder behind a license gate. initializeApp must run
 * first. It stores in AppSettings.Instance.CheckLicense whether the license is already valid.
 * processStart reads that shared flag to decide whether to run the separate license-check program
 * and load the copy, print and cut resource properties before launching. The command line comes
 * from getCmdArg, which passes each part of the current UTC time through getXAndY, followed by the
 * advance mode value. Failures are reported through MiwsException and turn into a false return.
 */
using System;
using System.Windows.Forms;

using TelriVik.Launcher;
using TelriVikCom.Localize;
using TelriVikCom.Initialize;
using TelriVikCom.License.Confirm;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Properties.Resource;
using TelriVikCom.Code;
using TelriVikCom.ComConst;


namespace AppLaunchers
{
    class SimplePopExe : AbAppExecute
    {
        /// <summary>
        /// Private and only set here, so initializeApp in this class always asks ConfirmLicense.
        /// </summary>
        private bool checkLicenseInProcess = true;

        #region constructorMethods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SimplePopExe() 
        { 
            this.m_strClsName = "AppSimplePOPExe";
        }
        #endregion

        #region wellknownMethods

        /// <summary>
        /// processStart()前処理
        /// </summary>
        public override bool initializeApp()
        {
            bool blResult = false;
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(initializeApp)");

            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                // ライセンスチェック
                ConfirmLicense oConfLicense = new ConfirmLicense();

                //ランチャーのライセンスチェック要がある場合
                if (this.checkLicenseInProcess)
                {
                    // Kept in the AppSettings singleton so that processStart can skip the license
                    // program when this check already passed.
                    AppSettings.Instance.CheckLicense = oConfLicense.IsLicense();
                }
                else
                {
                    AppSettings.Instance.CheckLicense = true;
                }

                // True whenever no exception occurred; an invalid license is not an error here, it
                // only leaves CheckLicense false.
                blResult = true;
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

            return blResult;
        }

        /// <summary>
        /// プロセス起動
        /// </summary>
        /// <returns>True(正常),False(異常)</returns>
        public override bool processStart()
        {
            int retVal = 0;
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(processStart)");

            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                // The license-check program runs only when initializeApp found no valid license.
                // Its failure, or any failed resource setup, throws, which skips the SimplePop
                // launch and leaves retVal at 0.
                if (!AppSettings.Instance.CheckLicense)
                {
                    // ライセンスチェック
                    AbAppExecute oApplication = new LicenseCheckExe();
                    if (!oApplication.processStart())
                    {
                        // LicenseCheckExe起動エラー
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error : License.");
                        throw oMiwsException;
                    }

                    PropResourceIO oPropResource = new PropResourceIO();
                    // ライセンスが有効か確認
                    if (!oPropResource.SetupPropCopyCat(InitData.Instance.ModeMiws))
                    {
                        // Rip資源情報設定失敗
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(1)");
                        throw oMiwsException;
                    }
                    if (!oPropResource.SetupPropRipPrn(InitData.Instance.RegRLP))
                    {
                        // Rip資源情報設定失敗
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(2)");
                        throw oMiwsException;
                    }
                    if (!oPropResource.SetupPropRipCut(InitData.Instance.RegRLP))
                    {
                        // Rip資源情報設定失敗
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(3)");
                        throw oMiwsException;
                    }
                }


                //SimplePOPの作成
                string curapp = AppSettings.Instance.RipPath + "\\SimplePop.exe";
                string curpath = AppSettings.Instance.RipPath;
                // If getCmdArg failed it returns an empty string, and then only a space and the
                // advance mode are passed.
                string curargs = getCmdArg() + " " + InitData.Instance.ModeAdvance;
                // SimplePop is started with RipPath as its working directory.
                retVal = AppExecute(curapp, curargs, curpath, false, true);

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


            // Any result other than 1, including the 0 left after a caught exception, is reported
            // as failure.
            if (retVal != 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the "-e:" argument from the current UTC time. Three constant strings are decoded
        /// by CodeCtrl.CodeString with CODE_FLG3_PARAM. The first and second become the modulus and
        /// exponent handed to getXAndY, and the third is only required to parse as an integer. On
        /// any error the exception is shown and an empty string is returned.
        /// </summary>
        private string getCmdArg()
        {
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(processStart)");
            string cmdarg = "";
            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                string a_year = "ENCODED_PARAM_1_PLACEHOLDER";
                string a_day = "ENCODED_PARAM_2_PLACEHOLDER";
                string a_mount = "ENCODED_PARAM_3_PLACEHOLDER";

                string s_year = "";
                string s_day = "";
                string s_mount = "";

                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, a_year, out s_year);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, a_day, out s_day);
                CodeCtrl.CodeString(false, AbComConst.CODE_FLG3_PARAM, a_mount, out s_mount);

                // Convert.ToInt32 throws FormatException on a non-numeric decoded value; the
                // general catch below handles it and cmdarg stays empty.
                int int_year = Convert.ToInt32(s_year);
                int int_day = Convert.ToInt32(s_day);
                Convert.ToInt32(s_mount);

                DateTime dt = DateTime.UtcNow;
                int year = dt.Year;
                int month = dt.Month;
                int day = dt.Day;
                int h = dt.Hour;
                int m = dt.Minute;
                int s = dt.Second;

                string work = string.Format("{0:0000}", year);
                // The year, formatted as four digits, is split into its first two and last two
                // digits, so 1234 gives 12 and 34.
                int yearT = Convert.ToInt32(work.Substring(0, 2));
                int yearB = Convert.ToInt32(work.Substring(2, 2));

                int yT = getXAndY(yearT, int_day, int_year);
                int yB = getXAndY(yearB, int_day, int_year);
                int mT = getXAndY(month, int_day, int_year);
                int D = getXAndY(day, int_day, int_year);
                int hT = getXAndY(h, int_day, int_year);
                int mB = getXAndY(m, int_day, int_year);
                int sT = getXAndY(s, int_day, int_year);

                // Produces "-e:" followed by seven comma-separated non-negative integers in the
                // order year-high, year-low, month, day, hour, minute, second, each below the
                // decoded modulus.
                cmdarg = string.Format("-e:{0},{1},{2},{3},{4},{5},{6}", yT, yB, mT, D, hT, mB, sT);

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

            return cmdarg;
        }

        /// <summary>
        /// Computes curtime raised to the power day, modulo mount, by repeated multiply-and-reduce
        /// so the running value stays below mount. For example, curtime 3, day 2 and mount 5 give
        /// 1, then 3, then 9 mod 5 = 4. A day of 0 or less skips the loop and returns 1, and a
        /// mount of 0 throws DivideByZeroException.
        /// </summary>
        private int getXAndY(int curtime,int day, int mount)
        {
            ulong wa = 1;
            for (int i = 0; i < day; i++)
            {
                wa = wa * ((ulong)curtime);
                wa = wa % ((ulong)mount);
            }

            return (int)wa;
        }

        #endregion

    }
}
