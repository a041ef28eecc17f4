/*
 * Loads the camera recording, still-image and stream settings from ../Configs/CameraSetting and
 * serves them through static getters. Initialize creates the file with defaults when it is absent
 * or empty, reads it and fills missing fields. It writes the file back only if something was
 * filled, then stores the result in DataStore.CameraSetting. The getters read that shared object
 * and fall back to the private Defaults or CommonConst.TelsaTecPath when it or a field is null.
 * Several getters clamp values to a minimum or a range at read time without changing the stored
 * setting, and the folder getters create their directory on each call.
 */
using System;
using System.IO;

namespace MainCtrl
{
    /// <summary>
    /// カメラ設定制御クラス
    /// </summary>
    public class CameraSettingCtrl
    {
        /// <summary>
        /// カメラ設定を初期化
        /// </summary>
        /// <returns>CameraSettingの初期化処理結果 成功:true 失敗:false</returns>
        public static bool Initialize()
        {
            // Any exception is logged and turned into false, including one from a null read result
            // reaching NormalizeSetting. DataStore.CameraSetting then keeps its earlier value.
            try
            {
                // CameraSettingを取得
                string filePath = Path.Combine("../Configs", "CameraSetting");
                // Must come before the read so the reader always finds a file. An empty file
                // counts as missing and is replaced with defaults.
                EnsureConfigFileExists(filePath);
                XmlCameraSettingConfig setting = XmlQuery.ReadXmlCameraSettingConfig(filePath);
                // An already complete file is not rewritten. A file lacking, say, FrameRate is
                // saved again with 30 added, so the file on disk then lists every field.
                if (NormalizeSetting(setting))
                {
                    VelmeVik.SerializeHelper.XmlSerialize(filePath, setting);
                }

                // グローバルCameraSetting設定を格納する
                DataStore.CameraSetting = setting;

                return true;
            }
            catch (System.Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "Initialize() " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates ../Configs relative to the working directory, which does nothing if it is
        /// already there. Any file with content is then kept, whatever it contains. Only an absent
        /// or zero-length file is overwritten with the full default setting.
        /// </summary>
        private static void EnsureConfigFileExists(string filePath)
        {
            string directoryPath = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrWhiteSpace(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            if (File.Exists(filePath) && new FileInfo(filePath).Length > 0)
            {
                return;
            }

            VelmeVik.SerializeHelper.XmlSerialize(filePath, CreateDefaultSetting());
        }

        /// <summary>
        /// The video and still-image folders both default to CommonConst.TelsaTecPath rather than
        /// to a value in Defaults. ParamVersion uses the same "1.00" literal that NormalizeSetting
        /// writes.
        /// </summary>
        private static XmlCameraSettingConfig CreateDefaultSetting()
        {
            return new XmlCameraSettingConfig()
            {
                ParamVersion = "1.00",
                VideoSaveTime = Defaults.VideoSaveTime,
                VideoSaveFolder = CommonConst.TelsaTecPath,
                LimitVideoCount = Defaults.LimitVideoCount,
                FrameRate = Defaults.FrameRate,
                WidthResolution = Defaults.WidthResolution,
                LengthResolution = Defaults.LengthResolution,
                ErrorVideoSaveFolder = Defaults.ErrorVideoSaveFolder,
                ErrorLimitVideoCount = Defaults.ErrorLimitVideoCount,
                RetryInterval = Defaults.RetryInterval,
                RetryLimit = Defaults.RetryLimit,
                ErrorVideoRecord = Defaults.ErrorVideoRecord,
                ErrorImageRecord = Defaults.ErrorImageRecord,
                ImageSaveFolder = CommonConst.TelsaTecPath,
                LimitImageCount = Defaults.LimitImageCount,
                ErrorImageSaveFolder = Defaults.ErrorImageSaveFolder,
                ErrorLimitImageCount = Defaults.ErrorLimitImageCount,
                ImageInterval = Defaults.ImageInterval,
                StreamAutoStopSeconds = Defaults.StreamAutoStopSeconds
            };
        }

        /// <summary>
        /// Replaces null or whitespace-only strings, and null numbers and flags, with their
        /// defaults, and reports whether any field changed. Only presence is checked. Out-of-range
        /// numbers such as FrameRate 0 are kept here and are bounded only by the getters.
        /// </summary>
        private static bool NormalizeSetting(XmlCameraSettingConfig setting)
        {
            bool changed = false;

            if (string.IsNullOrWhiteSpace(setting.ParamVersion))
            {
                setting.ParamVersion = "1.00";
                changed = true;
            }
            if (!setting.VideoSaveTime.HasValue)
            {
                setting.VideoSaveTime = Defaults.VideoSaveTime;
                changed = true;
            }
            if (string.IsNullOrWhiteSpace(setting.VideoSaveFolder))
            {
                setting.VideoSaveFolder = CommonConst.TelsaTecPath;
                changed = true;
            }
            if (!setting.LimitVideoCount.HasValue)
            {
                setting.LimitVideoCount = Defaults.LimitVideoCount;
                changed = true;
            }
            if (!setting.FrameRate.HasValue)
            {
                setting.FrameRate = Defaults.FrameRate;
                changed = true;
            }
            if (!setting.WidthResolution.HasValue)
            {
                setting.WidthResolution = Defaults.WidthResolution;
                changed = true;
            }
            if (!setting.LengthResolution.HasValue)
            {
                setting.LengthResolution = Defaults.LengthResolution;
                changed = true;
            }
            if (string.IsNullOrWhiteSpace(setting.ErrorVideoSaveFolder))
            {
                setting.ErrorVideoSaveFolder = Defaults.ErrorVideoSaveFolder;
                changed = true;
            }
            if (!setting.ErrorLimitVideoCount.HasValue)
            {
                setting.ErrorLimitVideoCount = Defaults.ErrorLimitVideoCount;
                changed = true;
            }
            if (!setting.RetryInterval.HasValue)
            {
                setting.RetryInterval = Defaults.RetryInterval;
                changed = true;
            }
            if (!setting.RetryLimit.HasValue)
            {
                setting.RetryLimit = Defaults.RetryLimit;
                changed = true;
            }
            // The flags are nullable, so a missing element becomes true while an explicit false in
            // the file is kept.
            if (!setting.ErrorVideoRecord.HasValue)
            {
                setting.ErrorVideoRecord = Defaults.ErrorVideoRecord;
                changed = true;
            }
            if (!setting.ErrorImageRecord.HasValue)
            {
                setting.ErrorImageRecord = Defaults.ErrorImageRecord;
                changed = true;
            }
            if (string.IsNullOrWhiteSpace(setting.ImageSaveFolder))
            {
                setting.ImageSaveFolder = CommonConst.TelsaTecPath;
                changed = true;
            }
            if (!setting.LimitImageCount.HasValue)
            {
                setting.LimitImageCount = Defaults.LimitImageCount;
                changed = true;
            }
            if (string.IsNullOrWhiteSpace(setting.ErrorImageSaveFolder))
            {
                setting.ErrorImageSaveFolder = Defaults.ErrorImageSaveFolder;
                changed = true;
            }
            if (!setting.ErrorLimitImageCount.HasValue)
            {
                setting.ErrorLimitImageCount = Defaults.ErrorLimitImageCount;
                changed = true;
            }
            if (!setting.ImageInterval.HasValue)
            {
                setting.ImageInterval = Defaults.ImageInterval;
                changed = true;
            }
            if (!setting.StreamAutoStopSeconds.HasValue)
            {
                setting.StreamAutoStopSeconds = Defaults.StreamAutoStopSeconds;
                changed = true;
            }

            return changed;
        }
        /// <summary>
        /// 動画保存時間取得
        /// </summary>
        /// <returns>動画保存時間取得</returns>
        public static int GetVideoSaveTime()
        {
            try
            {
                // Clamped to at least 1 when read, so a stored 0 or -5 yields 1 while the file
                // keeps its value.
                return Math.Max(1, DataStore.CameraSetting?.VideoSaveTime ?? Defaults.VideoSaveTime);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetVideoSaveTime() " + ex.Message);
                // The catch returns the default 60 unclamped, which already meets the minimum.
                return Defaults.VideoSaveTime;
            }
        }

        /// <summary>
        /// 動画保存先フォルダパス取得
        /// </summary>
        /// <returns>動画保存先フォルダパス</returns>
        public static string GetVideoSaveFolderPath()
        {
            try
            {
                // ?? covers a null setting or a null folder. After a successful Initialize the
                // folder is never whitespace, because NormalizeSetting fills it.
                string videoSaveFolderPath = DataStore.CameraSetting?.VideoSaveFolder ?? CommonConst.TelsaTecPath;
                // Runs on every call so the folder exists before a caller writes into it;
                // CreateDirectory does nothing when it already exists.
                Directory.CreateDirectory(videoSaveFolderPath);
                return videoSaveFolderPath;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetLogFileFullPath() " + ex.Message);
                // Creating the fallback folder is best effort. Its exception is swallowed, and the
                // same path is returned whether or not creation worked.
                try
                {
                    Directory.CreateDirectory(CommonConst.TelsaTecPath);
                }
                catch
                {
                }
                return CommonConst.TelsaTecPath;
            }
        }
        /// <summary>
        /// 動画保存先の最大フォルダ件数取得
        /// </summary>
        /// <returns>動画保存先の最大フォルダ件数</returns>
        public static int GetLimitVideoCount()
        {
            try
            {
                // A lower bound of 0 turns negative limits into 0; there is no upper bound.
                return Math.Max(0, DataStore.CameraSetting?.LimitVideoCount ?? Defaults.LimitVideoCount);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetLimitVideoCount() " + ex.Message);
                return Defaults.LimitVideoCount;
            }
        }
        /// <summary>
        /// 動画保存時フレームレート取得
        /// </summary>
        /// <returns>動画保存時フレームレレート</returns>
        public static int GetFrameRate()
        {
            try
            {
                // Math.Clamp keeps the rate within 1 to 240: a stored 500 returns 240, 0 returns 1
                // and 30 passes unchanged.
                return Math.Clamp(DataStore.CameraSetting?.FrameRate ?? Defaults.FrameRate, 1, 240);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetFrameRate() " + ex.Message);
                return Defaults.FrameRate;
            }
        }
        /// <summary>
        /// 動画保存時横解像度取得
        /// </summary>
        /// <returns>動画保存時横解像度</returns>
        public static int GetWidthResolution()
        {
            try
            {
                // Minimum width is 160: a stored 100 returns 160, and larger values pass
                // unchanged.
                return Math.Max(160, DataStore.CameraSetting?.WidthResolution ?? Defaults.WidthResolution);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetWidthResolution() " + ex.Message);
                return Defaults.WidthResolution;
            }
        }
        /// <summary>
        /// 動画保存時縦解像度取得
        /// </summary>
        /// <returns>動画保存時縦解像度</returns>
        public static int GetLengthResolution()
        {
            try
            {
                // Minimum height is 120 with no upper bound. Together with the width default this
                // gives 720 by 480.
                return Math.Max(120, DataStore.CameraSetting?.LengthResolution ?? Defaults.LengthResolution);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetLengthResolution() " + ex.Message);
                return Defaults.LengthResolution;
            }
        }
        /// <summary>
        /// エラー動画のフォルダパス取得
        /// </summary>
        /// <returns>エラー動画のフォルダパス</returns>
        public static string GetErrorVideoSaveFolder()
        {
            try
            {
                // DataStore.CameraSetting is read here without ?., so a null setting throws and
                // the catch returns ../ErrorRecord after logging. A null field falls back through
                // ?? instead.
                string folderPath = DataStore.CameraSetting.ErrorVideoSaveFolder ?? Defaults.ErrorVideoSaveFolder;
                Directory.CreateDirectory(folderPath);
                return folderPath;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetErrorVideoSaveFolder() " + ex.Message);
                try
                {
                    // As with the video folder, creating the default folder is best effort, and
                    // its path is returned even if creation failed.
                    Directory.CreateDirectory(Defaults.ErrorVideoSaveFolder);
                }
                catch
                {
                }
                return Defaults.ErrorVideoSaveFolder;
            }
        }
        /// <summary>
        /// エラー動画の最大フォルダ件数取得
        /// </summary>
        /// <returns>エラー動画の最大フォルダ件数</returns>
        public static int GetErrorLimitVideoCount()
        {
            try
            {
                // Negative counts become 0, and there is no upper bound.
                return Math.Max(0, DataStore.CameraSetting?.ErrorLimitVideoCount ?? Defaults.ErrorLimitVideoCount);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetErrorLimitVideoCount() " + ex.Message);
                return Defaults.ErrorLimitVideoCount;
            }
        }
        /// <summary>
        /// 動画撮影開始予約時のリトライ間隔取得
        /// </summary>
        /// <returns>リトライ間隔</returns>
        public static int GetRetryInterval()
        {
            try
            {
                // The retry interval and the retry limit below are passed on as stored, with no
                // bounds, so 0 or negative values are returned unchanged.
                return DataStore.CameraSetting?.RetryInterval ?? Defaults.RetryInterval;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetRetryInterval() " + ex.Message);
                return Defaults.RetryInterval;
            }
        }
        /// <summary>
        /// 動画撮影開始予約時のリトライの上限回数取得
        /// </summary>
        /// <returns>リトライの上限回数</returns>
        public static int GetRetryLimit()
        {
            try
            {
                return DataStore.CameraSetting?.RetryLimit ?? Defaults.RetryLimit;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetRetryLimit() " + ex.Message);
                return Defaults.RetryLimit;
            }
        }
        /// <summary>
        /// エラー動画の記録制御フラグ取得
        /// </summary>
        /// <returns>エラー動画の記録制御フラグ</returns>
        public static bool GetErrorVideoRecord()
        {
            try
            {
                // An explicit false in the file is returned as false. Only a null setting or a
                // null flag yields the default true; the error image flag below works the same
                // way.
                return DataStore.CameraSetting?.ErrorVideoRecord ?? Defaults.ErrorVideoRecord;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetErrorVideoRecord() " + ex.Message);
                return Defaults.ErrorVideoRecord;
            }
        }
        /// <summary>
        /// エラー静止画の記録制御フラグ取得
        /// </summary>
        /// <returns>エラー静止画の記録制御フラグ</returns>
        public static bool GetErrorImageRecord()
        {
            try
            {
                return DataStore.CameraSetting?.ErrorImageRecord ?? Defaults.ErrorImageRecord;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetErrorImageRecord() " + ex.Message);
                return Defaults.ErrorImageRecord;
            }
        }
        /// <summary>
        /// 静止画保存先フォルダパス取得
        /// </summary>
        public static string GetImageSaveFolderPath()
        {
            try
            {
                // Uses the same creation and fallback pattern as GetVideoSaveFolderPath with the
                // same default CommonConst.TelsaTecPath. Videos and still images therefore share
                // one folder unless the file sets them apart.
                string imageSaveFolderPath = DataStore.CameraSetting?.ImageSaveFolder ?? CommonConst.TelsaTecPath;
                Directory.CreateDirectory(imageSaveFolderPath);
                return imageSaveFolderPath;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetLogFileFullPath() " + ex.Message);
                try
                {
                    Directory.CreateDirectory(CommonConst.TelsaTecPath);
                }
                catch
                {
                }
                return CommonConst.TelsaTecPath;
            }
        }
        /// <summary>
        /// 静止画保存先の最大フォルダ件数取得
        /// </summary>
        /// <returns>静止画保存先の最大フォルダ件数</returns>
        public static int GetLimitImageCount()
        {
            try
            {
                // Returned as stored with no bounds applied, so a negative value passes through.
                return DataStore.CameraSetting?.LimitImageCount ?? Defaults.LimitImageCount;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetLimitImageCount() " + ex.Message);
                return Defaults.LimitImageCount;
            }
        }
        /// <summary>
        /// エラー静止画のフォルダパス取得
        /// </summary>
        /// <returns>エラー静止画のフォルダパス</returns>
        public static string GetErrorImageSaveFolder()
        {
            try
            {
                // As in GetErrorVideoSaveFolder, a null DataStore.CameraSetting makes this access
                // throw, so the caller receives ../StillImage through the catch.
                string folderPath = DataStore.CameraSetting.ErrorImageSaveFolder ?? Defaults.ErrorImageSaveFolder;
                Directory.CreateDirectory(folderPath);
                return folderPath;
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetErrorVideoSaveFolder() " + ex.Message);
                try
                {
                    Directory.CreateDirectory(Defaults.ErrorImageSaveFolder);
                }
                catch
                {
                }
                return Defaults.ErrorImageSaveFolder;
            }
        }
        /// <summary>
        /// エラー静止画の最大フォルダ件数取得
        /// </summary>
        /// <returns>エラー静止画の最大フォルダ件数</returns>
        public static int GetErrorLimitImageCount()
        {
            try
            {
                // Negative counts become 0, and there is no upper bound.
                return Math.Max(0, DataStore.CameraSetting?.ErrorLimitImageCount ?? Defaults.ErrorLimitImageCount);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetErrorLimitImageCount() " + ex.Message);
                return Defaults.ErrorLimitImageCount;
            }
        }
        /// <summary>
        /// 静止画保存間隔取得
        /// </summary>
        /// <returns>静止画保存間隔</returns>
        public static int GetImageInterval()
        {
            try
            {
                // At least 1, so a stored 0 or a negative number never yields an interval below 1;
                // the default is 60.
                return Math.Max(1, DataStore.CameraSetting?.ImageInterval ?? Defaults.ImageInterval);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetImageInterval() " + ex.Message);
                return Defaults.ImageInterval;
            }
        }
        /// <summary>
        /// ストリームを映す際、ユーザー操作の無い状態でストリームを終了する秒数
        /// </summary>
        public static int GetStreamAutoStopSeconds()
        {
            try
            {
                // At least 1 second, so a stored 0 or negative value returns 1.
                return Math.Max(1, DataStore.CameraSetting?.StreamAutoStopSeconds ?? Defaults.StreamAutoStopSeconds);
            }
            catch (Exception ex)
            {
                SystemLogger.Error(LogEventType.COMM, "GetStreamAutoStopSeconds() " + ex.Message);
                return Defaults.StreamAutoStopSeconds;
            }
        }

        /// <summary>
        /// Holds the fallback values shared by CreateDefaultSetting, NormalizeSetting and the
        /// getters, so a change here affects new files, filled-in fields and read-time fallbacks
        /// alike. Both error folders are relative paths resolved against the working directory.
        /// </summary>
        private static class Defaults
        {
            public const int VideoSaveTime = 60;
            public const int LimitVideoCount = 5;
            public const int FrameRate = 30;
            public const int WidthResolution = 720;
            public const int LengthResolution = 480;
            public const string ErrorVideoSaveFolder = @"../ErrorRecord";
            public const int ErrorLimitVideoCount = 5;
            public const int RetryInterval = 10;
            public const int RetryLimit = 180;
            public const bool ErrorVideoRecord = true;
            public const bool ErrorImageRecord = true;
            public const int LimitImageCount = 5;
            public const string ErrorImageSaveFolder = @"../StillImage";
            public const int ErrorLimitImageCount = 5;
            public const int ImageInterval = 60;
            public const int StreamAutoStopSeconds = 60;
        }
    }
}
