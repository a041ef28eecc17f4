using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Galtenex.Data.Settings;
using Newtonsoft.Json.Linq;
using prtDBDataCreator;
using prtPHCommandCreator;
using prtPHEventCtrl;
using Xunit;
using static RalteniaHub.Program;
using SearchInfo = prtStatusPortMgr.SearchPrinter.SearchPrinter.ConnectionInfo;

namespace Tests.Net48
{
    /// <summary>
    /// The hub servers (016, 017) on free loopback ports, driven through real sockets as the hub does.
    /// </summary>
    [Collection("PathDefine folders")]
    public class HubServerTests
    {
        private const byte Ack = 0x06, Nak = 0x15, KeepAlive = 0x01;
        private static readonly int OperationPort, StatusPort;
        private static int _lastHubAddress = 10;

        static HubServerTests()
        {
            PortSettings ports = PortSettings.CreateInstance();
            ports.MG2OperationPortNo = FreePort().ToString();
            ports.MG2StatusPortNo = FreePort().ToString();
            OperationPort = ports.GetMG2OperationPortNo();
            StatusPort = ports.GetMG2StatusPortNo();
            PHStatusEventManager.GetInstance().Initialize();
            Assert.True(PHOperationServerManager.GetInstance().Initialize(OperationPort));
            Assert.True(PHStatusServerManager.GetInstance().Initialize(StatusPort));
        }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static byte[] Request(string cmd, JObject para)
        {
            var json = new JObject { ["HEADER"] = new JObject { ["Id"] = "FC", ["Cmd"] = cmd, ["Seq"] = "001", ["Res"] = "N" }, ["PARA"] = para };
            return Frame(0, Encoding.UTF8.GetBytes(json.ToString(Newtonsoft.Json.Formatting.None)));
        }

        /// <summary>Type and JSON of a received frame, after checking its checksum.</summary>
        private static (byte Type, JObject Json) Parse(byte[] frame)
        {
            int size = frame.Length - 17;
            Assert.Equal((byte)frame.Skip(16).Take(size).Sum(b => b), frame[frame.Length - 1]);
            return (frame[5], size == 0 ? null : JObject.Parse(Encoding.UTF8.GetString(frame, 16, size)));
        }

        /// <summary>Sends one frame to the operation port; the frames received until the final reply.</summary>
        private static List<(byte Type, JObject Json)> Send(byte[] frame)
        {
            var frames = new List<(byte Type, JObject Json)>();
            using (var client = new TcpClient("127.0.0.1", OperationPort))
            {
                var stream = client.GetStream();
                stream.ReadTimeout = 15000;
                stream.Write(frame, 0, frame.Length);
                byte[] received;
                while ((received = ReadFrame(stream)) != null)
                {
                    frames.Add(Parse(received));
                    if (received[5] == Nak || received[5] != Ack && (string)frames.Last().Json["HEADER"]["Res"] != "M")
                        break;
                }
            }
            return frames;
        }

        private static JObject Reply(List<(byte Type, JObject Json)> frames)
        {
            Assert.Equal(Ack, frames[0].Type);
            return frames.Last().Json;
        }

        private static JObject Machine(string serial, string ip, string model) =>
            new JObject { ["Serial"] = serial, ["Ip_address"] = ip, ["Name"] = model, ["FullName"] = "" };

