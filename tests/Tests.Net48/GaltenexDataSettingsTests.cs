using System;
using System.IO;
using System.Xml.Linq;
using Galtenex.Common;
using Galtenex.Data.Settings;
using DashBoardDBOperator = MainCtrl.DashBoardDBOperator;
using Xunit;

namespace Tests.Net48
{
    [Collection("PathDefine folders")]
    public class GaltenexDataSettingsTests
    {
        public GaltenexDataSettingsTests()
        {
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Path.GetTempPath(), "printers-tests"));
            if (Directory.Exists(PathDefine.Configs))
                Directory.Delete(PathDefine.Configs, true);
            if (Directory.Exists(PathDefine.Printers))
                Directory.Delete(PathDefine.Printers, true);
        }

        private static string ConfigFile(string name) => Path.Combine(PathDefine.Configs, name);

        [Fact]
        public void SettingsAreCreatedWithDefaultsSavedAndReadBack()
        {
            Assert.Equal(1114, PortSettings.CreateInstance().GetMG2OperationPortNo());
            Assert.Equal(23333, PortSettings.Instance.GetMG2StatusPortNo());
            Assert.Equal(11112, PortSettings.Instance.GetReceivablePortNo()[0]);
            CloudSettings.CreateInstance();
            StartupPrinterSettings.CreateInstance();
            OutputLocalDataSettings.CreateInstance();
            AppDataReceiveSettings.CreateInstance();
            AppSetting.CreateInstance();
            foreach (string name in new[] { "PortSettings", "CloudSettings", "StartupPrinterSettings", "OutputLocalDataSettings", "AppDataReceiveSettings", "AppSetting" })
                Assert.NotNull(XDocument.Load(ConfigFile(name)).Root.Element("ParamVersion"));

            // A changed and saved value is what the next CreateInstance reads.
            CloudSettings.Instance.Region = 1;
            CloudSettings.Instance.SaveFile();
            Assert.Equal(BacketsEnum.China, CloudSettings.CreateInstance().GetRegion());
            Assert.Equal(AppSetting.Instance.DateToBackFirstAcquitision, (DateTime.Now - DateTime.Parse(AcqDevInfoHistory.CreateInstance(3).AcquisitionLastDate)).Days);
        }

        [Fact]
        public void InvalidValuesAreRepairedAndSaved()
        {
            Directory.CreateDirectory(PathDefine.Configs);
            File.WriteAllText(ConfigFile("AppDataReceiveSettings"),
                "<AppDataReceiveSettings><UploadIntervalSeconds>0</UploadIntervalSeconds><FileAccessMaxRetries>-1</FileAccessMaxRetries><WatchDirectory></WatchDirectory></AppDataReceiveSettings>");
            File.WriteAllText(ConfigFile("OutputLocalDataSettings"), "<OutputLocalDataSettings><JobDirectory>bad\0dir</JobDirectory></OutputLocalDataSettings>");
            File.WriteAllText(ConfigFile("AppSetting"), "<AppSetting><ParamVersion>1.1</ParamVersion><CloudDataStoragePeriod>99</CloudDataStoragePeriod><DBLongPeriod>1</DBLongPeriod></AppSetting>");

            AppDataReceiveSettings appData = AppDataReceiveSettings.CreateInstance();
            Assert.Equal(60, appData.UploadIntervalSeconds);
            Assert.Equal(5, appData.FileAccessMaxRetries);
            Assert.Equal(PathDefine.AppDataReceive, appData.WatchDirectory);
            Assert.Equal("60", XDocument.Load(ConfigFile("AppDataReceiveSettings")).Root.Element("UploadIntervalSeconds").Value);

            Assert.Equal(PathDefine.ExtJobReceive, OutputLocalDataSettings.CreateInstance().JobDirectory);

            AppSetting app = AppSetting.CreateInstance();
            Assert.Equal("1.4", app.ParamVersion);
            Assert.Equal(10, app.CloudDataStoragePeriod);
            Assert.Equal(365, app.DBLongPeriod);
            Assert.Equal("1.4", XDocument.Load(ConfigFile("AppSetting")).Root.Element("ParamVersion").Value);
        }

        [Fact]
        public void WebApiResponseMessageIsLookedUpByHexCodeAndLanguage()
        {
            Directory.CreateDirectory(PathDefine.Configs);
            File.WriteAllText(ConfigFile("WebAPIResponse"),
                "<WebAPIResponse><ErrorDefines>" +
                "<ErrorDefine><code>1A</code><is_shown>true</is_shown><message><jp>J</jp><en>E</en><cn>C</cn><fr>F</fr><de>D</de><it>I</it></message></ErrorDefine>" +
                "<ErrorDefine><code>1B</code><is_shown>false</is_shown><message><en>hidden</en></message></ErrorDefine>" +
                "</ErrorDefines></WebAPIResponse>");
            WebAPIResponse response = WebAPIResponse.CreateInstance();
            Assert.Equal("J", response.GetErrorMessagebyErrorCode(0x1A, "ja"));
            Assert.Equal("C", response.GetErrorMessagebyErrorCode(0x1A, "zh"));
            Assert.Equal("E", response.GetErrorMessagebyErrorCode(0x1A, "xx"));
            Assert.Equal(string.Empty, response.GetErrorMessagebyErrorCode(0x1B, "en"));
            Assert.Equal("Undefined error", response.GetErrorMessagebyErrorCode(0x99, "en"));
        }

        [Fact]
        public void RegisteredDevicesAreAddedFoundDeletedSavedAndReloaded()
        {
            var info = new RegdDeviceInfo();
            var first = new Device { Model = "M1", ModelFullName = "Model One", Serial = "S1", Address = "127.0.0.1" };
            var second = new Device { Model = "M2", ModelFullName = "Model Two", Serial = "S2", Address = "127.0.0.2" };
            info.AddDevice(ref first);
            info.AddDevice(ref second);
            info.SaveDeviceRegisterInfo();
            info.SaveDeviceSetting();
            Assert.Equal("M1_S1", first.DeviceName);
            Assert.Same(second, info.GetDeviceBySerial("S2"));
            Assert.Same(second, info.GetDeviceByDispNo(2));
            Assert.Equal(second.DeviceNo, info.GetDeviceNo(2));
            Assert.True(info.IsExistModel("M1", "S1"));
            Assert.True(info.IsExistSameSchedule(first.DeviceNo));

            var changed = new DeviceInfoSettings(info.GetSettings()[second.DeviceNo]) { AcquisitionTime = "05:30" };
            Assert.False(info.IsMatchSetting(changed, second.DeviceNo));
            info.UpdateDeviceSetting(second.DeviceNo, changed);
            Assert.Equal(TimeSpan.FromMinutes(330), info.GetTimeSpanList(second.DeviceNo)[1]);
            Assert.False(info.IsExistSameSchedule(first.DeviceNo));

            // Deleting the first closes the gap in the display numbers; a new device takes the freed number.
            info.DeleteDeviceInfo(first.DisplayOrder);
            var reloaded = new RegdDeviceInfo();
            Assert.Equal(1, reloaded.GetDeviceCount());
            Assert.Equal(1, reloaded.GetDeviceBySerial("S2").DisplayOrder);
            Assert.Equal(TimeSpan.FromMinutes(330), reloaded.GetTimeSpanList(second.DeviceNo)[1]);
            var third = new Device { Model = "M3", Serial = "S3" };
            reloaded.AddDevice(ref third);
            Assert.Equal(first.DeviceNo, third.DeviceNo);

            // The register file is the list TelsaTec's MainCtrl reads.
            Assert.Equal("M2_S2", XDocument.Load(Path.Combine(PathDefine.Printers, "DeviceRegisterList")).Root.Element("Devices").Element("Device").Element("PrinterName").Value);
        }

        [Fact]
        public void ProcessLastRunTimesAreKeptInTheRunningDataDb()
        {
            string dbPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            DashBoardDBOperator.CreateInstance(dbPath).CreateNewDatabaseFile();
            ProcessLastRunTimes created = ProcessLastRunTimes.CreateInstance();
            created.DailyAggregateDate = new DateTime(2026, 1, 2, 3, 4, 5);
            created.SaveDataToDB();
            Assert.True(DashBoardDBOperator.Instance.SelectProcessLastRunTimesTable("Key", out var rows));
            Assert.Equal(2, rows.Count);
            typeof(ProcessLastRunTimes).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), ProcessLastRunTimes.CreateInstance().DailyAggregateDate);
            DashBoardDBOperator.Instance.Dispose();
        }
    }
}
