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