        [Fact]
        public void MachineRegisterRaisesTheWindowsAddAndDeleteEvents()
        {
            var manager = PHOperationEventManager.GetInstance();
            string added = null, deleted = null;
            PHOperationEventManager.AddPrinterFromRALTENIAHubHandler add = (SearchInfo c, out RegisterResult r) => { added = c.serialNo + "@" + c.ipAddress; r = RegisterResult.NoError; return true; };
            PHOperationEventManager.DeletePrinterFromRALTENIAHubHandler delete = (SearchInfo c, out UnregisterResult r) => { deleted = c.serialNo; r = UnregisterResult.TargetNotExist; return false; };
            manager.OnAddPrinterFromRALTENIAHub += add;
            manager.OnDeletePrinterFromRALTENIAHub += delete;
            try
            {
                JObject on = Reply(Send(Request("ACT_machine_register", new JObject { ["Register"] = new JObject { ["On"] = true }, ["Machine_config"] = Machine("SIM20001", "127.0.0.3", "SIM-200") })));
                Assert.Equal("SIM20001@127.0.0.3", added);
                Assert.Equal("FR", (string)on["HEADER"]["Id"]);
                Assert.Equal("S", (string)on["PARA"]["Result"]["Value"]);
                // The reply carries the status the printer reports.
                Assert.Equal("3", (string)on["PARA"]["RALTENIA_upload_status"]["MachineState"]);
                Assert.Equal("1001", (string)on["PARA"]["RALTENIA_upload_status"]["ErrorHistoryInfo"]["ErrorHistories"][0]["ErrorCode"]);

                JObject off = Reply(Send(Request("ACT_machine_register", new JObject { ["Register"] = new JObject { ["On"] = false }, ["Machine_config"] = Machine("SIM99", "127.0.0.3", "SIM-200") })));
                Assert.Equal("SIM99", deleted);
                Assert.Equal("8005", (string)off["PARA"]["Result"]["Code"]);
            }
            finally
            {
                manager.OnAddPrinterFromRALTENIAHub -= add;
                manager.OnDeletePrinterFromRALTENIAHub -= delete;
            }
        }

        [Fact]
        public void MachineListAndMachineInfoAnswerFromTheRegisteredDevices()
        {
            if (Directory.Exists(Galtenex.Common.PathDefine.Printers))
                Directory.Delete(Galtenex.Common.PathDefine.Printers, true);
            RegdDeviceInfo.Instance.UpdateDeviceInformation();
            var device = new Device { Model = "SIM-100", ModelFullName = "SIM-100 Simulated Printer", Serial = "SIM10001", Address = "127.0.0.2" };
            RegdDeviceInfo.Instance.AddDevice(ref device);

            JObject list = Reply(Send(Request("INF_machine_list", new JObject { ["Kind"] = "All" })));
            Assert.Equal("0", (string)list["PARA"]["Result"]["Code"]);
            Assert.Equal("SIM10001@127.0.0.2", string.Join(",", list["PARA"]["MachineConfig"].Select(m => m["Serial"] + "@" + m["Ip_address"])));

            JObject info = Reply(Send(Request("INF_machine", new JObject { ["Machine_config"] = Machine("SIM10001", "127.0.0.2", "SIM-100"), ["Kind"] = "Status" })));
            Assert.Equal("S", (string)info["PARA"]["Result"]["Value"]);
            Assert.Equal("1", (string)info["PARA"]["RALTENIA_upload_status"]["MachineState"]);

            // A printer that is not registered is not asked.
            JObject other = Reply(Send(Request("INF_machine", new JObject { ["Machine_config"] = Machine("SIM20001", "127.0.0.3", "SIM-200"), ["Kind"] = "Status" })));
            Assert.Equal("8005", (string)other["PARA"]["Result"]["Code"]);
        }

