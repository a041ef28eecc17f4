using System.IO;
using Galtenex.Common;
using Galtenex.Data.Settings;

namespace MainCtrl
{
    public static class SettingManager
    {
        /// <summary>
        /// Deletes the settings folder of the printer of that model and serial number, if it is still registered.
        /// </summary>
        public static void DeletePrinterSetting(string model, string serial)
        {
            Galtenex.Data.Settings.Device device = RegdDeviceInfo.Instance.GetDeviceBySerial(serial);
            if (device != null && device.Model == model && Directory.Exists(Galtenex.Common.PathDefine.DeviceSettings(device.DeviceNo)))
            {
                Directory.Delete(Galtenex.Common.PathDefine.DeviceSettings(device.DeviceNo), true);
            }
        }
    }

    public static class WebAccessUtility
    {
        /// <summary>The cloud's sign-in page for the region of the cloud settings (014 AppSetting).</summary>
        public static string GetSignInPageUrl()
        {
            return CloudSettings.Instance.GetRegion() == BacketsEnum.China ? AppSetting.Instance.SignInPageUrlChina : AppSetting.Instance.SignInPageUrl;
        }
    }
}
