using System.IO;

namespace MainCtrl
{
    public class CommonUtility
    {

        /// <summary>
        /// Video output directory
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>

        public static string GetVideoOutputDir(string printerName)
        {
            return Path.GetFullPath(Path.Combine(CameraSettingCtrl.GetVideoSaveFolderPath(), printerName, "video"));
        }

        /// <summary>
        /// Image output directory
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        public static string GetImageOutputDir(string printerName)
        {
            return Path.GetFullPath(Path.Combine(CameraSettingCtrl.GetImageSaveFolderPath(), printerName, "image"));
        }

        public CommonUtility()
        {
        }
    }
}
