/*
 * Applies pending program updates described by a launcher settings XML file. LoadSettingXml reads
 * the file, falling back to the launcher's own folder, and returns its entries sorted by
 * LaunchOrder. IsUpdate and IsLauncherUpdate scan each entry's update directory for update
 * archives. AppUpdate extracts each archive to a temporary folder for that entry, deletes the
 * archive and runs the named updater found inside. processStart chains these steps, and other
 * launchers call them directly to interleave updates with their own work. The worker methods
 * rethrow errors as MiwsException, while processStart and IsLicense report them and return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Schema;
using System.Reflection;

using AppLaunchers;
using TelriVikCom.Archive;
using TelriVikCom.Code;
using TelriVikCom.ComConst;
using TelriVikCom.Initialize;
using TelriVikCom.License.Confirm;
using TelriVikCom.Localize;
using TelriVikCom.MiwsExcept;
using TelriVikCom.Network.WinNetworkCtrl;
using TelriVikCom.Properties.Resource;
using TelriVikCom.RegFile;

namespace TelriVik.Launcher
{
    /// <summary>
    /// Proram Update起動クラス（任意個数）
    /// </summary>
    public class AppProgramUpMulti : AbAppExecute
    {
        /// <summary>
        /// Set by the constructors; the parameterless one sets it to true.
        /// </summary>
        private bool checkLicenseInProcess;

        #region constructorMethods

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppProgramUpMulti() { 
            this.m_strClsName = "AppProgramUpMulti"; 
            this.checkLicenseInProcess = true;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppProgramUpMulti(bool checklicense) { 
            this.m_strClsName = "AppProgramUpMulti"; 
            this.checkLicenseInProcess = checklicense;
        }
        #endregion


        #region wellknownMethods

        /// <summary>
        /// プロセス起動
        /// </summary>
        /// <returns>True(正常),False(異常)</returns>
        public override bool processStart()
        {
            // Only MiwsException reaches this method from the worker methods, since they wrap
            // every other exception.
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(processStart)");
            bool blResult = false;
            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                //===========================================================
                // LauncherSetting.XML取得
                //===========================================================
                List<UpdateLaunchCtrl> list = LoadSettingXml();

                //===========================================================
                // 更新ファイルの存在チェック
                //===========================================================
                if (!IsUpdate(list))
                {
                    // Having no update archive counts as success. Returning here still runs the
                    // finally block, so the end log line is written.
                    return true;
                }

                //===========================================================
                // アプリケーションの更新
                //===========================================================
                AppUpdate(list);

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

            // False only when an exception was reported above.
            return blResult;
        }

        /// <summary>
        /// ライセンスチェック
        /// コントロールパネルからの起動
        /// </summary>
        /// <returns></returns>
        private bool IsLicense()
        {
            // Loads the print and cut resource properties for the registered RLP, then requires
            // both the copy property setup and ConfirmLicense.IsLicense to succeed. Any error is
            // shown in a dialog and yields false.
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(IsLicense)");
            bool blReturn = false;
            try
            {
                PropResourceIO oPropResource = new PropResourceIO();
                ConfirmLicense oConfLicense = new ConfirmLicense();

                // ライセンス処理に使用する情報の読み込み
                if (!(oPropResource.SetupPropRipPrn(InitData.Instance.RegRLP) && oPropResource.SetupPropRipCut(InitData.Instance.RegRLP)))
                {
                    // Rip資源情報設定失敗
                    oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Initialzie Error :Cannot read the resource infomation.(1)");
                    // The general catch below replaces the parameter set above with this localized
                    // ECOM:001 message carrying code 01, then shows it.
                    throw new Exception(string.Format(PropLocalize.propMessage.getString("ECOM:001"), "01"));
                }


                // ライセンスが有効か確認
                if (oPropResource.SetupPropCopyCat() && oConfLicense.IsLicense())
                {
                    // The && short-circuits, so IsLicense is not called when the copy setup fails.
                    blReturn = true;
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

            return blReturn;
        }

        /// <summary>
        /// LauncherSetting.XMLを全行取得
        /// </summary>
        /// <returns>List<UpdateLaunchCtrl></returns>
        public List<UpdateLaunchCtrl> LoadSettingXml()
        {
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(LoadSettingXml)");

            List<UpdateLaunchCtrl> listReturn = null;
            try 
            { 
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                // The configured path is tried as given first; if no file is there, it is treated
                // as relative to the folder of the executing assembly.
                string installConfigPath = InitData.Instance.AppSettingPath;
                if (!File.Exists(installConfigPath))
                {
                    //既定はlauncherと同一フォルダ
                    string lcoation = Assembly.GetExecutingAssembly().Location;
                    // Joined with "/"; Windows file APIs accept mixed separators.
                    installConfigPath = Path.GetDirectoryName(lcoation) + "/" + installConfigPath;
                    if (!File.Exists(installConfigPath))
                    {
                        // 設定ファイルなし
                        oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, "Setting File is not exist.");
                        throw oMiwsException;
                    }
                }

                //===========================================================
                // XMLデータロード
                //===========================================================
                LauncherSettingXml _curObject = new LauncherSettingXml();
                XmlIO_UpdateLaunchCtrl _xmlIo = new XmlIO_UpdateLaunchCtrl();
                _xmlIo.LoadXml(installConfigPath, _curObject);
                // Sorts ascending by LaunchOrder, so lower orders are checked and updated first.
                // List.Sort is not stable, so entries with equal orders may come out in any order.
                _curObject.UpdateLaunchCtrls.Sort(delegate(UpdateLaunchCtrl x, UpdateLaunchCtrl y)
                {
                    return x.LaunchOrder - y.LaunchOrder;
                });

                // A new list is returned rather than the settings object's own list.
                listReturn = new List<UpdateLaunchCtrl>(_curObject.UpdateLaunchCtrls);

            }
            catch (MiwsException exerble)
            {
                // MiwsException passes through unchanged and any other exception is wrapped, so
                // callers only ever see MiwsException.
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

            return listReturn;
        }

        /// <summary>
        /// 更新ファイルの存在チェック
        /// </summary>
        /// <returns>True(あり),False(なし)</returns>
        public bool IsUpdate(List<UpdateLaunchCtrl> list)
        {

            // A null list means there is nothing to update.
            if (list == null) { return false; }

            string UpDir;
            foreach (UpdateLaunchCtrl updateLaunchCtrl in list)
            {
                UpDir = updateLaunchCtrl.UpdateDir;

                // UpdateDir is first tried as a path on its own; if that directory is absent, it
                // is resolved under the client's program download folder.
                if (!Directory.Exists(UpDir))
                {
                    UpDir = AppSettings.Instance.ZenravikClientPath + AbComConst.DOWNLOAD_FOLDER_PROGRAM + "/" + UpDir;
                }

                if (Directory.Exists(UpDir))
                {
                    // Searches all subdirectories regardless of IsSearchDir. The first entry with
                    // any matching file ends the scan with true.
                    string[] searchFiles = Directory.GetFiles(UpDir, "*" + AbComConst.UPDATE_FILE_NAME_EXTENSION, SearchOption.AllDirectories);
                    if (searchFiles.Length > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 更新ファイルの存在チェック
        /// Launcher更新のみ
        /// </summary>
        /// <returns>True(あり),False(なし)</returns>
        public bool IsLauncherUpdate(List<UpdateLaunchCtrl> list)
        {
            if (list == null)
            {
                return false;
            }

            // Only entries flagged IsOwner are considered. If there are none, the answer is false
            // without touching the disk.
            var OwnerQuery =
                    from UpdateLaunchCtrl x in list where x.IsOwner == true select x;

            if (OwnerQuery.Count() == 0)
            {
                return false;
            }

            string UpDir;
            foreach (UpdateLaunchCtrl updateLaunchCtrl in OwnerQuery)
            {
                UpDir = updateLaunchCtrl.UpdateDir;

                // Resolved the same way as in IsUpdate: first as given, then under the program
                // download folder.
                if (!Directory.Exists(UpDir))
                {
                    UpDir = AppSettings.Instance.ZenravikClientPath + AbComConst.DOWNLOAD_FOLDER_PROGRAM + "/" + UpDir;
                }

                if (Directory.Exists(UpDir))
                {
                    string[] searchFiles = Directory.GetFiles(UpDir, "*" + AbComConst.UPDATE_FILE_NAME_EXTENSION, SearchOption.AllDirectories);
                    if (searchFiles.Length > 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// アプリケーションの更新処理
        /// </summary>
        /// <param name="list">UpdateLaunchCtrl List</param>
        public void AppUpdate(List<UpdateLaunchCtrl> list )
        {
            MiwsException oMiwsException = new MiwsException(m_strClsName + "(AppUpdate)");

            try
            {
                oMiwsException.NtLogOut((int)MiwsException.LOGLV.LOG_DBG, "Start--->");

                // The null check sits inside the try block so the finally block still writes the
                // end log line.
                if (list == null){ return;}

                string UpDir; 
                SearchOption SearchOpt;
                foreach (UpdateLaunchCtrl updateLaunchCtrl in list)
                {
                    UpDir = updateLaunchCtrl.UpdateDir;

                    //既定はダウンロードフォルダ配下
                    if (!Directory.Exists(UpDir))
                    {
                        UpDir = AppSettings.Instance.ZenravikClientPath + AbComConst.DOWNLOAD_FOLDER_PROGRAM + "/" + UpDir;
                    }

                    if (Directory.Exists(UpDir))
                    {
                        //サブディレクトリ検索
                        SearchOpt = updateLaunchCtrl.IsSearchDir ? SearchOption.AllDirectories: SearchOption.TopDirectoryOnly;
                        string[] searchFiles = Directory.GetFiles(UpDir, "*"+AbComConst.UPDATE_FILE_NAME_EXTENSION, SearchOpt);
                        
                        if (searchFiles.Length > 0)
                        {
                            //ファイル名順にソート
                            Array.Sort(searchFiles);

                            foreach (string temp in searchFiles)
                            {
                                // The extraction folder depends only on the entry's upper-cased
                                // UpdateDir, so each archive of the same entry reuses it and
                                // clears it first.
                                string unCompressPath = Path.GetTempPath()
                                                        + AbComConst.UNZIP_TEMP_FOLDER + "/"
                                                        + updateLaunchCtrl.UpdateDir.ToUpperInvariant();
                                //展開先ディレクトリがあれば、ファイルごと削除
                                if (Directory.Exists(unCompressPath))
                                {
                                    // The recursive delete removes the previous archive's files,
                                    // so an earlier updater is not found and run again.
                                    Directory.Delete(unCompressPath, true);
                                }

                                //解凍
                                if (!RLArchive.UnCompress_rlarp(temp, unCompressPath))
                                {
                                    // UnCompress失敗
                                    oMiwsException.SetParameter(MiwsException.OUT_MODE_ERROUT, string.Format("Can not uncompress.[{0}{1}]", temp, unCompressPath));
                                    // An extraction failure stops the whole update. The archive is
                                    // not deleted, because File.Delete comes after this check.
                                    throw oMiwsException;
                                }

                                //-------------
                                //更新ファイル削除
                                //-------------
                                File.Delete(temp);
                                //-------------
                                //展開先ディレクトリからアップデーターを起動する
                                // -展開先ディレクトリから実ファイルを取得
                                //-------------
                                string[] exeFiles = Directory.GetFiles(unCompressPath, updateLaunchCtrl.UpdaterName, SearchOption.AllDirectories);

                                // Every file matching UpdaterName anywhere under the extraction
                                // folder is run with its own folder as working directory, and
                                // IsWait is passed through to AppExecute.
                                foreach (string fileName in exeFiles)
                                {
                                    //-------------
                                    //アップデーター起動
                                    //-------------
                                    string updaterPath = Path.GetDirectoryName(fileName);
                                    AppExecute(fileName, "", updaterPath, updateLaunchCtrl.IsWait, false);
                                }

                            }

                            // After an owner entry has applied its archives, the loop stops, so
                            // entries later in LaunchOrder are left for a later run.
                            if (updateLaunchCtrl.IsOwner)
                            {
                                break;
                            }
                        }
                    }
                }

            }
            catch (MiwsException exerble)
            {
                // Rethrown so that the caller decides how to report the failure.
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
