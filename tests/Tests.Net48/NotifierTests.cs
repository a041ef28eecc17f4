using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Win32;
using Stubs;
using TelriVik.AppWebcInfoNotify;
using TelriVikCom.Initialize;
using TelriVikCom.MiwsCtrl;
using TelriVikCom.ProfileMDB;
using TelriVikCom.XmlParam.MiwsProxy;
using Xunit;

namespace Tests.Net48
{
    /// <summary>
    /// The notifier (004): its settings files, the profile search against the web service stand-in (stubs/Miws),
    /// the installed-profile list and the download into the client folder registered under the -regweb key.
    /// </summary>
    [Collection("TelriVikCom start data")]
    public class NotifierTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "notify-" + Guid.NewGuid().ToString("N"));
        private readonly string client;
        private readonly MiwsServer server;

        public NotifierTests()
        {
            server = new MiwsServer(HubServerTests.FreePort(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "miws-data.xml"));
            TelriVik.AppWebcInfoNotify.Properties.Settings.Default["AppWebcNotify_miws_miws"] = server.Url;
            client = Path.Combine(dir, "client");
            Directory.CreateDirectory(Path.Combine(client, "Env"));
            Directory.CreateDirectory(Path.Combine(dir, "GaltenexProducts", "RIP7"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Path.GetFileName(dir)))
            {
                key.SetValue("InstallDir", client);
            }
            InitData.Instance.AcsHKLM = true;
            new TestAppInitialize().ArgNativeInitilize("Tests", new[] { "-regrip:RIP7", "-regweb:" + Path.GetFileName(dir), "-miwsmode:Notify" });
            InitData.Instance.LogOutInstance = new TestAppInitialize();
            InitData.Instance.GaltenexProductsPath = Path.Combine(dir, "GaltenexProducts");
            InitData.Instance.ParamProxyInstance = new XmlParamProxy();
            File.WriteAllText(Path.Combine(client, "Env", "NotifySetting.xml"),
                "<DataNotifySetting><FinalProfileDate>2024-01-01T00:00:00</FinalProfileDate><TypeProfile>2</TypeProfile></DataNotifySetting>");
            File.WriteAllText(Path.Combine(client, "Env", "ProfileSetting.xml"), "<ArrayOfDataMachineInfo>"
                + "<DataMachineInfo><MachineCode>SIM100</MachineCode><InkCode>INK1</InkCode><IsUpdate>true</IsUpdate></DataMachineInfo>"
                + "<DataMachineInfo><MachineCode>JV150</MachineCode><InkCode>INK1</InkCode></DataMachineInfo></ArrayOfDataMachineInfo>");
        }

        public void Dispose()
        {
            server.Dispose();
            Registry.LocalMachine.DeleteSubKeyTree(Path.GetFileName(dir));
            Directory.Delete(dir, true);
        }

        /// <summary>The profiles for the printer and ink opened after the given date.</summary>
        private static List<DataNewProfileInfo> Search(string machine, string since)
        {
            MiwsMethod miws = new MiwsMethod();
            Assert.True(miws.StartMiws());
            return miws.GetNewProfile("RIP7", "7.0.0", "en-US", machine, "", "", machine, "INK1", "INK1", null, "ALL", since);
        }

        [Fact]
        public void SettingFiles_GiveTheCheckDateAndThePrinters_OrDefaultsWhenMissing()
        {
            DataNotifySetting setting = SettingFile.LoadNotifySetting();
            Assert.Equal(new DateTime(2024, 1, 1), setting.FinalProfileDate);
            Assert.Equal(2, setting.TypeProfile);
            Assert.Equal(new[] { "SIM100" }, SettingFile.LoadProfileSetting().FindAll(m => m.IsUpdate).Select(m => m.MachineCode));

            Directory.Delete(Path.Combine(client, "Env"), true);
            Assert.Equal(0, SettingFile.LoadNotifySetting().TypeProfile);
            Assert.Empty(SettingFile.LoadProfileSetting());
        }

        [Fact]
        public void ProfileSearch_FindsTheNewerProfile_NoneNewerOrForOtherPrinters_AndKnowsTheInstalledOnes()
        {
            DataNewProfileInfo found = Search("SIM100", "20240102").Single();
            Assert.Equal(server.Url.Replace("miws.asmx", "download/SIM100_INK1_MEDIA1.zip"), found.InfoUrl);
            Assert.Equal("1.2", found.Version);
            Assert.Empty(Search("SIM100", "20240302"));
            Assert.Empty(Search("JV150", "20240102"));

            File.WriteAllLines(Path.Combine(dir, "GaltenexProducts", "RIP7", ProfilemdbCtrl.PROFILE_LIST_FILE), new[] { "SIM100_INK1_MEDIA1.cot" });
            ProfilemdbCtrl db = new ProfilemdbCtrl();
            db.ConnectDB();
            Assert.True(db.IsInstalled("SIM100_INK1_MEDIA1.cot"));
            Assert.False(db.IsInstalled("SIM100_INK1_MEDIA1.icc"));
        }

        [Fact]
        public void Download_WritesTheProfilesAndTheirListWhereTheLaunchersLook()
        {
            string temp = Path.Combine(client, "Download", "Profile", "Temp");
            Directory.CreateDirectory(temp);
            File.WriteAllText(Path.Combine(temp, "old.zip"), "");

            List<string> files = AppStartup.Program.DownloadProfiles(new List<List<DataNewProfileInfo>> { Search("SIM100", "20240102") });

            string profile = temp + "/SIM100_INK1_MEDIA1.zip";
            Assert.Equal(new[] { profile }, files);
            Assert.Equal(new[] { profile }, Directory.GetFiles(temp));
            Assert.Equal(new[] { profile }, File.ReadAllLines(Path.Combine(client, "Download", "Profile", "List.txt")));
            using (ZipArchive zip = ZipFile.OpenRead(profile))
            {
                Assert.Equal("SIM100_INK1_MEDIA1.icc", zip.Entries.Single().FullName);
            }
        }
    }
}
