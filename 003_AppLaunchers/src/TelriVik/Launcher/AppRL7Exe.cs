/*
 * Starts RL7 when launched from WEBC. initializeApp runs first: it loads the print, cut and copy
 * resource properties and clears CheckLicenseOnStart when the license is already valid.
 * processStart requires a running unitMDC process, runs the license-check program only while that
 * flag is still set, then checks for program updates. When updates are pending it applies them and
 * starts nothing else. Otherwise it installs queued profiles, starts the notify application,
 * launches the RL7 start program with a time argument, and restarts the log server.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using AppLaunchers;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using TelriVikCom.License.Confirm;
using TelriVikCom.MiwsExcept;
using TelriVikCom.RegFile;
using TelriVikCom.Properties.Resource;
using TelriVikCom.Archive;
using TelriVikCom.Code;
using TelriVikCom.Localize;

namespace TelriVik.Launcher
{
    /// <summary>
    /// RL7起動classクラス
    /// </summary>
    public class AppRL7Exe : AppRIPExe
    {
        #region constructorMethods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppRL7Exe() { this.m_strClsName = "AppRL7Exe"; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppRL7Exe(bool licenseCheck) { this.m_strClsName = "AppRL7Exe"; this.CheckLicenseOnStart = licenseCheck; }
        #endregion

        #region wellknownMethods

         /// <summary>
        /// processStart()前処理
        /// </summary>
        public override bool initializeApp()
        {
            bool blResult = false;
            //プロセス名
            string processModeName = "processStart";
          
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(" + processModeName + ")");
            PropResourceIO oPropResource = null;
            string ErrMsg = null;
            ConfirmLicense oConfLicense = null;

            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                // CheckLicenseOnStart is inherited and set by the bool constructor; when it is
                // false, nothing is checked here.
                if (this.CheckLicenseOnStart)
                {
                    //プロパティクラスインスタンス化
                    oPropResource = new PropResourceIO();
                    oConfLicense = new ConfirmLicense();

                    // ライセンス処理に使用する情報の読み込み
                    if (!(oPropResource.SetupPropRipPrn(InitData.Instance.RegRLP) && oPropResource.SetupPropRipCut(InitData.Instance.RegRLP)))
                    {
                        // Rip資源情報設定失敗
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(1)");
                        // The localized ECOM:001 message with code 01 is what the general catch
                        // finally shows, replacing the parameter set just above.
                        ErrMsg = string.Format(PropLocalize.propMessage.getString("ECOM:001"), "01");
                        throw new Exception(ErrMsg); //例外起こす
                    }


                    // ライセンスが有効か確認
                    if (oPropResource.SetupPropCopyCat() && oConfLicense.IsLicense())
                    {
                        // Clearing the flag makes processStart skip the license program and the
                        // resource reload.
                        this.CheckLicenseOnStart = false;
                    }
                }

                // True whenever no exception occurred, even when the license was not confirmed.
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
        /// プロセス起動（WEBCからの起動）
        /// </summary>
        public override bool processStart()
        {
            RegFileAccess oRegFileAccess = null;
            AbAppExecute oApplication = null;
            PropResourceIO oPropResourceIO = null;

            int retVal = 0;

            MiwsException oMiwsException = new MiwsException(m_strClsName + "(processStart)");
            try
            {


                //---------------
                //MDCチェック
                //---------------
                //プロセス名称の取得
                Process[] ps = Process.GetProcessesByName("unitMDC");

                //取得件数が0件の場合
                if (ps.Length == 0)
                {
                    // RL7プロセス起動エラー
                    oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error : MDC.");
                    // The user sees the localized WCOM:010 warning before the exception is logged,
                    // and processStart then returns false.
                    MessageBox.Show(string.Format(PropLocalize.propMessage.getString("WCOM:010")));
                    throw oMiwsException;
                }

                //ライセンスチェック有り
                if (CheckLicenseOnStart)
                {
                    // ライセンスチェック
                    oPropResourceIO = new PropResourceIO();
                    // Resources are reloaded in the order copy, print, cut, and the numbered
                    // messages (1) to (3) identify the failing step.
                    oApplication = new LicenseCheckExe();
                    if (!oApplication.processStart())
                    {
                        // LicenseCheckExe起動エラー
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error : License.");
                        throw oMiwsException;
                    }

                    // ライセンスが有効か確認
                    if (!oPropResourceIO.SetupPropCopyCat())
                    {
                        // Rip資源情報設定失敗
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(1)");
                        throw oMiwsException;
                    }
                    if (!oPropResourceIO.SetupPropRipPrn(InitData.Instance.RegRLP))
                    {
                        // Rip資源情報設定失敗
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(2)");
                        throw oMiwsException;
                    }
                    if (!oPropResourceIO.SetupPropRipCut(InitData.Instance.RegRLP))
                    {
                        // Rip資源情報設定失敗
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(3)");
                        throw oMiwsException;
                    }

                }

                //===========================================================
                // LauncherSetting.XML取得
                //===========================================================
                //-------------
                //更新チェック
                //-------------

                AppProgramUpMulti appLaunch = new AppProgramUpMulti();
                List<UpdateLaunchCtrl> listUc = appLaunch.LoadSettingXml();
                // When updates are pending, only the update runs in this call; RL7, the notify
                // application and the log server are not started.
                if (appLaunch.IsUpdate(listUc))
                {
                    appLaunch.AppUpdate(listUc);

                }
                else
                {
                    //プロジェクトインストール
                    this.InstallProfile();

                    //--------------------
                    //起動融合用通知を起動
                    //-------------------
                    AppNotifyExe oApp = new AppNotifyExe(false);
                    // A failure of the notify application is logged but does not stop the RL7
                    // launch.
                    if (!oApp.processStart())
                    {
                        // 起動融合用通知アプリケーション起動エラー
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Error : Notify.");
                        oMiwsException.NtOutwithMode();
                    }

                    //--------------------
                    //１）RL7起動を行う“SetupRL7Window.exe”起動の為のパス、IMファイル名を取得
                    //--------------------
                    string sRl7LauncherFile = null;//RL7起動ファイル名
                    string sRl7LauncherArg = null;//RL7起動ファイル最終引数
                    string sStartupPath = null;//RL7StartUp ディレクトリ

                    // ParseArgBat splits the batch argument into the start program file name and
                    // the arguments that follow it.
                    this.ParseArgBat(InitData.Instance.ArgBat, out sRl7LauncherFile, out sRl7LauncherArg);

                    //--------------------
                    //２）RL7起動を行う“SetupRL7Window.exe”起動ファイル名を探す為に製品情報フォルダ情報ファイルより
                    // RL7インストール先パスを探す
                    //--------------------
                    Encoding enc = new System.Text.UTF8Encoding(false);
                    string value = null;

                    oRegFileAccess = new RegFileAccess();
                    // Read1Line reads the REG_KEY_BINDIR file under the product information folder
                    // into value, which becomes the RL7 startup folder and working directory.
                    oRegFileAccess.Read1Line(InitData.Instance.ProductsInfoDirPath + @"\" + AbComConst.REG_KEY_BINDIR, enc, out value);
                    //startup pathを探す
                    sStartupPath = value;
                    //---------------------------
                    //２）RL7起動を行う“SetupRL7Window.exe”起動ファイル名をフルパス時付けて対象ファイル名を作成
                    //---------------------------
                    string startcmd = sStartupPath + "\\" + sRl7LauncherFile;//全体パス

                    //時刻（UNIX時間）取得
                    DateTime dt2 = DateTime.UtcNow;
                    // Packs the UTC time into one number. The year starts at bit 40, and month,
                    // day, hour, minute and second each take an 8-bit field below it, so minute 5
                    // and second 7 make the low 16 bits 0x0507.
                    ulong unixtime = (((ulong)dt2.Year) << 40)
                                + (((ulong)dt2.Month) << 32)
                                + (((ulong)dt2.Day) << 24)
                                + (((ulong)dt2.Hour) << 16)
                                + (((ulong)dt2.Minute) << 8)
                                + ((uint)dt2.Second);
                    // Appended as " -t:" plus the decimal value after the arguments parsed from
                    // the batch argument.
                    sRl7LauncherArg = sRl7LauncherArg + " -t:" + unixtime.ToString();

                    //RL7起動
                    retVal = AppExecute(startcmd, sRl7LauncherArg, sStartupPath, false, true);

                    //-------------
                    //ログサーバー起動
                    //-------------
                    string value1 = "";
                    string value2 = "";

                    // The BINDIR value is read again here and gives both the log server path and
                    // its working directory.
                    oRegFileAccess = new RegFileAccess();
                    oRegFileAccess.Read1Line(InitData.Instance.ProductsInfoDirPath + @"\" + AbComConst.REG_KEY_BINDIR, enc, out value1);
                    oRegFileAccess.Read1Line(InitData.Instance.ProductsInfoDirPath + @"\" + AbComConst.REG_KEY_INSTALLDIR, enc, out value2);

                    //起動済みを終了させる
                    Process[] pslogsrv = Process.GetProcessesByName("unitLogServer");

                    //取得件数が0件でない場合
                    if (pslogsrv.Length > 0)
                    {
                        foreach (Process p in pslogsrv)
                        {
                            // Every running log server is killed, and the method then waits 5
                            // seconds before starting a new one.
                            p.Kill();
                        }
                        Thread.Sleep(5000);
                    }
                    retVal = AppExecute(value1 + @"\AppLogServer\unitLogServer.exe", "", value1, false, true);
                }

                // Forced to 1 whenever the try block completes, so the AppExecute results above do
                // not affect the return value.
                retVal = 1;

            }
            catch (MiwsException exerble)
            {
                exerble.NtOutwithMode();
            }
            catch (Exception exerble)
            {
                oMiwsException.SetParameter(exerble.Message);
                oMiwsException.NtErrOutWithDialog();
            }

            if (retVal != 1)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region ProtectedMethods
        /// <summary>
        /// Checks for the profile install list in the profile download folder; if it is present,
        /// runs the profile manager on it with the hide argument, then calls MoveProAfter. Errors
        /// are rethrown as MiwsException, which processStart reports.
        /// </summary>
        protected override void InstallProfile()
        {
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(InstallProfile)");
            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                //---------------
                //プロジェクトインストーラが存在する場合
                //---------------
                string projfile = AppSettings.Instance.ZenravikClientPath + AbComConst.DOWNLOAD_FOLDER_PROFILE + @"\" + AbComConst.PROFILE_INSTALL_LIST;

                //ファイルが存在するか調べる
                if (System.IO.File.Exists(projfile))
                {
                    //プロジェクトインストール実行
                    new AppProfileManagerExe();
                    // The profile manager and its working folder sit under RipPath in
                    // Bin\AppProfileManager.
                    string projapp = AppSettings.Instance.RipPath + "\\Bin\\AppProfileManager\\" + AbAppExecute.PROJECTCREATOR_NAME;
                    string projpath = AppSettings.Instance.RipPath + "\\Bin\\AppProfileManager\\";
                    string projargs = AppSettings.ARG_HIDE + string.Format(AppSettings.ARG_PF_INST_LIST, projfile);

                    //アプリケーションを起動する
                    AppExecute(projapp, projargs, projpath, true, true);
                    // MoveProAfter runs only after the AppExecute call above has returned.
                    this.MoveProAfter();
                }


            }
            catch (MiwsException exerble)
            {
                throw exerble;
            }
            catch (Exception ex)
            {
                oMiwsException.SetParameter(ex.Message);
                throw oMiwsException;
            }
            finally
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "End <---");
            }
        }

        #endregion

    }
}