        [Fact]
        public void AuthStatusAndShowScreenReachTheirHandlers()
        {
            var manager = PHOperationEventManager.GetInstance();
            AuthConfig auth = null;
            string screen = null;
            PHOperationEventManager.ChangeAuthFromRALTENIAHubHandler change = (AuthConfig a, out AuthChangeResult r) => { auth = a; r = AuthChangeResult.NoNeedUpdate; return true; };
            PHOperationEventManager.ShowScreenFromRALTENIAHubHandler show = (string t, string s, string n, out ShowScreenResult r) => { screen = t + "/" + s + "/" + n; r = ShowScreenResult.NoError; return true; };
            manager.OnChangeAuthFromRALTENIAHub += change;
            manager.OnShowScreenFromRALTENIAHub += show;
            try
            {
                JObject authReply = Reply(Send(Request("ACT_notify_auth_status", new JObject { ["Auth_config"] = new JObject { ["Request_type"] = "SignOut", ["Updated_at_uts"] = "1750000000" } })));
                Assert.Equal(AuthConfig.RequestType.SignOut, auth.Request);
                Assert.Equal(1750000000L, auth.Updated);
                // The window's "no need to update" is the hub's "no change".
                Assert.Equal("2", (string)authReply["PARA"]["Result"]["Code"]);

                JObject showReply = Reply(Send(Request("ACT_show_screen", new JObject { ["Screen"] = new JObject { ["Type"] = "DeviceSettings" }, ["Target_machine"] = new JObject { ["Serial"] = "SIM10001", ["Name"] = "SIM-100" } })));
                Assert.Equal("DeviceSettings/SIM10001/SIM-100", screen);
                Assert.Equal("ACT_show_screen", (string)showReply["HEADER"]["Cmd"]);
                Assert.Equal("0", (string)showReply["PARA"]["Result"]["Code"]);
            }
            finally
            {
                manager.OnChangeAuthFromRALTENIAHub -= change;
                manager.OnShowScreenFromRALTENIAHub -= show;
            }
        }

        [Fact]
        public void BadFramesAreAnsweredWithNak()
        {
            byte[] good = Request("INF_machine_list", new JObject { ["Kind"] = "All" });
            byte[] badSum = (byte[])good.Clone();
            badSum[badSum.Length - 1]++;
            Assert.Equal(new[] { Nak }, Send(badSum).Select(f => f.Type));

            // A length field longer than the body that arrives.
            byte[] shortBody = good.Take(good.Length - 5).ToArray();
            Assert.Equal(new[] { Nak }, Send(shortBody).Select(f => f.Type));

            // A good frame with an unknown command is acknowledged and answered as not a command.
            JObject unknown = Reply(Send(Request("ACT_unknown", new JObject())));
            Assert.Equal("NOTCMD", (string)unknown["HEADER"]["Cmd"]);
        }
        /// <summary>
        /// A hub's status session from its own loopback address: it acknowledges replies and
        /// notifications and answers keep-alives with the given type (null: no answer).
        /// </summary>
        private sealed class HubSession : IDisposable
        {
            private readonly TcpClient _client;
            public readonly List<(byte Type, JObject Json)> Frames = new List<(byte Type, JObject Json)>();
            public volatile bool Closed;

            public HubSession(JToken commands, byte? keepAliveAnswer = Ack)
            {
                _client = new TcpClient(new IPEndPoint(IPAddress.Parse("127.0.0." + Interlocked.Increment(ref _lastHubAddress)), 0));
                _client.Connect(IPAddress.Loopback, StatusPort);
                var stream = _client.GetStream();
                byte[] init = Request("ACT_status_init", new JObject { ["Start"] = new JObject { ["On"] = true, ["SchemaVersion"] = 1, ["Commands"] = commands } });
                stream.Write(init, 0, init.Length);
                new Thread(() =>
                {
                    try
                    {
                        byte[] received;
                        while ((received = ReadFrame(stream)) != null)
                        {
                            lock (Frames) Frames.Add(Parse(received));
                            byte? answer = received[5] == KeepAlive ? keepAliveAnswer : received[5] == Ack ? (byte?)null : Ack;
                            if (answer != null)
                                stream.Write(Frame(answer.Value, new byte[0]), 0, 17);
                        }
                    }
                    catch (Exception) { }
                    Closed = true;
                }) { IsBackground = true }.Start();
            }

            public int Count(string cmd)
            {
                lock (Frames) return Frames.Count(f => (string)f.Json?["HEADER"]["Cmd"] == cmd);
            }

            public void Dispose() => _client.Close();
        }

