/*
 * Loads, checks and stores the program's settings objects. Each file-based class has a static
 * CreateInstance that reads its settings file through the SettingBase overload, replaces unusable
 * values, and writes the file when it is missing or was changed. Most classes keep the created
 * object in a static field exposed as Instance, which stays null until CreateInstance runs.
 * AcqDevInfoHistory instead returns a new object per printer and reads AppSetting.Instance, so
 * AppSetting must be created first. Every SaveFile and DeleteFile runs under the write side of
 * ReadWriteLock. WebAPIResponse turns numeric error codes into text in the system's language, and
 * ProcessLastRunTimes is kept in the dashboard database instead of a file.
 */
using Galtenex.Common;
using DashBoardDBCommandCreator = MainCtrl.DashBoardDBCommandCreator;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Galtenex.Data.Settings
{
    /// <summary>
    /// One error entry of the WebAPIResponse list. Its public fields are written as the lower-case
    /// elements named in the XmlElement attributes, and code holds the error code as hexadecimal
    /// text that GetErrorDefineByErrorCode parses.
    /// </summary>
    public class ErrorDefine
    {
        /// <summary>
        /// The default "0" parses as hex to 0, but GetErrorMessagebyErrorCode returns empty text
        /// for code 0 before any lookup, so such an entry is never shown through it.
        /// </summary>
        [XmlElement("code")] public string code = "0";
        [XmlElement("is_shown")] public bool is_shown;
        [XmlElement("category")] public string category = string.Empty;
        [XmlElement("message")] public Message message;
        [XmlElement("description")] public string Description = string.Empty;

        public ErrorDefine()
        {
        }

        /// <summary>
        /// Copies every field into a new entry. It builds a new Message and copies its six language
        /// strings one by one, so the copy does not share the source's Message object.
        /// response.message must not be null, or the copy throws NullReferenceException.
        /// </summary>
        public ErrorDefine(ErrorDefine response)
        {
            code = response.code;
            is_shown = response.is_shown;
            category = response.category;
            Description = response.Description;
            message = new Message();
            message.jp = response.message.jp;
            message.en = response.message.en;
            message.cn = response.message.cn;
            message.fr = response.message.fr;
            message.de = response.message.de;
            message.it = response.message.it;
        }
    }

    /// <summary>
    /// Root element WebAPIResponse. Holds the error definitions loaded from FILE_NAME in
    /// PathDefine.Configs and answers lookups from numeric code to localized text.
    /// </summary>
    [XmlRoot("WebAPIResponse")]
    public class WebAPIResponse : SettingBase
    {
        #region プロパティ

        //エラー定義情報
        public static WebAPIResponse Instance
        {
            // Null until CreateInstance has run.
            get { return _instance; }
        }

        #endregion

        #region メンバ変数

        #region Xml出力対象

        [XmlElement("ParamVersion")] public string ParamVersion = "1.0";

        /// <summary>
        /// Serialized as an ErrorDefines element with one ErrorDefine child per entry. Lookups
        /// return the first entry whose code matches, so the order of entries decides between
        /// duplicates.
        /// </summary>
        [XmlArray("ErrorDefines")]
        [XmlArrayItem("ErrorDefine")]
        public List<ErrorDefine> ErrorDefines = new List<ErrorDefine>();

        #endregion

        #endregion

        #region 公開メソッド

        /// <summary>
        /// エラー定義情報を生成する
        /// </summary>
        public static WebAPIResponse CreateInstance()
        {
            //既存のファイルからインスタンスを生成
            if (!CreateInstance(PathDefine.Configs, FILE_NAME, out _instance))
                Log.InfoLog(FILE_NAME + "set to default.");

            //読み込み後にファイル出力を行ない、新しい項目を反映させる
            if (!File.Exists(Path.Combine(PathDefine.Configs, FILE_NAME)))
            {
                // Saving happens only when no file exists at the path. An existing file is left
                // exactly as read, so fields added to the class reach it only through a later
                // SaveFile.
                _instance.SaveFile();
            }

            // The fallback entry is refilled on each CreateInstance. It is always shown and
            // carries six fixed language texts, while category and Description keep their empty
            // initial values.
            s_nonCodeError.code = "0";
            s_nonCodeError.is_shown = true;
            s_nonCodeError.message = new Message();
            s_nonCodeError.message.jp = "未定義のエラー";
            s_nonCodeError.message.en = "Undefined error";
            s_nonCodeError.message.cn = "未定义的错误";
            s_nonCodeError.message.fr = "Erreur indéfinie";
            s_nonCodeError.message.de = "Undefinierter Fehler";
            s_nonCodeError.message.it = "Errore non definito";
            return _instance;
        }

        /// <summary>
        /// エラー定義情報をファイルとして保存する
        /// </summary>
        public void SaveFile()
        {
            // Holds the write lock for the whole save, so other users of ReadWriteLock cannot run
            // alongside it. The finally block releases the lock even when SaveSettingBase throws.
            ReadWriteLock.EnterWriteLock();
            try
            {
                base.SaveSettingBase<WebAPIResponse>();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// エラー定義情報を削除する
        /// </summary>
        public void DeleteFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                // DeleteSettingBase does the removal, under the same write lock that SaveFile
                // takes.
                DeleteSettingBase();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// エラーコードに対応するエラー定義を取得します
        /// 未定義だった場合、code=エラーコード, is_shown=true, messageは未定義のエラーとなる
        /// </summary>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public ErrorDefine GetErrorDefineByErrorCode(int errorCode)
        {
            // Searches the list in order and returns the first entry whose code matches, so later
            // entries with the same code are never reached.
            foreach (ErrorDefine errorDefine in ErrorDefines)
            {
                try
                {
                    // Codes are read as hexadecimal: "1A" gives 26 and "10" gives 16, so errorCode
                    // 16 matches an entry coded "10". An entry whose code is empty, is not hex or
                    // is too large for int throws inside the try and is skipped silently.
                    if (int.Parse(errorDefine.code, NumberStyles.HexNumber) == errorCode)
                        return errorDefine;
                }
                catch (Exception)
                {
                }
            }

            //見つからなかったので、未定義のエラーとして返す
            s_nonCodeError.code = errorCode.ToString();
            // Every unmatched lookup returns the same shared s_nonCodeError object, with its code
            // overwritten in decimal, unlike the hex text of defined entries; for example 26 gives
            // "26". A caller that keeps the reference sees the code of the latest unmatched
            // lookup.
            return s_nonCodeError;
        }

        /// <summary>
        /// エラーコードに対応するエラー表示文字列を取得します
        /// </summary>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public string GetErrorMessageByErrorCode(int errorCode)
        {
            // InstalledUICulture is the UI language the operating system was installed with, not
            // the current thread's culture. "ja-JP" yields "ja".
            var langID = System.Globalization.CultureInfo.InstalledUICulture.TwoLetterISOLanguageName;
            return GetErrorMessagebyErrorCode(errorCode, langID);
        }

        /// <summary>
        /// Chooses the message text for a two-letter language code. Code 0 gives an empty string
        /// before any lookup, so 0 always means no message rather than a possible defined entry.
        /// </summary>
        public string GetErrorMessagebyErrorCode(int errorCode, string langID)
        {
            if (errorCode == 0)
                return string.Empty;

            var errorItem = GetErrorDefineByErrorCode(errorCode);
            if (errorItem == null)
                return string.Empty;

            // is_shownがfalseならメッセージを表示しない
            if (!errorItem.is_shown)
            {
                // A hidden error returns empty text but still logs its English message, so such an
                // entry needs a non-null message.
                Log.InfoLog(string.Format("Error code {0} is not show. Message:{1}",
                    errorCode, errorItem.message.en));
                return string.Empty;
            }

            string displayErrorText = string.Empty;
            // Both "cn" and "zh" select the Chinese text. Any other code, for example "es", falls
            // back to English and logs the unknown code; a null langID also reaches the default
            // branch.
            switch (langID)
            {
                case "ja":
                    displayErrorText = errorItem.message.jp;
                    break;
                case "en":
                    displayErrorText = errorItem.message.en;
                    break;
                case "cn":
                case "zh":
                    displayErrorText = errorItem.message.cn;
                    break;
                case "it":
                    displayErrorText = errorItem.message.it;
                    break;
                case "fr":
                    displayErrorText = errorItem.message.fr;
                    break;
                case "de":
                    displayErrorText = errorItem.message.de;
                    break;
                default:
                    displayErrorText = errorItem.message.en;
                    Log.InfoLog("Undefined country code: " + langID);
                    break;
            }

            return displayErrorText;
        }
        #endregion

        #region 非公開メソッド

        #endregion

        #region メンバ変数

        /// <summary>
        /// File name without extension. It is passed with PathDefine.Configs to the base loader and
        /// combined with it for the existence check.
        /// </summary>
        private const string FILE_NAME = "WebAPIResponse";

        /// <summary>
        /// Shared fallback entry for codes with no definition, kept static so it outlives any one
        /// lookup. CreateInstance fills its fixed fields, and each unmatched lookup sets only its
        /// code.
        /// </summary>
        private static ErrorDefine s_nonCodeError = new ErrorDefine();
        static WebAPIResponse _instance = null;

        #endregion
    }

    /// <summary>
    /// Settings for local data output: the two on/off flags, the save folder and the job folder.
    /// CreateInstance makes sure JobDirectory is a usable path that exists on disk.
    /// </summary>
    public class OutputLocalDataSettings : SettingBase
    {
        #region 公開メソッド

        //ローカルデータ出力機能のインスタンス
        public static OutputLocalDataSettings Instance
        {
            get { return _instance; }
        }

        public static OutputLocalDataSettings CreateInstance()
        {
            //既存のファイルからインスタンスを生成
            if (!CreateInstance(PathDefine.Configs, FILE_NAME, out _instance))
                Log.InfoLog(FILE_NAME + "set to default.");

            // An empty or unusable JobDirectory, such as one with invalid characters or a full
            // path of 260 characters or more, is replaced by PathDefine.ExtJobReceive. It is saved
            // at once so the file holds the replaced value.
            if (string.IsNullOrEmpty(_instance.JobDirectory) ||
                !IsValidDefaultJobInputFolder(_instance.JobDirectory))
            {
                Log.InfoLog("JobDirectory is invalid. Set to default.");
                _instance.SetJobDirectory(PathDefine.ExtJobReceive);
                _instance.SaveFile();
            }

            //パスチェック
            if (!Directory.Exists(_instance.JobDirectory))
                Directory.CreateDirectory(_instance.JobDirectory);

            //読み込み後にファイル出力を行ない、新しい項目を反映させる
            if (!File.Exists(Path.Combine(PathDefine.Configs, FILE_NAME)))
            {
                _instance.SaveFile();
            }

            // By this point JobDirectory names an existing folder; CreateDirectory would have
            // thrown if the folder could not be made.
            return _instance;
        }

        /// <summary>
        /// ローカルデータ出力機能の設定を保存する
        /// </summary>
        public void SaveFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                base.SaveSettingBase<OutputLocalDataSettings>();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// ローカルデータ出力機能の設定を削除する
        /// </summary>
        public void DeleteFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                DeleteSettingBase();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        #endregion

        #region 非公開メソッド

        /// <summary>
        /// Checks only the form of the path, not whether it exists. Null, empty or whitespace text,
        /// characters from Path.GetInvalidPathChars, a path GetFullPath rejects by throwing, or a
        /// full path of 260 characters or more all give false. A relative path passes after being
        /// resolved against the current directory.
        /// </summary>
        private static bool IsValidDefaultJobInputFolder(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            try
            {
                string fullPath = Path.GetFullPath(path);
                // Windows path length limit
                if (fullPath.Length >= 260)
                    return false;
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// ローカルデータ出力先保存領域変更を行う
        /// </summary>
        /// <param name="value">ローカルデータ出力先保存領域</param>
        public void SetSaveDirectory(string value)
        {
            // Logs the old and new value and assigns only when they differ. Nothing is saved here,
            // so callers must call SaveFile to persist the change.
            if (this.SaveDirectory != value)
            {
                Log.InfoLog("SaveDirectory changed from " + this.SaveDirectory + " to " + value);
                this.SaveDirectory = value;
            }
        }
        /// <summary>
        /// ジョブフォルダ保存領域変更を行う
        /// </summary>
        /// <param name="value">ジョブフォルダ保存領域</param>
        public void SetJobDirectory(string value)
        {
            // Same pattern as SetSaveDirectory. CreateInstance uses it to install the default job
            // folder before its own SaveFile.
            if (this.JobDirectory != value)
            {
                Log.InfoLog("JobDirectory changed from " + this.JobDirectory + " to " + value);
                this.JobDirectory = value;
            }
        }
        /// <summary>
        /// ローカルデータ出力設定変更を行う
        /// </summary>
        /// <param name="value">ローカルデータ出力設定</param>
        public void SetLocalDataOutputEnable(bool value)
        {
            // Logs and assigns only on a real change, without saving.
            if (this.LocalDataOutputEnable != value)
            {
                Log.InfoLog(string.Format("LocalDataOutputEnable changed from {0} to {1}",
                    this.LocalDataOutputEnable,
                    value));
                this.LocalDataOutputEnable = value;
            }
        }
        /// <summary>
        /// 受信後に保存する取込み元ファイルを削除設定変更を行う
        /// </summary>
        /// <param name="value">受信後に保存する取込み元ファイルを削除設定</param>
        public void SetLocalDataOutputEraseEnable(bool value)
        {
            // Logs and assigns only on a real change. Persisting needs a later SaveFile.
            if (this.LocalDataOutputEraseEnable != value)
            {
                Log.InfoLog(string.Format("LocalDataOutputEraseEnable changed from {0} to {1}",
                    this.LocalDataOutputEraseEnable,
                    value));
                this.LocalDataOutputEraseEnable = value;
            }
        }

        #endregion

        #region メンバ変数

        #region Xml出力対象

        /// <summary>
        /// Public fields are the stored settings: both flags start false and both paths start
        /// empty. CreateInstance then replaces an empty JobDirectory, while SaveDirectory stays
        /// empty until SetSaveDirectory is called.
        /// </summary>
        public string ParamVersion = "1.00";
        public bool LocalDataOutputEnable = false;
        public bool LocalDataOutputEraseEnable = false;
        public string SaveDirectory = string.Empty;
        public string JobDirectory = string.Empty;
        #endregion

        private const string FILE_NAME = "OutputLocalDataSettings";

        private static OutputLocalDataSettings _instance;

        #endregion
    }

    /// <summary>
    /// Settings for a watched folder of application data: the enabled application codes, the
    /// folder, the upload interval and the file access retry limits. CreateInstance resets
    /// non-positive numbers and an unusable folder before returning.
    /// </summary>
    public class AppDataReceiveSettings : SettingBase
    {
        #region Serialized fields

        public string ParamVersion = "1.00";
        /// <summary>
        /// Comma-separated application codes. Spaces around codes and empty items are ignored when
        /// the list is built, so " 3101, ,3202" gives 3101 and 3202.
        /// </summary>
        public string EnabledApplicationCodes = "3101";
        public string WatchDirectory = string.Empty;
        /// <summary>
        /// CreateInstance resets a non-positive value in this field or in either retry field to the
        /// default written here.
        /// </summary>
        public int UploadIntervalSeconds = 60;
        public int FileAccessMaxRetries = 5;
        public int FileAccessRetryDelayMs = 1000;

        #endregion

        #region Properties

        public static AppDataReceiveSettings Instance
        {
            get { return _instance; }
        }

        #endregion

        #region Public methods

        public static AppDataReceiveSettings CreateInstance()
        {
            if (!CreateInstance(PathDefine.Configs, FILE_NAME, out _instance))
                Log.InfoLog("AppDataReceiveSettings set to default.");

            bool needsSave = false;
            // Each non-positive number, for example an UploadIntervalSeconds of 0 or -5, is put
            // back to its default. needsSave gathers the three checks so the file is written once
            // for all of them.
            if (_instance.UploadIntervalSeconds <= 0)
            {
                _instance.UploadIntervalSeconds = 60;
                needsSave = true;
            }
            if (_instance.FileAccessMaxRetries <= 0)
            {
                _instance.FileAccessMaxRetries = 5;
                needsSave = true;
            }
            if (_instance.FileAccessRetryDelayMs <= 0)
            {
                _instance.FileAccessRetryDelayMs = 1000;
                needsSave = true;
            }
            if (needsSave)
                _instance.SaveFile();

            // Same folder rule as OutputLocalDataSettings, here falling back to
            // PathDefine.AppDataReceive. This save can follow the one above, so the file may be
            // written twice in one call.
            if (string.IsNullOrEmpty(_instance.WatchDirectory) ||
                !IsValidDefaultJobInputFolder(_instance.WatchDirectory))
            {
                Log.InfoLog("AppData WatchDirectory is invalid. Set to default.");
                _instance.SetWatchDirectory(PathDefine.AppDataReceive);
                _instance.SaveFile();
            }

            if (!Directory.Exists(_instance.WatchDirectory))
                Directory.CreateDirectory(_instance.WatchDirectory);

            // Writes a file when none exists at the path yet, as the other settings classes do.
            if (!File.Exists(Path.Combine(PathDefine.Configs, FILE_NAME)))
            {
                _instance.SaveFile();
            }

            return _instance;
        }

        public void SaveFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                base.SaveSettingBase<AppDataReceiveSettings>();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        public void DeleteFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                DeleteSettingBase();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Makes the same checks as OutputLocalDataSettings.IsValidDefaultJobInputFolder, but it is
        /// a separate copy, so a change to one does not reach the other.
        /// </summary>
        private static bool IsValidDefaultJobInputFolder(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            try
            {
                string fullPath = Path.GetFullPath(path);
                if (fullPath.Length >= 260)
                    return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Logs and assigns only on change and does not save; CreateInstance saves right after
        /// calling it.
        /// </summary>
        public void SetWatchDirectory(string value)
        {
            if (WatchDirectory != value)
            {
                Log.InfoLog("AppData WatchDirectory changed from " + WatchDirectory + " to " + value);
                WatchDirectory = value;
            }
        }

        /// <summary>
        /// Parsed list of EnabledApplicationCodes, built on first access and cached afterwards. A
        /// later direct assignment to EnabledApplicationCodes is not read again, so changes must go
        /// through SetApplicationEnabled, which keeps the string and the list in step.
        /// </summary>
        private List<string> EnabledCodesList
        {
            get
            {
                if (_enabledCodesList == null)
                {
                    if (string.IsNullOrEmpty(EnabledApplicationCodes))
                        _enabledCodesList = new List<string>();
                    else
                        _enabledCodesList = EnabledApplicationCodes.Split(',').Select(c => c.Trim()).Where(c => !string.IsNullOrEmpty(c)).ToList();
                }
                return _enabledCodesList;
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive match against the trimmed entries. The argument itself is not
        /// trimmed, so " 3101" does not match 3101.
        /// </summary>
        public bool IsApplicationEnabled(string applicationCode)
        {
            return EnabledCodesList.Contains(applicationCode);
        }

        /// <summary>
        /// Edits the cached list and rewrites EnabledApplicationCodes from it: enabling 3202 on
        /// "3101" gives "3101,3202", and disabling 3101 afterwards gives "3202". Adding skips a
        /// code already present, but Remove drops only the first occurrence, so a code listed twice
        /// in the file stays enabled after one disable. Nothing is saved.
        /// </summary>
        public void SetApplicationEnabled(string applicationCode, bool enabled)
        {
            if (enabled)
            {
                if (!EnabledCodesList.Contains(applicationCode))
                    EnabledCodesList.Add(applicationCode);
            }
            else
            {
                EnabledCodesList.Remove(applicationCode);
            }
            // Joining the list back also removes the spaces and empty items of the original text.
            EnabledApplicationCodes = string.Join(",", EnabledCodesList);
            Log.InfoLog("AppData EnabledApplicationCodes updated: " + EnabledApplicationCodes);
        }

        /// <summary>
        /// True when the parsed list holds at least one code. An empty or comma-only
        /// EnabledApplicationCodes gives false.
        /// </summary>
        public bool HasAnyEnabledApplication()
        {
            return EnabledCodesList.Count > 0;
        }

        #endregion

        private List<string> _enabledCodesList;
        private const string FILE_NAME = "AppDataReceiveSettings";
        private static AppDataReceiveSettings _instance;
    }

    /// <summary>
    /// Last run times of two periodic jobs. They are kept in the dashboard database through
    /// DashboardDB rather than in a settings file, and the class does not derive from SettingBase.
    /// </summary>
    public class ProcessLastRunTimes
    {
        private static ProcessLastRunTimes _instance;

        public ProcessLastRunTimes() { }
        /// <summary>
        /// Used where both times are already known. The parameterless constructor instead starts
        /// each property at the moment of construction.
        /// </summary>
        public ProcessLastRunTimes(DateTime dailyAggregateDate, DateTime currentErrorExportDate)
        {
            this.DailyAggregateDate = dailyAggregateDate;
            this.CurrentErrorExportDate = currentErrorExportDate;
        }
        public static ProcessLastRunTimes Instance => _instance;

        /// <summary>
        /// 最終 日次集計処理 実行日時。
        /// </summary>
        public DateTime DailyAggregateDate { get; set; } = DateTime.Now;

        /// <summary>
        /// 最終 現時点エラー情報取得 実行日時。
        /// </summary>
        public DateTime CurrentErrorExportDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Queries the database only while no instance exists; once set, later calls return the
        /// cached object. When retrieval fails, a new object stamped with the current time for both
        /// jobs is written to the database at once.
        /// </summary>
        public static ProcessLastRunTimes CreateInstance()
        {
            if (_instance == null && !DashboardDB.RetrieveProcessLastRunTimes(out _instance))
            {
                // 「process_last_run_times」テーブルが取得できない場合、
                // 日次集計日時、現時点エラー情報取得日時を現在日時で初期化して保存する
                _instance = new ProcessLastRunTimes();
                _instance.SaveDataToDB();
            }
            return _instance;
        }
        /// <summary>
        /// Deletes the stored times through DashboardDB first and then writes this object's values,
        /// in that order.
        /// </summary>
        public void SaveDataToDB()
        {
            DashBoardDBCommandCreator command = new DashBoardDBCommandCreator();
            DashboardDB.DeleteProcessLastRunTimesToDB();
            DashboardDB.WriteProcessLastRunTimesToDB(this);
        }
    }

    /// <summary>
    /// Single setting for whether to search for printers at startup, loaded and saved like the
    /// other file-based settings. Its file name is public as FileName.
    /// </summary>
    public class StartupPrinterSettings : SettingBase
    {
        public static readonly string FileName = "StartupPrinterSettings";

        private static StartupPrinterSettings _startupPrinterSettings = null;

        public static StartupPrinterSettings Instance
        {
            get { return _startupPrinterSettings; }
        }

        public static StartupPrinterSettings CreateInstance()
        {
            if (!CreateInstance(PathDefine.Configs, FileName, out _startupPrinterSettings))
                Log.InfoLog(FileName + "set to default.");

            // version upで設定項目が増えた時などに、ファイルが存在しなければ保存する
            if (!File.Exists(Path.Combine(PathDefine.Configs, FileName)))
            {
                _startupPrinterSettings.SaveFile();
            }

            return _startupPrinterSettings;
        }

        //XMLに出力するメンバ変数
        public string ParamVersion = "1.00";
        public bool StartupPrinterSearch = true;

        public void SaveFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                base.SaveSettingBase<StartupPrinterSettings>();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        public void DeleteFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                DeleteSettingBase();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }
    }

    /// <summary>
    /// Port numbers for receiving and for two MG2 connections, stored as text and parsed on demand.
    /// The receivable ports form a comma-separated list whose parsed form is cached.
    /// </summary>
    public class PortSettings : SettingBase
    {
        #region メンバ

        private const string FILE_NAME = "PortSettings";

        /// <summary>
        /// Default used when the file cannot be loaded. It is text so it can go into
        /// ReceivablePortNo directly.
        /// </summary>
        public const string DefaultReceivePortNo = "11112";

        #endregion

        #region プロパティ

        /// <summary>
        /// 一時的にバリューを保存しておく領域
        /// </summary>
        private List<int> _tempValues;

        /// <summary>
        /// ポート番号設定情報
        /// </summary>
        public static PortSettings Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// ポート番号設定インスタンス
        /// </summary>
        private static PortSettings _instance;

        #endregion


        #region 公開メソッド

        /// <summary>
        /// ポート番号情報設定を生成する
        /// </summary>
        public static PortSettings CreateInstance()
        {
            // A failed load sets the receivable list to 11112. A successful load keeps the file's
            // ReceivablePortNo, even when it is empty.
            if (!CreateInstance(PathDefine.Configs, FILE_NAME, out _instance))
            {
                _instance.SetDefaultReceivablePortNo();
                Log.InfoLog("PortSettingsset to default.");
            }

            //読み込み後にファイル出力を行ない、新しい項目を反映させる
            if (!File.Exists(Path.Combine(PathDefine.Configs, FILE_NAME)))
            {
                _instance.SaveFile();
            }

            return _instance;
        }

        /// <summary>
        /// ポート番号情報をファイルとして保存する
        /// </summary>
        public void SaveFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                base.SaveSettingBase<PortSettings>();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// 受信可能とするポート番号群を取得する
        /// </summary>
        /// <returns>ポート番号群</returns>
        public List<int> GetReceivablePortNo()
        {
            // The cached list is returned as is, so a caller that changes it changes what every
            // later call sees. Only SetReceivablePortNo and SetDefaultReceivablePortNo clear the
            // cache, so once it is built, direct writes to ReceivablePortNo are not picked up.
            if (_tempValues != null)
                return _tempValues;

            string[] pnos = ReceivablePortNo.Split(',');
            _tempValues = new List<int>();
            foreach (string s in pnos)
            {
                int pno;
                // int.TryParse accepts surrounding spaces and a sign, and entries that fail are
                // dropped silently: "11112, 11113,abc" gives 11112 and 11113. No range check is
                // made, so "-1" or "70000" is kept as parsed.
                if (int.TryParse(s, out pno))
                {
                    _tempValues.Add(pno);
                }
            }

            return _tempValues;
        }

        /// <summary>
        /// Returns the first parsed port, so with "11113,11112" portNo is 11113. An empty or wholly
        /// unparsable list gives false with portNo left at 0.
        /// </summary>
        public bool GetReceivablePortNo(out int portNo)
        {
            portNo = 0;
            var receivablePortNos = GetReceivablePortNo();
            if (receivablePortNos.Count > 0)
            {
                portNo = receivablePortNos[0];
                return true;
            }

            return false;
        }

        /// <summary>
        /// 受信可能とするポート番号群を設定する
        /// </summary>
        /// <param name="protNo"></param>
        public void SetReceivablePortNo(string protNo)
        {
            // Clearing _tempValues makes the next GetReceivablePortNo parse the new text.
            ReceivablePortNo = protNo;
            _tempValues = null;
        }

        public void SetDefaultReceivablePortNo()
        {
            ReceivablePortNo = DefaultReceivePortNo;
            _tempValues = null;
        }

        /// <summary>
        /// MG2操作用ポート番号
        /// </summary>
        /// <returns></returns>
        public int GetMG2OperationPortNo()
        {
            // Unparsable text, including an empty string, gives 0 instead of an exception; the
            // default "1114" gives 1114.
            int value;
            if (!int.TryParse(MG2OperationPortNo, out value))
                return 0;
            return value;
        }

        /// <summary>
        /// MG2送受信ステータス用ポート番号
        /// </summary>
        /// <returns></returns>
        public int GetMG2StatusPortNo()
        {
            // Same rule as GetMG2OperationPortNo: the default "23333" gives 23333, and text that
            // does not parse gives 0.
            int value;
            if (!int.TryParse(MG2StatusPortNo, out value))
                return 0;
            return value;
        }
        #endregion

        #region XMLに出力するメンバ変数

        //XMLに出力するメンバ変数
        public string ParamVersion = "1.00";
        /// <summary>
        /// Starts empty. CreateInstance fills it with the default only when loading fails.
        /// </summary>
        public string ReceivablePortNo = "";
        //▽機能拡張▽
        public string MG2OperationPortNo = "1114";
        public string MG2StatusPortNo = "23333";
        //△機能拡張▲
        #endregion
    }

    /// <summary>
    /// Cloud upload settings: the region, whether upload is enabled and whether the consent form
    /// was agreed. They are loaded and saved like the other file-based settings.
    /// </summary>
    public class CloudSettings : SettingBase
    {
        #region メンバ変数

        //XMLに出力するメンバ変数
        public string ParamVersion = "1.00";
        /// <summary>
        /// -1 means no region is chosen; GetRegion maps it to BacketsEnum.None.
        /// </summary>
        public int Region = -1;
        public bool UploadEnable = false;
        public bool ConsentFormAgreed = false;

        //定数
        private const string FILE_NAME = "CloudSettings";

        private static CloudSettings _instance;
        #endregion

        #region プロパティ
        /// <summary>
        /// クラウドの設定
        /// </summary>
        public static CloudSettings Instance
        {
            get { return _instance; }
        }
        #endregion

        #region 公開メソッド

        /// <summary>
        /// クラウドの設定を生成する
        /// </summary>
        public static CloudSettings CreateInstance()
        {
            //既存のファイルからインスタンスを生成
            if (!CreateInstance(PathDefine.Configs, FILE_NAME, out _instance))
                Log.InfoLog(FILE_NAME + "set to default.");

            //読み込み後にファイル出力を行ない、新しい項目を反映させる
            if (!File.Exists(Path.Combine(PathDefine.Configs, FILE_NAME)))
            {
                _instance.SaveFile();
            }

            return _instance;
        }

        /// <summary>
        /// クラウドの設定をファイルとして保存する
        /// </summary>
        public void SaveFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                base.SaveSettingBase<CloudSettings>();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        public void DeleteFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                DeleteSettingBase();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Maps the stored number to the enum: 0 is Global and 1 is China. Any other value,
        /// including the default -1, is None.
        /// </summary>
        public BacketsEnum GetRegion()
        {
            switch(this.Region)
            {
                case 0:
                    return BacketsEnum.Global;
                case 1:
                    return BacketsEnum.China;
                default:
                    return BacketsEnum.None;
            }
        }

        #endregion
    }


    /// <summary>
    /// Per-printer record of the last acquisition date, stored in its own folder under
    /// PathDefine.Printers. It keeps no static instance, so each CreateInstance call returns a new
    /// object.
    /// </summary>
    public class AcqDevInfoHistory : SettingBase
    {
        #region メンバ

        private const string FILE_NAME = "AcqDevInfoHistory";

        //私用メンバとしてプリンタ固有値保持
        private int _deviceNo = -1;

        /// <summary>
        /// Write-only. CreateInstance sets it from its argument after loading.
        /// </summary>
        public int DeviceNo
        {
            set { _deviceNo = value; }
        }

        #endregion

        #region メンバ変数

        //XMLに出力するメンバ変数
        public string ParamVersion = "1.00";
        public string AcquisitionLastDate = "";

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 取得履歴情報を生成する
        /// </summary>
        public static AcqDevInfoHistory CreateInstance(int deviceNo)
        {
            //既存のファイルからインスタンスを生成
            string devNoString = String.Format("{0:0000}", deviceNo);
            // The device number is padded to four digits, so device 7 uses folder 0007 and then
            // History under PathDefine.Printers. Numbers above 9999 keep all their digits.
            string subDir = "History";
            string pathDev = System.IO.Path.Combine(PathDefine.Printers, devNoString, subDir);

            AcqDevInfoHistory history;
            if (!CreateInstance(pathDev, FILE_NAME, out history))
                Log.InfoLog(FILE_NAME + "set to default.");

            history.DeviceNo = deviceNo;

            //新規作成の場合に初回取得開始日時を設定しておく処理
            if (String.IsNullOrEmpty(history.AcquisitionLastDate))
            {
                // Only an empty date is filled: the current time moved back
                // AppSetting.Instance.DateToBackFirstAcquitision days, 14 by default, so
                // AppSetting must already be created. In this custom format "/" and ":" become the
                // current culture's date and time separators. The filled value is saved only when
                // the file is new.
                history.AcquisitionLastDate = DateTime.Now.AddDays(AppSetting.Instance.DateToBackFirstAcquitision * (-1)).ToString("yyyy/MM/dd HH:mm:ss");
            }

            //読み込み後にファイル出力を行ない、新しい項目を反映させる
            if (!File.Exists(Path.Combine(pathDev, FILE_NAME)))
            {
                history.SaveFile();
            }

            return history;
        }

        /// <summary>
        /// 取得履歴情報をファイルとして保存する
        /// </summary>
        public void SaveFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                base.SaveSettingBase<AcqDevInfoHistory>();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// 取得履歴情報を削除する
        /// </summary>
        public void DeleteFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                DeleteSettingBase();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }
        #endregion

    }

    /// <summary>
    /// Application-wide tuning values such as retry counts, intervals, storage periods and the
    /// printer limit, plus fixed page addresses. CreateInstance restores a backup copy first, then
    /// loads, and finally moves older ParamVersion values forward through TakeOverVersionUp.
    /// </summary>
    [Serializable()]
    public class AppSetting : SettingBase
    {
        #region メンバ
        //定数
        private const string FILE_NAME = "AppSetting";

        private static AppSetting _instance;

        #endregion

        #region プロパティ　getter/setter

        /// <summary>
        /// 情報取得の日付間待ち時間(ms)
        /// </summary>
        public int AcqDevInfoInterDateWaitMs;

        //デフォルトアプリケーション設定情報
        public static AppSetting Instance
        {
            get { return _instance; }
        }

        #endregion

        #region メンバ変数
        /// <summary>
        /// Version of the stored field set. TakeOverVersionUp raises any value of 1.3 or below to
        /// 1.4.
        /// </summary>
        public string ParamVersion = "1.4";

        public int AcqDevInfoRetryCount = 360;
        public int ManualAcqDevInfoRetryCount = 3;
        public int AcqDevInfoRetryInterval = 1;
        public int ManualAcqDevInfoRetryInterval = 10;
        public int LogStoragePeriod = 10;
        public int LogMaxAcqPeriod = 180;
        public int AcqDevInfoSendIntervalMs = 350;
        public int CloudDataStoragePeriod = 10;
        public int DBShortPeriod = 10;      // NAS記憶期間短期（日指定 デフォルト:10日 古くなったら消すデータ）
        public int DBMiddlePeriod = 60;     // NAS記憶期間中期（日指定 デフォルト:60日 古くなったら集計データにして消すデータ）
        public int DBLongPeriod = 365;      // NAS記憶期間長期（日指定 デフォルト:365日 古くなったら集計データにして消すデータ）
        //▽機能拡張▽
        public int DateToBackFirstAcquitision = 14; //初回取得時に遡る日数（デフォルト:14日）
        //△機能拡張▲

        // ステータスチェック間隔（秒）
        public int StatusCheckPeriodSec = 60;

        // ステータス更新間隔（分）
        public int StatusUpdatePeriodMin = 5;

        // 登録プリンタ数の最大値
        public int MaxRegisteredPrinters = 4;
        #region サインイン/サインアップ/パスワードリセット同連携用URL
        /// <summary>
        /// XmlIgnore keeps these addresses out of the XML, so they always come from the
        /// initializers here and never from the file.
        /// </summary>
        [XmlIgnore]
        public string SignInPageUrl = "https://portal.example/signin.html";

        [XmlIgnore]
        public string CreateAccoutPageUrl = "https://portal.example/signup.html";

        [XmlIgnore]
        public string PasswordResetPageUrl = "https://portal.example/pw-reset.html";

        [XmlIgnore]
        public string SignInPageUrlChina = "https://portal.example/signin.html";

        [XmlIgnore]
        public string CreateAccoutPageUrlChina = "https://portal.example/signup.html";

        [XmlIgnore]
        public string PasswordResetPageUrlChina = "https://portal.example/pw-reset.html";
        #endregion
        #region オンラインヘルプ用URL
        [XmlIgnore]
        public string OnlineHelpPageUrl = "https://help.example/manual/raltenia/introduction_manual/ja-JP/";
        [XmlIgnore]
        public string OnlineHelpPageUrlEn = "https://help.example/manual/raltenia/introduction_manual/en-US/";
        #endregion
        #endregion
        #region 公開メソッド

        /// <summary>
        /// デフォルトインスタンスを生成
        /// </summary>
        public AppSetting()
        {
        }

        public static AppSetting CreateInstance()
        {
            //既存のファイルからインスタンスを生成

            //▽機能拡張▽ バックアップファイルを一時設定ファイルに上書き
            string backupFilePath = PathDefine.BackupConfig + "AppSetting";
            // A backup file, when present, overwrites the config file before loading, so the
            // backup wins over any changes saved after the last BackupFile. The paths are built by
            // plain concatenation, so PathDefine.BackupConfig and PathDefine.Configs must end with
            // a directory separator to name files inside those folders.
            if (File.Exists(backupFilePath))
            {
                File.Copy(backupFilePath, PathDefine.Configs + "AppSetting", true);
            }
            //△機能拡張▲

            if (!CreateInstance(PathDefine.Configs, FILE_NAME, out _instance))
                Log.InfoLog(FILE_NAME + "set to default.");

            //読み込み後にファイル出力を行ない、新しい項目を反映させる
            if (!File.Exists(Path.Combine(PathDefine.Configs, FILE_NAME)))
            {
                _instance.SaveFile();
            }

            // Runs after loading so the migration sees the file's ParamVersion. It writes the file
            // and a fresh backup only when it changed something.
            TakeOverVersionUp();

            return _instance;
        }

        public void SaveFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                base.SaveSettingBase<AppSetting>();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        public void DeleteFile()
        {
            ReadWriteLock.EnterWriteLock();
            try
            {
                DeleteSettingBase();
            }
            finally
            {
                ReadWriteLock.ExitWriteLock();
            }
        }

        //▽機能拡張▽ バックアップファイル作成メソッド追加
        public void BackupFile()
        {
            //バックアップフォルダなければ作成
            if (!Directory.Exists(PathDefine.BackupConfig))
            {
                Directory.CreateDirectory(PathDefine.BackupConfig);
            }

            //保存されているバックアップファイルを上書き
            string savedFilePath = PathDefine.Configs + "AppSetting";
            // Copies the current config over the backup only when the config exists; otherwise the
            // old backup stays. CreateInstance copies in the other direction at startup.
            if (File.Exists(savedFilePath))
            {
                File.Copy(savedFilePath, PathDefine.BackupConfig + "AppSetting", true);
            }
        }
        //△機能拡張▲

        /// <summary>
        /// 引き継ぎバージョンのアップ
        /// </summary>
        public static void TakeOverVersionUp()
        {
            // Each block below tests the version parsed once at the start, not the updated
            // ParamVersion, so an old file runs every later block too. "1.1" resets the cloud,
            // database and log periods and ends at "1.4"; "1.3" resets only the log periods; "1.4"
            // changes nothing.
            bool changeParam = false;

            // _instance == nullの場合は、
            // CreateInstanceの前に、呼ばれることを想定しておりません
            if (null == _instance)
            {
                return;
            }

            // _instance.ParamVersionがdouble型でなければ、何もしない
            double paramVersion;
            // Parsing with the invariant culture reads "1.2" the same whatever the machine's
            // decimal separator. Text that is not a number, such as "abc", leaves every loaded
            // field as it was.
            if (!double.TryParse(_instance.ParamVersion, NumberStyles.Float, CultureInfo.InvariantCulture, out paramVersion))
            {
                return;
            }

            // バージョンが下から来た場合
            if (paramVersion <= 1.1)
            {
                // Migration overwrites whatever the file held for these fields with the defaults,
                // not only missing values.
                _instance.CloudDataStoragePeriod = 10;
                _instance.ParamVersion = "1.2";
                changeParam = true;
            }
            if (paramVersion <= 1.2)
            {
                _instance.DBShortPeriod = 10;
                _instance.DBMiddlePeriod = 60;
                _instance.DBLongPeriod = 365;
                _instance.ParamVersion = "1.3";
                changeParam = true;
            }
            if (paramVersion <= 1.3)
            {
                _instance.LogStoragePeriod = 10;
                _instance.LogMaxAcqPeriod = 180;
                _instance.ParamVersion = "1.4";
                changeParam = true;
            }

            // Saving and backing up happen together, so the next CreateInstance, which restores
            // the backup first, starts from the migrated values.
            if (changeParam)
            {
                _instance.SaveFile();
                //▽機能拡張▽ バックアップファイル出力
                _instance.BackupFile();
                //△機能拡張▲
            }
        }
        #endregion
    }
}
