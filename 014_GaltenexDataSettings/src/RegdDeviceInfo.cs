using Galtenex.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Galtenex.Data.Settings
{
    /// <summary>
    /// 登録機器
    /// </summary>
    public class Device
    {
        [XmlElement("PrinterName")] public string DeviceName = string.Empty;
        public string Model = string.Empty;
        public string ModelFullName = string.Empty;
        public string Serial = string.Empty;
        public string Address = string.Empty;
        public int DisplayOrder;
        public int DeviceNo;
        public bool IsPriorityUpload;
        public bool IsDeletedPrinter;
        public bool IsNeedWarningMultipleRegister;
        public bool IsSupportDashBoard;
    }

    /// <summary>
    /// 登録機器一覧(Printers\DeviceRegisterList)
    /// </summary>
    [XmlRoot("DeviceRegisterList")]
    public class DeviceRegisterList : SettingBase
    {
        public string ParamVersion = "1.00";

        [XmlArray("Devices")]
        [XmlArrayItem("Device")]
        public List<Device> Devices = new List<Device>();

        private const string FILE_NAME = "DeviceRegisterList";

        internal static DeviceRegisterList Load()
        {
            CreateInstance(PathDefine.Printers, FILE_NAME, out DeviceRegisterList list);
            return list;
        }

        internal void SaveFile()
        {
            SaveSettingBase<DeviceRegisterList>();
        }
    }

    /// <summary>
    /// 機器ごとの設定(Printers\NNNN\Setting\DeviceInfoSettings)
    /// </summary>
    public class DeviceInfoSettings : SettingBase
    {
        public string ParamVersion = "1.00";
        // 退避時刻・取得時刻(HH:mm)
        public string BackupTime = "00:00";
        public string AcquisitionTime = "01:00";

        private const string FILE_NAME = "DeviceInfoSettings";

        public DeviceInfoSettings()
        {
        }

        public DeviceInfoSettings(DeviceInfoSettings settings)
        {
            ParamVersion = settings.ParamVersion;
            BackupTime = settings.BackupTime;
            AcquisitionTime = settings.AcquisitionTime;
        }

        internal static DeviceInfoSettings Load(int deviceNo)
        {
            if (!CreateInstance(PathDefine.DeviceSettings(deviceNo), FILE_NAME, out DeviceInfoSettings settings))
                Log.InfoLog(FILE_NAME + " of device " + deviceNo + " set to default.");
            return settings;
        }

        internal void SaveFile()
        {
            SaveSettingBase<DeviceInfoSettings>();
        }

        internal void DeleteFile()
        {
            DeleteSettingBase();
        }

        internal List<TimeSpan> GetTimeSpanList()
        {
            return new List<TimeSpan> { TimeSpan.Parse(BackupTime), TimeSpan.Parse(AcquisitionTime) };
        }
    }

    /// <summary>
    /// 登録機器情報とその設定を管理する
    /// </summary>
    public class RegdDeviceInfo
    {
        private static RegdDeviceInfo _instance;
        private readonly object _lock = new object();
        private DeviceRegisterList _registerList;
        private Dictionary<int, DeviceInfoSettings> _settings;

        public static RegdDeviceInfo Instance
        {
            get { return _instance ?? (_instance = new RegdDeviceInfo()); }
        }

        public RegdDeviceInfo()
        {
            UpdateDeviceInformation();
        }

        /// <summary>
        /// 登録機器情報と設定をファイルから読み直す
        /// </summary>
        public void UpdateDeviceInformation()
        {
            lock (_lock)
            {
                _registerList = DeviceRegisterList.Load();
                _settings = _registerList.Devices.ToDictionary(d => d.DeviceNo, d => DeviceInfoSettings.Load(d.DeviceNo));
            }
        }

        public DeviceRegisterList GetDeviceRegisterList() => _registerList;

        public Dictionary<int, DeviceInfoSettings> GetSettings() => _settings;

        public int GetDeviceCount() => _registerList.Devices.Count;

        public List<int> GetDeviceNoList() => _registerList.Devices.OrderBy(d => d.DisplayOrder).Select(d => d.DeviceNo).ToList();

        public Device GetDeviceByDeviceNo(int deviceNo) => _registerList.Devices.FirstOrDefault(d => d.DeviceNo == deviceNo);

        public Device GetDeviceByDispNo(int dispNo) => _registerList.Devices.FirstOrDefault(d => d.DisplayOrder == dispNo);

        public Device GetDeviceBySerial(string serial) => _registerList.Devices.FirstOrDefault(d => d.Serial == serial);

        /// <summary>
        /// 表示番号から機器番号を取得する(なければ -1)
        /// </summary>
        public int GetDeviceNo(int dispNo) => GetDeviceByDispNo(dispNo)?.DeviceNo ?? -1;

        public bool IsExistModel(string model, string serial) => _registerList.Devices.Any(d => d.Model == model && d.Serial == serial);

        public List<TimeSpan> GetTimeSpanList(int deviceNo) => _settings[deviceNo].GetTimeSpanList();

        /// <summary>
        /// 他の機器に同じ退避・取得時刻のスケジュールがあるか
        /// </summary>
        public bool IsExistSameSchedule(int deviceNo)
        {
            return _settings.Any(s => s.Key != deviceNo && IsMatchSetting(s.Value, deviceNo));
        }

        public bool IsMatchSetting(DeviceInfoSettings settings, int deviceNo)
        {
            DeviceInfoSettings current = _settings[deviceNo];
            return settings.BackupTime == current.BackupTime && settings.AcquisitionTime == current.AcquisitionTime;
        }

        /// <summary>
        /// 機器を追加する。空いている最小の機器番号と末尾の表示番号を振り、既定の設定を作る
        /// </summary>
        public void AddDevice(ref Device device)
        {
            lock (_lock)
            {
                int deviceNo = 1;
                while (_settings.ContainsKey(deviceNo) || GetDeviceByDeviceNo(deviceNo) != null)
                    deviceNo++;

                device.DeviceNo = deviceNo;
                device.DisplayOrder = _registerList.Devices.Count + 1;
                if (string.IsNullOrEmpty(device.DeviceName))
                    device.DeviceName = device.Model + "_" + device.Serial;
                _registerList.Devices.Add(device);
                _settings[deviceNo] = DeviceInfoSettings.Load(deviceNo);
            }
        }

        /// <summary>
        /// 表示番号の機器を削除し、表示番号を詰めて保存する
        /// </summary>
        public void DeleteDeviceInfo(int dispNo)
        {
            lock (_lock)
            {
                Device device = GetDeviceByDispNo(dispNo);
                if (device == null)
                    return;

                _registerList.Devices.Remove(device);
                if (_settings.TryGetValue(device.DeviceNo, out DeviceInfoSettings settings))
                {
                    settings.DeleteFile();
                    _settings.Remove(device.DeviceNo);
                }

                int order = 1;
                foreach (Device d in _registerList.Devices.OrderBy(d => d.DisplayOrder))
                    d.DisplayOrder = order++;
                _registerList.SaveFile();
            }
        }

        public void SaveDeviceRegisterInfo()
        {
            lock (_lock)
                _registerList.SaveFile();
        }

        public void SaveDeviceSetting()
        {
            lock (_lock)
            {
                foreach (DeviceInfoSettings settings in _settings.Values)
                    settings.SaveFile();
            }
        }

        public void UpdateDeviceSetting(int deviceNo, DeviceInfoSettings settings)
        {
            lock (_lock)
            {
                DeviceInfoSettings current = _settings[deviceNo];
                current.BackupTime = settings.BackupTime;
                current.AcquisitionTime = settings.AcquisitionTime;
                current.SaveFile();
            }
        }

        public void UpdateIsDeletedPrinterAll(bool value)
        {
            UpdateAll(d => d.IsDeletedPrinter = value);
        }

        public void UpdateIsPriorityUploadAll(bool value)
        {
            UpdateAll(d => d.IsPriorityUpload = value);
        }

        public void UpdateIsNeedWarningMultipleRegister(int deviceNo, bool value)
        {
            UpdateAll(d => { if (d.DeviceNo == deviceNo) d.IsNeedWarningMultipleRegister = value; });
        }

        private void UpdateAll(Action<Device> update)
        {
            lock (_lock)
            {
                _registerList.Devices.ForEach(update);
                _registerList.SaveFile();
            }
        }
    }
}
