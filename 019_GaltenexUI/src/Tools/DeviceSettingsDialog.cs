using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galtenex.Data.Settings;
using Galtenex.UI.Common;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// A printer's device settings (014 DeviceInfoSettings): the daily backup and acquisition times. OK saves them and moves
    /// the printer's entry of the acquisition schedule, as pasting copied settings does.
    /// </summary>
    public class DeviceSettingsDialog : Form
    {
        internal readonly DateTimePicker pickerBackupTime;
        internal readonly DateTimePicker pickerAcquisitionTime;

        /// <summary>
        /// null when there is no printer or no settings to show.
        /// </summary>
        public static DeviceSettingsDialog GetInstance(Device device, DeviceInfoSettings settings)
        {
            return device == null || settings == null ? null : new DeviceSettingsDialog(device, settings);
        }

        private DeviceSettingsDialog(Device device, DeviceInfoSettings settings)
        {
            DialogLayout.Setup(this, "Device settings: " + device.DeviceName, 360, 140);
            pickerBackupTime = AddTime("Backup time", 12, settings.BackupTime);
            pickerAcquisitionTime = AddTime("Acquisition time", 46, settings.AcquisitionTime);
            DialogLayout.AddButtons(this, () =>
            {
                settings.BackupTime = pickerBackupTime.Value.ToString("HH:mm");
                settings.AcquisitionTime = pickerAcquisitionTime.Value.ToString("HH:mm");
                int deviceNo = device.DeviceNo;
                if (!RegdDeviceInfo.Instance.IsMatchSetting(settings, deviceNo))
                {
                    if (!RegdDeviceInfo.Instance.IsExistSameSchedule(deviceNo))
                    {
                        List<TimeSpan> before = RegdDeviceInfo.Instance.GetTimeSpanList(deviceNo);
                        prtMainCtrl.AcqDevInfoScheduleManager.GetInstance().Delete(before[0], before[1]);
                    }
                    RegdDeviceInfo.Instance.UpdateDeviceSetting(deviceNo, settings);
                    List<TimeSpan> after = RegdDeviceInfo.Instance.GetTimeSpanList(deviceNo);
                    prtMainCtrl.AcqDevInfoScheduleManager.GetInstance().Add(after[0], after[1]);
                }
                return true;
            });
        }

        private DateTimePicker AddTime(string label, int y, string time)
        {
            DialogLayout.Add(this, new Label { AutoSize = true }, 12, y + 3, 130, label);
            var picker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true };
            picker.Value = DateTime.Today + TimeSpan.Parse(time);
            return DialogLayout.Add(this, picker, 150, y, 100);
        }
    }
}
