using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using AppStartup;
using TelriVik.SerialPrinterInfo;

namespace TelriVik.AppWebcInfoNotify
{
    /// <summary>
    /// The notify settings (NotifySetting.xml): the date of the last profile check and which printers' profiles
    /// are looked for (TypeProfile: 0 and 1 the RIP's printers and inks, 2 the profile setting list).
    /// </summary>
    public class DataNotifySetting
    {
        public DateTime FinalProfileDate { get; set; }
        public int TypeProfile { get; set; }
    }

    /// <summary>
    /// Reads (and saves the check date to) the notifier's settings files in the client's Env folder (StartupHelper's setting paths). A file
    /// that is not there gives the defaults: no check made yet, no printers listed.
    /// </summary>
    public static class SettingFile
    {
        public static DataNotifySetting LoadNotifySetting()
        {
            return Load(StartupHelper.GetUpdateSettingFilePath(), new DataNotifySetting());
        }

        /// <summary>Saves the notify settings (the last check date) to NotifySetting.xml.</summary>
        public static void SaveNotifySetting(DataNotifySetting setting)
        {
            string path = StartupHelper.GetUpdateSettingFilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(DataNotifySetting)).Serialize(stream, setting);
            }
        }

        /// <summary>The printers and inks listed for the profile check (ProfileSetting.xml).</summary>
        public static List<DataMachineInfo> LoadProfileSetting()
        {
            return Load(StartupHelper.GetProfileSettingFilePath(), new List<DataMachineInfo>());
        }

        private static T Load<T>(string path, T defaults)
        {
            if (!File.Exists(path))
            {
                return defaults;
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
