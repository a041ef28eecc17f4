using System.IO;
using Galtenex.Common;
using Galtenex.Data.Settings;

namespace MainCtrl
{
    public static class SettingManager
    {
        /// <summary>
        /// Deletes the settings kept for the printer of that model and serial number (folder Printers/&lt;model&gt;_&lt;serial&gt;).
        /// </summary>
        public static void DeletePrinterSetting(string model, string serial)
        {
            string dir = Path.Combine(Galtenex.Common.PathDefine.Printers, model + "_" + serial);
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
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
