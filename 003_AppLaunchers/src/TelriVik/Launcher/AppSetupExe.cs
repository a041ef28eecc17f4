/*
 * Runs setup for the client. With a network, it checks and applies program updates and runs the
 * program download tool twice: first in "latestdl" mode, then without a mode. It applies any
 * updates those runs produce and then offers to start the client application. Without a network it
 * goes straight to that offer. A pending launcher (owner) update found at either check point is
 * applied and ends the sequence without offering the client. AppProgramUpMulti supplies the
 * settings list and the update steps, and failures are reported rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using AppLaunchers;
using TelriVik.Launcher;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using TelriVikCom.License.Confirm;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Network.WinNetworkCtrl;
using TelriVikCom.RegFile;
using TelriVikCom.Properties.Resource;
using TelriVikCom.Localize;

namespace TelriVik.Launcher
{
    /// <summary>
    /// AppSetupExe
    /// セットアップ用Launcherクラス
    /// </summary>
    public class AppSetupExe : AppMcgExe
    {
        #region Instance Declaration

        /// <summary>
        /// Download tool under the client's Bin folder, used for both download runs.
        /// </summary>
        private string downloadSetting = "AppWebcProgram.exe";
        /// <summary>
        /// Settings file name handed to the download tool through ARG_APPSETTINGPATH.
        /// </summary>
        private string XmlLanucherSetting = "ProgramDownloadSetting.xml";

        #endregion

        #region constructorMethods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppSetupExe() { this.m_strClsName = "AppSetupExe"; }

        /// <summary>
        /// プロセス起動
        /// </summary>
        /// <returns>True(正常),False(異常)</returns>
        public override bool processStart()
        {
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(processStart)");
            bool blResult = false;
            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                if (WinNetworkCtrl.IsNetworkAvailable())
                {
                    //---------------
                    //オンライン接続
                    //---------------
                    this.Setup_Online();
                }
                else
                {
                    //---------------
                    //オフライン接続
                    //---------------
                    this.Launch_ClientApplication();
                }
                // True whenever the chosen path did not throw; Setup_Online and
                // Launch_ClientApplication report their own errors, so this stays true after their
                // failures.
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

        private void Setup_Online()
        {
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(Setup_Online)");
            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");


                //===========================================================
                // LauncherSetting.XML取得
                //===========================================================
                //-------------
                //更新チェック
                //-------------
                AppProgramUpMulti appLaunch = new AppProgramUpMulti();
                // Loaded once; every later check rescans the directories but reuses these entries.
                List<UpdateLaunchCtrl> list = appLaunch.LoadSettingXml();
                bool IsLauncherUpdate = appLaunch.IsLauncherUpdate(list);

                // A pending owner update is applied on its own and the rest of the setup is
                // skipped.
                if (IsLauncherUpdate)
                {
                    appLaunch.AppUpdate(list);
                }
                else
                {
                    if (appLaunch.IsUpdate(list))
                    {
                        //更新チェック
                        appLaunch.AppUpdate(list);
                    }

                    string curapp = string.Empty;
                    string curapper = string.Empty;
                    curapp = AppSettings.Instance.ZenravikClientPath + "/Bin/" + downloadSetting;

                    //最新プログラムのダウンロード
                    curapper = string.Format(AppSettings.ARG_REG_RIP, InitData.Instance.ArgRegRLP)
                                            + string.Format(AppSettings.ARG_REG_WEB, InitData.Instance.ArgRegWeb)
                                            + string.Format(AppSettings.ARG_MIWS_MODE, "latestdl");

                    if (!InitData.Instance.AcsHKLM)
                        curapper = curapper + AppSettings.ARG_NOTACSHKLM;

                    curapper = curapper + string.Format(AppSettings.ARG_APPSETTINGPATH, XmlLanucherSetting);

                    AppExecute(curapp, curapper, null, true, false);


                    //更新
                    if (appLaunch.IsUpdate(list))
                    {
                        appLaunch.AppUpdate(list);
                    }

                    // Rebuilt from scratch so the second run gets the same registration and
                    // settings arguments without a mode.
                    curapper = string.Format(AppSettings.ARG_REG_RIP, InitData.Instance.ArgRegRLP)
                                            + string.Format(AppSettings.ARG_REG_WEB, InitData.Instance.ArgRegWeb);

                    if (!InitData.Instance.AcsHKLM)
                        curapper = curapper + AppSettings.ARG_NOTACSHKLM;

                    curapper = curapper + string.Format(AppSettings.ARG_APPSETTINGPATH, XmlLanucherSetting);

                    AppExecute(curapp, curapper, null, true, false);


                    // Checked again because the downloads may have delivered a new launcher
                    // archive; if so, it is applied and the client is not offered.
                    IsLauncherUpdate = appLaunch.IsLauncherUpdate(list);

                    if (IsLauncherUpdate)
                    {
                        //更新チェック
                        appLaunch.AppUpdate(list);
                    }
                    else
                    {
                        if (appLaunch.IsUpdate(list))
                        {
                            //更新チェック
                            appLaunch.AppUpdate(list);
                        }
                        //===========================================================
                        // アプリケーション起動
                        //===========================================================
                        Launch_ClientApplication();
                    }

                    
                }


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
        }

        private void Launch_ClientApplication()
        {
            // Asks with a Yes/No dialog, built from the localized QCOM:001 text with the product
            // short name and major version, whether to start the client. A new AppMcgExe is
            // started only on Yes.
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(Launch_ClientApplication)");
            try {
                string productNameMajorVersion = PropLocalize.propLiteral.getString("RLPShortName") + PropLocalize.propLiteral.getString("RLPMajorVersion");
                string msg = string.Format(PropLocalize.propMessage.getString("QCOM:001") , productNameMajorVersion);
                string caption = PropLocalize.propLiteral.getString("CaptionQuestion");

                DialogResult result;
                result = MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

                if (result == DialogResult.Yes)
                {
                    AppMcgExe appMcg = new AppMcgExe(false);
                    // Its return value is not checked, so a failed client start still leaves this
                    // method returning normally.
                    appMcg.processStart();
                }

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
        }

        #endregion

    }
}
