using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace TelriVik.Launcher
{
    /// <summary>
    /// The launcher's setting (LauncherSetting XML, -appsettingpath:): one UpdateLaunchCtrl per product whose
    /// update packages it applies.
    /// </summary>
    public class LauncherSettingXml
    {
        public List<UpdateLaunchCtrl> UpdateLaunchCtrls { get; set; } = new List<UpdateLaunchCtrl>();
    }

    public class XmlIO_UpdateLaunchCtrl
    {
        /// <summary>
        /// Reads the setting file into obj.
        /// </summary>
        public void LoadXml(string path, LauncherSettingXml obj)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                obj.UpdateLaunchCtrls = ((LauncherSettingXml)new XmlSerializer(typeof(LauncherSettingXml)).Deserialize(stream)).UpdateLaunchCtrls;
            }
        }
    }
}
