/*
 * Keeps process-wide settings and shared data in static members, so every part of the program
 * reads and writes the same instances. The device register list is exposed through a property
 * whose setter notifies subscribers. The configuration objects and the pass-through command list
 * are plain public fields that can be replaced at any time.
 */
using System;
using System.Collections.Generic;


namespace MainCtrl
{
    public class DataStore
    {
        // --- 機器登録リストの保持フィールド ---
        private static XmlDeviceRegisterList _deviceRegisterList;

        // --- 機器登録リスト更新通知イベント ---
        public static event Action<XmlDeviceRegisterList> DeviceRegisterListUpdated;

        // --- 機器登録リスト（設定時に更新を通知する） ---
        public static XmlDeviceRegisterList DeviceRegisterList
        {
            get { return _deviceRegisterList; }
            // Every assignment raises DeviceRegisterListUpdated synchronously on the caller's
            // thread, even when the same object or null is assigned, so handlers must accept
            // repeated and null values.
            set
            {
                _deviceRegisterList = value; // データが更新された
                DeviceRegisterListUpdated?.Invoke(_deviceRegisterList); // 更新を通知
            }
        }

        /// <summary>
        /// システム設定
        /// </summary>
        public static XmlSystemConfig SystemConfig = new XmlSystemConfig();

        /// <summary>
        /// カメラ設定
        /// </summary>
        public static XmlCameraSettingConfig CameraSetting = new XmlCameraSettingConfig();

        /// <summary>
        /// AWSIoTCore設定
        /// </summary>
        public static XmlAWSIoTCoreSettingConfig AWSIoTCoreSetting = new XmlAWSIoTCoreSettingConfig();

        // --- MCからのパススルー用コマンドデータとその排他用ロック ---
        public static List<CommandGeneric> OtherCommandData = new List<CommandGeneric>();
        /// <summary>
        /// List&lt;T&gt; is not thread-safe, so code that reads or changes OtherCommandData should
        /// hold this lock for the whole operation.
        /// </summary>
        public static object OtherCommandDataLock = new object();

    }
}
