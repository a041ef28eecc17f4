using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Galtenex.Data.Settings;
using prtDBDataCreator;
using prtExtJobProcessor;
using Xunit;
using DashBoardDBOperator = MainCtrl.DashBoardDBOperator;

namespace Tests.Net48
{
    [Collection("PathDefine folders")]
    public class ExtJobProcessorTests
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "extjob-" + Guid.NewGuid().ToString("N"));

        public ExtJobProcessorTests()
        {
            Directory.CreateDirectory(root);
            DashBoardDBOperator.CreateInstance(Path.Combine(root, "RunningDataDB.db")).CreateNewDatabaseFile();
        }

        private static long Count(string table) => Convert.ToInt64(DashBoardDBOperator.Instance.ExecuteScalar("select count(*) from " + table));

        private static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(100);
        }

        [Fact]
        public void JobFileBecomesARowAndIsDeleted_WrongCommandAndBadJsonAreLeft()
        {
            string dir = Path.Combine(root, "ExtJobReceive");
            Directory.CreateDirectory(dir);
            ExtJobFileWatcher watcher = new ExtJobFileWatcher(dir);
            string job = "{\"HEADER\":{\"Id\":\"FC\",\"Cmd\":\"{0}\",\"Seq\":\"1\",\"Res\":\"N\"},\"PARA\":{\"JobId\":\"J1\",\"ApplicationCode\":\"3101\",\"ProductCount\":2,\"JobCount\":3,"
                + "\"StartDateTime\":\"2026-01-02T03:04:05+09:00\",\"MediaThickness\":0.5,\"ProductClass\":1,\"ProductName\":\"Sign\"}}";
            File.WriteAllText(Path.Combine(dir, "other.json"), job.Replace("{0}", "IUP_OTHER"));
            File.WriteAllText(Path.Combine(dir, "broken.json"), "{\"HEADER\":");
            File.WriteAllText(Path.Combine(dir, "job.json"), job.Replace("{0}", "IUP_JOBDATA"));
            watcher.StartWatching();

            WaitUntil(() => !File.Exists(Path.Combine(dir, "job.json")));
            watcher.StopWatching();
            Assert.False(File.Exists(Path.Combine(dir, "job.json")));
            Assert.Equal(1L, Count("iup_job_data"));
            Assert.Equal("J1", DashBoardDBOperator.Instance.ExecuteScalar("select JobId from iup_job_data where ProductName = 'Sign' and JobCount = 3"));
            Assert.True(File.Exists(Path.Combine(dir, "other.json")));
            Assert.True(File.Exists(Path.Combine(dir, "broken.json")));
        }

        [Fact]
        public void AppDataFileBecomesRowPendingFileAndHash_EachCheckRejectsItsCase_ADisabledOneIsTakenOnTheRescanOnceEnabled()
        {
            string dir = Path.Combine(root, "AppDataReceive"), pending = Path.Combine(root, "Pending");
            Directory.CreateDirectory(dir);
            var watcher = new AppDataFileWatcher(dir, pending, 3, 100)
            {
                IsApplicationEnabled = AppDataReceiveSettings.CreateInstance().IsApplicationEnabled,
                TransformToRALTENIAUpFormat = json => json,
                CreateUploadFileName = (kind, code, at) => "IUP_APPDATA_" + code + "_" + kind + ".json",
            };
            string Write(string code, string id, DateTimeOffset at, string fileSignature = null, string prefix = "IUP_APPDATA_")
            {
                string content = "{\"HEADER\":{\"Id\":\"" + id + "\",\"Cmd\":\"IUP_APPDATA\",\"Seq\":\"20260102030405\",\"Res\":\"N\"},\"PARA\":{\"ApplicationCode\":\""
                    + code + "\",\"DataKind\":\"Usage\",\"AtData\":\"" + at.ToString("o") + "\",\"AppData\":{\"Area\":1.5}}}";
                string name = prefix + code + "_20260102030405_" + (fileSignature ?? AppDataSignatureUtility.CalculateSignature(Encoding.UTF8.GetBytes(content))) + ".json";
                File.WriteAllText(Path.Combine(dir, name), content);
                return Path.Combine(dir, name);
            }
            string disabled = Write("3102", "AP", DateTimeOffset.Now);
            string[] rejected =
            {
                Write("3101", "AP", DateTimeOffset.Now, prefix: "APPDATA_"),
                Write("3101", "AP", DateTimeOffset.Now, fileSignature: "0123456789abcdef"),
                Write("3101", "XX", DateTimeOffset.Now),
                Write("3101", "AP", DateTimeOffset.Now.AddMinutes(-10)),
            };
            string good = Write("3101", "AP", DateTimeOffset.Now);
            watcher.StartWatching();

            WaitUntil(() => !File.Exists(good) && Array.TrueForAll(rejected, f => !File.Exists(f)));
            Assert.False(File.Exists(good));
            Assert.All(rejected, f => Assert.False(File.Exists(f)));
            Assert.True(File.Exists(disabled));
            Assert.Equal(1L, Count("iup_app_data"));

            // The skipped file is taken on the rescan once its application is enabled.
            AppDataReceiveSettings.Instance.SetApplicationEnabled("3102", true);
            watcher.RescanWatchDirectory();
            WaitUntil(() => !File.Exists(disabled));
            watcher.StopWatching();
            AppDataReceiveSettings.Instance.SetApplicationEnabled("3102", false);
            Assert.False(File.Exists(disabled));
            Assert.Equal(2L, Count("iup_app_data"));
            string pendingFile = Path.Combine(pending, "IUP_APPDATA_3101_Usage.json");
            Assert.True(File.Exists(pendingFile));
            Assert.Equal(AppDataSignatureUtility.CalculateSignature(File.ReadAllBytes(pendingFile)),
                DashBoardDBOperator.Instance.ExecuteScalar("select Signature from upload_file_hash where FileName = 'IUP_APPDATA_3101_Usage.json'"));
        }

        [Fact]
        public void ExportersWriteTheirCsvFiles()
        {
            var job = new JsonJobData { JobID = "X-J1", Result = "Completed", PrintStartTime = "s", PrintEndTime = "e", JobName = "Sign", PrintingTime = "60" };
            job.PrintSize = new JsonPrintSize { Width = "1000", Length = "2000" };
            job.InkUsageInfo.InkUsage.AddRange(new[] { new JsonInkUsage { ColorCode = "1", Usage = "1.5" }, new JsonInkUsage { ColorCode = "99", Usage = "9" } });
            var iup = new IUP_JobData { Para = new JobParameters { JobId = "J1", JobCount = 3 } };
            new PrintJobCsvExporter("SN1", 2, iup, job).CreateCsv(root);
            Assert.Equal(new[] { "SerialNumber,JobID,Result,StartTime,EndTime,JobName,PrintingTime[sec],Width[mm],Length[mm],PrintArea[m2],Cyan[ml],JobSequence,TotalJobSequence",
                "SN1,X-J1,Completed,s,e,Sign,60,1000,2000,2,1.5,2,3" }, File.ReadAllLines(Path.Combine(root, "JobData_J1_002.csv")));

            var daily = new DailyAggregateData();
            daily.PrintAggregateData.PrintArea = 2;
            daily.PrintAggregateData.PrintLength = 1500;
            daily.InkAggregateData.Usages["2"] = 0.25;
            new DailyAggregateCsvExporter("SN1", daily, new DateTime(2026, 1, 5)).CreateCsv(root);
            Assert.Equal(new[] { "SerialNumber,PrintArea[m2],PrintLength[m],Magenta[ml]", "SN1,2.000,1.500,0.250" },
                File.ReadAllLines(Path.Combine(root, "DailyAggregateData_SN1_20260105.csv")));

            // The printer's clock is one hour behind: an error two hours old by its clock happened one hour ago.
            string twoHoursAgo = DateTime.Now.AddHours(-2).ToString("yyyyMMdd'T'HHmmsszzz").Replace(":", "");
            var errors = new JsonErrorHistoryInfo();
            errors.ErrorHistories.Add(new JsonErrorHistory { ErrorCode = "0101", ErrorDate = twoHoursAgo });
            errors.ErrorHistories.Add(new JsonErrorHistory { ErrorCode = "0301", ErrorDate = twoHoursAgo });
            var exporter = new CurrentErrorCsvExporter(new Dictionary<string, (JsonErrorHistoryInfo, int)> { ["SN1"] = (errors, 1) }, DateTime.Now.AddMinutes(-90));
            List<string[]> rows = exporter.GenerateRow();
            Assert.Single(rows);
            Assert.Equal(new[] { "SN1", "0101", "Ink end" }, new[] { rows[0][0], rows[0][1], rows[0][2] });
            exporter.CreateCsv(root);
            Assert.Single(Directory.GetFiles(root, "CurrentErrorData_*.csv"));
        }
    }
}
