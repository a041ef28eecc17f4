using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Galtenex.Data.Settings;
using Galtenex.UI.Common;

namespace Galtenex.UI.Tools
{
    /// <summary>
    /// A printer's device settings (014 DeviceInfoSettings): the daily backup and acquisition times (HH:mm; OK stays disabled
    /// while one is not a time of day). OK saves them and moves the printer's entry of the acquisition schedule, as pasting
    /// copied settings does.
    /// </summary>
    public class DeviceSettingsDialog : Form
    {
        internal readonly TextBox textBoxBackupTime;
        internal readonly TextBox textBoxAcquisitionTime;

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
            textBoxBackupTime = DialogLayout.AddField(this, "Backup time", 12, settings.BackupTime);
            textBoxAcquisitionTime = DialogLayout.AddField(this, "Acquisition time", 44, settings.AcquisitionTime);
            Button ok = DialogLayout.AddButtons(this, () =>
            {
                settings.BackupTime = textBoxBackupTime.Text;
                settings.AcquisitionTime = textBoxAcquisitionTime.Text;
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
            EventHandler changed = (s, e) => ok.Enabled = IsTime(textBoxBackupTime.Text) && IsTime(textBoxAcquisitionTime.Text);
            textBoxBackupTime.TextChanged += changed;
            textBoxAcquisitionTime.TextChanged += changed;
        }

        private static bool IsTime(string text)
        {
            return TimeSpan.TryParseExact(text, @"hh\:mm", CultureInfo.InvariantCulture, out _);
        }
    }
}