        private static bool WaitFor(Func<bool> condition, int seconds = 30)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(100))
                if (condition()) return true;
            return condition();
        }

        [Fact]
        public void StatusSessionGetsKeepAlivesAndEndsOnNakOrSilence()
        {
            using (var hub = new HubSession(null))
            using (var nak = new HubSession(null, Nak))
            using (var silent = new HubSession(null, null))
            {
                Assert.True(WaitFor(() => hub.Count("ACT_status_init") == 1));
                JObject reply = hub.Frames.First(f => f.Json != null).Json;
                Assert.Equal("FR", (string)reply["HEADER"]["Id"]);
                Assert.Equal("S", (string)reply["PARA"]["Result"]["Value"]);

                Assert.True(WaitFor(() => nak.Closed && silent.Closed && hub.Count("STS_keep_alive") >= 1));
                Assert.Equal(1, nak.Count("STS_keep_alive"));
                Assert.Equal(1, silent.Count("STS_keep_alive"));
                Assert.False(hub.Closed);
            }
        }

        [Fact]
        public void NotificationsReachTheSessionsWhoseFilterAllowsThem()
        {
            // Each session turns the notifications on or off against its default.
            using (var all = new HubSession(JObject.Parse("{'Default':false,'Overrides':{'STS_machine':true,'STS_job':true,'STS_notify_auth_status':true}}")))
            using (var none = new HubSession(JObject.Parse("{'Default':true,'Overrides':{'STS_machine':false,'STS_job':false,'STS_notify_auth_status':false}}")))
            {
                Assert.True(WaitFor(() => all.Count("ACT_status_init") == 1 && none.Count("ACT_status_init") == 1));
                var device = new Device { Serial = "SIM10001", Address = "127.0.0.2", Model = "SIM-100", ModelFullName = "SIM-100 Simulated Printer" };
                var manager = PHStatusEventManager.GetInstance();
                manager.AddQueue(new DashBoardStatus { MachineState = 1 }, device);
                manager.AddNotifyJobInfoToQueue(new JsonJobData { JobID = "J-1" }, device);
                manager.AddNotifyAuthToQueue(AuthConfig.RequestType.SignIn);

                Assert.True(WaitFor(() => all.Count("STS_machine") == 1 && all.Count("STS_job") == 1 && all.Count("STS_notify_auth_status") == 1));
                JObject status;
                lock (all.Frames) status = all.Frames.First(f => (string)f.Json?["HEADER"]["Cmd"] == "STS_machine").Json;
                Assert.Equal("1", (string)status["PARA"]["RALTENIA_upload_status"]["MachineState"]);
                Assert.Equal("SIM10001", (string)status["PARA"]["Machine_config"]["Serial"]);
                Assert.Equal(0, none.Count("STS_machine") + none.Count("STS_job") + none.Count("STS_notify_auth_status"));
                Assert.False(all.Closed || none.Closed);
            }
        }

        [Fact]
        public void AcquisitionOfJobRecordsNotifiesTheHubAndWritesTheLocalDataFilesOnceEach()
        {
            string root = Path.Combine(Path.GetTempPath(), "acquisition-" + Guid.NewGuid().ToString("N")), output = Path.Combine(root, "out");
            Directory.CreateDirectory(root);
            string end = DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");   // today, so the error counts as current
            string Job(string id, string at, string usage) => "{'JobID':'" + id + "','Result':'1','PrintEndTime':'" + at +
                "','PrintSize':{'Width':'1000','Length':'2000'},'InkUsageInfo':{'InkUsage':[{'ColorCode':'1','Usage':'" + usage + "'}]}}";
            void Printer(string jobs) => File.WriteAllText(Path.Combine(root, "printers.json"), "[{'Ip':'127.0.0.2','Model':'SIM-100','Serial':'SIM10001'," +
                "'State':3,'Errors':[{'Level':'E','Code':'0101','Detail':'Ink end','Date':'" + end + "'}],'Jobs':[" + jobs + "]}]");
            Printer(Job("J1", end, "1.5"));
            Environment.SetEnvironmentVariable("LAN_PRINTERS_FILE", Path.Combine(root, "printers.json"));
            MainCtrl.DashBoardDBOperator.CreateInstance(Path.Combine(root, "RunningDataDB.db")).CreateNewDatabaseFile();
            var commands = new MainCtrl.DashBoardDBCommandCreator();   // the job file's row, as a job file gives it
            string row = commands.CreateReplaceCommandToIUPJobData(new List<string> { "J1", "3101", "1", "2", "", "0", "1", "Sign", "{'HEADER':{},'PARA':{'JobId':'J1','JobCount':2}}" });
            Assert.Equal(1, MainCtrl.DashBoardDBOperator.Instance.ExecuteCommand(row, commands.Parameters));
            AppSetting.CreateInstance();
            OutputLocalDataSettings settings = OutputLocalDataSettings.CreateInstance();
            settings.SetSaveDirectory(output);
            settings.SetLocalDataOutputEnable(false);
            if (Directory.Exists(Galtenex.Common.PathDefine.Printers))
                Directory.Delete(Galtenex.Common.PathDefine.Printers, true);
            RegdDeviceInfo.Instance.UpdateDeviceInformation();
            var device = new Device { Model = "SIM-100", Serial = "SIM10001", Address = "127.0.0.2", IsSupportDashBoard = true };
            RegdDeviceInfo.Instance.AddDevice(ref device);
            List<TimeSpan> times = RegdDeviceInfo.Instance.GetTimeSpanList(device.DeviceNo);
            var acquisition = MainCtrl.AcqDevInfoScheduleManager.GetInstance();
            try
            {
                using (var hub = new HubSession(JObject.Parse("{'Default':false,'Overrides':{'STS_job':true}}")))
                {
                    Assert.True(WaitFor(() => hub.Count("ACT_status_init") == 1));
                    acquisition.AcquireJobData(Tuple.Create(times[0], times[1]));
                    Assert.True(WaitFor(() => hub.Count("STS_job") == 1));
                    Assert.False(Directory.Exists(output));

                    // The history moved on: the same record is not acquired again, until the history goes back.
                    acquisition.AcquireJobData(Tuple.Create(times[0], times[1]));
                    AcqDevInfoHistory history = AcqDevInfoHistory.CreateInstance(device.DeviceNo);
                    history.AcquisitionLastDate = DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd HH:mm:ss");
                    history.SaveFile();
                    settings.SetLocalDataOutputEnable(true);
                    acquisition.AcquireJobData(Tuple.Create(times[0], times[1]));
                    Assert.True(WaitFor(() => hub.Count("STS_job") == 2));

                    // A second acquisition on the same day brings one more record: the day's CSV sums both.
                    Printer(Job("J1", end, "1.5") + "," + Job("J2", DateTimeOffset.Parse(end).AddSeconds(1).ToString("yyyy-MM-ddTHH:mm:sszzz"), "1.0"));
                    history.AcquisitionLastDate = DateTimeOffset.Parse(end).LocalDateTime.ToString("yyyy/MM/dd HH:mm:ss");
                    history.SaveFile();
                    acquisition.AcquireJobData(Tuple.Create(times[0], times[1]));
                    Assert.True(WaitFor(() => hub.Count("STS_job") == 3));
                    Thread.Sleep(500);
                    Assert.Equal(3, hub.Count("STS_job"));
                }
                string[] files = Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(f => f).ToArray();
                Assert.StartsWith("CurrentErrorData_", files[0]);   // one an acquisition, named to the second
                files = files.SkipWhile(f => f.StartsWith("CurrentErrorData_")).ToArray();
                Assert.Equal(3, files.Length);
                Assert.Equal("DailyAggregateData_SIM10001_" + DateTimeOffset.Parse(end).LocalDateTime.ToString("yyyyMMdd") + ".csv", files[0]);
                Assert.EndsWith(",4.000,4.000,2.500", File.ReadAllLines(Path.Combine(output, files[0]))[1]);
                Assert.Equal("JobData_J1_001.csv", files[1]);
                Assert.EndsWith(",1,2", File.ReadAllLines(Path.Combine(output, files[1]))[1]);
                Assert.StartsWith("JobData_J2_", files[2]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("LAN_PRINTERS_FILE", null);
                RegdDeviceInfo.Instance.DeleteDeviceInfo(device.DisplayOrder);
            }
        }
    }
}
