using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Galtenex.Common;
using Galtenex.Data.Settings;
using Galtenex.UI;
using Galtenex.UI.Tools;
using Newtonsoft.Json.Linq;
using prtPHCommandCreator;
using prtPHEventCtrl;
using Xunit;
using static RalteniaHub.Program;
using ConnectionInfo = prtStatusPortMgr.SearchPrinter.SearchPrinter.ConnectionInfo;

namespace Tests.Net48
{
    /// <summary>
    /// The tests on PathDefine's folders run alone: their windows and dialogs would otherwise meet the other collections'
    /// (Dialogs.Run closes every modal form of the process).
    /// </summary>
    [CollectionDefinition("PathDefine folders", DisableParallelization = true)]
    public class PathDefineFolders { }

    /// <summary>
    /// RALTENIA Up: its start run as its users run it (mono, /h, under Xvfb), and the main window's hub jobs driven
    /// through the window's own handlers (the printers of stubs/LanPrinters).
    /// </summary>
    [Collection("PathDefine folders")]
    public class RalteniaUpTests
    {
        public RalteniaUpTests()
        {
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Path.GetTempPath(), "printers-tests"));
            if (Directory.Exists(PathDefine.Printers))
                Directory.Delete(PathDefine.Printers, true);
            RegdDeviceInfo.Instance.UpdateDeviceInformation();
            Directory.CreateDirectory(PathDefine.Configs);
            AppSetting.CreateInstance();
            CloudSettings.CreateInstance();
            // A start from the hub: the window asks for no sign-in and no printer search.
            Directory.CreateDirectory(Path.GetDirectoryName(MainCtrl.PathDefine.RALTENIAHubInfoFile));
            File.WriteAllText(MainCtrl.PathDefine.RALTENIAHubInfoFile, "{}");
        }

        private static byte[] Request(string cmd, JObject para) =>
            Frame(0, Encoding.UTF8.GetBytes(new JObject { ["HEADER"] = new JObject { ["Id"] = "FC", ["Cmd"] = cmd, ["Seq"] = "001", ["Res"] = "N" }, ["PARA"] = para }
                .ToString(Newtonsoft.Json.Formatting.None)));

        private static JObject Json(byte[] frame) => frame.Length <= 17 ? null : JObject.Parse(Encoding.UTF8.GetString(frame, 16, frame.Length - 17));

        /// <summary>Runs the action on an STA thread that owns the window, as the program's UI thread does.</summary>
        private static void OnUiThread(Action<PrinterManageDialog> action)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                var form = new PrinterManageDialog();
                var manager = PHOperationEventManager.GetInstance();
                try { action(form); }
                catch (Exception ex) { failure = ex; }
                finally
                {
                    manager.OnAddPrinterFromRALTENIAHub -= form.AddPrinterFromRALTENIAHub;
                    manager.OnDeletePrinterFromRALTENIAHub -= form.DeletePrinterFromRALTENIAHub;
                    manager.OnChangeAuthFromRALTENIAHub -= form.ChangeAuthFromRALTENIAHub;
                    manager.OnShowScreenFromRALTENIAHub -= form.ShowScreenFromRALTENIAHub;
                    form.Dispose();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000));
            if (failure != null)
                throw new Exception("on the UI thread", failure);
        }

        internal static T Field<T>(Form form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        private static ListView PrinterList(PrinterManageDialog form) => Field<ListView>(form, "listViewPrinterList");

        /// <summary>Answers each message box the window opens while the returned timer runs, with the button of that text (their messages go to answered).</summary>
        internal static System.Windows.Forms.Timer AnswerMessageBoxes(Form form, string button, List<string> answered = null)
        {
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form && !f.InvokeRequired && f.Visible).ToList())
                {
                    answered?.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box));
                    box.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button)?.PerformClick();
                }
            };
            answer.Start();
            return answer;
        }

        private static object Call(PrinterManageDialog form, string method, params object[] args) =>
            typeof(PrinterManageDialog).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

        private static ConnectionInfo Sim100() => new ConnectionInfo { modelName = "SIM-100", serialNo = "SIM10001", ipAddress = "127.0.0.2" };

        [Fact]
        public void StartServesTheHubOnTheConfiguredPortsTakesJobsAndAcquiresStatus()
        {
            // The program as installed: its folder, with Configs and Resources beside it, and its own ProgramData.
            string root = Path.Combine(Path.GetTempPath(), "raltenia-up-start");
            if (Directory.Exists(root))
                Directory.Delete(root, true);
            string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../RALTENIAUp/bin"));
            foreach (string file in new[] { "Debug", "Resources" }.SelectMany(dir => Directory.GetFiles(Path.Combine(built, dir), "*", SearchOption.AllDirectories)))
            {
                string target = Path.Combine(root, file.Substring(built.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            PortSettings ports = PortSettings.CreateInstance();
            int operationPort = HubServerTests.FreePort(), statusPort = HubServerTests.FreePort();
            ports.MG2OperationPortNo = operationPort.ToString();
            ports.MG2StatusPortNo = statusPort.ToString();
            ports.SaveFile();
            Directory.CreateDirectory(Path.Combine(root, "Configs"));
            File.Copy(Path.Combine(PathDefine.Configs, "PortSettings"), Path.Combine(root, "Configs", "PortSettings"), true);
            string programData = Path.Combine(root, "ProgramData"), work = Path.Combine(programData, "Galtenex", "RALTENIAUp");
            Directory.CreateDirectory(Path.Combine(programData, "Galtenex", "RALTENIAHub"));
            File.WriteAllText(Path.Combine(programData, "Galtenex", "RALTENIAHub", "RALTENIAHubInfo.json"), "{}");

            var start = new ProcessStartInfo("mono", Path.Combine(root, "Debug", "RALTENIAUp.exe") + " /h") { UseShellExecute = false };
            start.EnvironmentVariables["ProgramData"] = programData;
            using (Process program = Process.Start(start))
            {
                try
                {
                    var deadline = DateTime.Now.AddSeconds(60);
                    TcpClient client = null;
                    while (client == null)
                    {
                        try { client = new TcpClient("127.0.0.1", operationPort); }
                        catch (SocketException) { Assert.True(DateTime.Now < deadline, "operation port not listening"); Thread.Sleep(500); }
                    }

                    // ACT_machine_register reaches the window, which registers the simulated printer.
                    using (client)
                    {
                        NetworkStream stream = client.GetStream();
                        stream.ReadTimeout = 30000;
                        byte[] frame = Request("ACT_machine_register", new JObject
                        {
                            ["Register"] = new JObject { ["On"] = true },
                            ["Machine_config"] = new JObject { ["Serial"] = "SIM10001", ["Ip_address"] = "127.0.0.2", ["Name"] = "SIM-100", ["FullName"] = "" },
                        });
                        stream.Write(frame, 0, frame.Length);
                        Assert.Equal(0x06, ReadFrame(stream)[5]);
                        JObject reply;
                        while ((string)(reply = Json(ReadFrame(stream)))["HEADER"]["Res"] == "M")
                            Assert.True(DateTime.Now < deadline.AddSeconds(60), "registration not answered");
                        Assert.Equal("S", (string)reply["PARA"]["Result"]["Value"]);
                    }
                    Assert.Contains("SIM10001", File.ReadAllText(Path.Combine(root, "Printers", "DeviceRegisterList")));

                    // A status session gets the printer's STS_machine from the acquisition.
                    using (var session = new TcpClient("127.0.0.1", statusPort))
                    {
                        NetworkStream stream = session.GetStream();
                        stream.ReadTimeout = 30000;
                        byte[] frame = Request("ACT_status_init", new JObject { ["Start"] = new JObject { ["On"] = true } });
                        stream.Write(frame, 0, frame.Length);
                        var commands = new List<string>();
                        while (!commands.Contains("STS_machine"))
                        {
                            Assert.True(DateTime.Now < deadline.AddSeconds(120), "no STS_machine");
                            byte[] received = ReadFrame(stream);
                            JObject json = Json(received);
                            if (json == null) continue;
                            commands.Add((string)json["HEADER"]["Cmd"]);
                            if ((string)json["HEADER"]["Id"] == "FN")
                                stream.Write(Frame(0x06, new byte[0]), 0, 17);
                        }
                    }

                    // A job file dropped into the job folder becomes a row of iup_job_data. It is
                    // written beside the folder and moved in whole, so the watcher never reads it half written.
                    string job = Path.Combine(work, "ExtJobReceive", "job1.json");
                    File.WriteAllText(Path.Combine(work, "job1.json"), "{\"HEADER\":{\"Id\":\"FC\",\"Cmd\":\"IUP_JOBDATA\",\"Seq\":\"1\",\"Res\":\"N\"},\"PARA\":{\"JobId\":\"J1\",\"ApplicationCode\":\"3101\",\"ProductCount\":2,\"JobCount\":1,\"StartDateTime\":\"2026-01-02T03:04:05+09:00\",\"MediaThickness\":0.5,\"ProductClass\":1,\"ProductName\":\"Sign\"}}");
                    File.Move(Path.Combine(work, "job1.json"), job);
                    for (int i = 0; i < 40 && File.Exists(job); i++)
                        Thread.Sleep(250);
                    Assert.False(File.Exists(job));
                    var db = MainCtrl.DashBoardDBOperator.CreateInstance(Path.Combine(work, "RunningDataDB.db"));
                    Assert.Equal("J1", db.ExecuteScalar("select JobId from iup_job_data"));
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message + "\nRALTENIA Up's log:\n" + string.Join("\n", Directory.GetFiles(root, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText)), ex);
                }
                finally
                {
                    program.Kill();
                }
            }
        }

        [Fact]
        public void HubAddAndDeleteChangeTheRegisteredPrintersAndTheList()
        {
            OnUiThread(form =>
            {
                Assert.True(form.AddPrinterFromRALTENIAHub(Sim100(), out RegisterResult added));
                Assert.Equal(RegisterResult.NoError, added);
                Assert.Equal("SIM-100 Simulated Printer", RegdDeviceInfo.Instance.GetDeviceBySerial("SIM10001").ModelFullName);
                Assert.Equal("SIM10001", PrinterList(form).Items.Cast<ListViewItem>().Single().SubItems[3].Text);

                Assert.True(form.DeletePrinterFromRALTENIAHub(Sim100(), out UnregisterResult deleted));
                Assert.Equal(UnregisterResult.NoError, deleted);
                Assert.Null(RegdDeviceInfo.Instance.GetDeviceBySerial("SIM10001"));
                Assert.Empty(PrinterList(form).Items);
                RegdDeviceInfo.Instance.UpdateDeviceInformation();
                Assert.Equal(0, RegdDeviceInfo.Instance.GetDeviceCount());

                Assert.False(form.DeletePrinterFromRALTENIAHub(Sim100(), out deleted));
                Assert.Equal(UnregisterResult.TargetNotExist, deleted);
            });
        }

        [Fact]
        public void HubAddRefusesADuplicateAFullListAndAnUnsupportedPrinter()
        {
            int max = AppSetting.Instance.MaxRegisteredPrinters;
            OnUiThread(form =>
            {
                Assert.True(form.AddPrinterFromRALTENIAHub(Sim100(), out _));
                Assert.False(form.AddPrinterFromRALTENIAHub(Sim100(), out RegisterResult result));
                Assert.Equal(RegisterResult.DuplicatePrinter, result);

                var absent = new ConnectionInfo { modelName = "SIM-900", serialNo = "SIM90001", ipAddress = "127.0.0.9" };
                Assert.False(form.AddPrinterFromRALTENIAHub(absent, out result));
                Assert.Equal(RegisterResult.UnsupportModel, result);

                AppSetting.Instance.MaxRegisteredPrinters = 1;
                try
                {
                    var sim200 = new ConnectionInfo { modelName = "SIM-200", serialNo = "SIM20001", ipAddress = "127.0.0.3" };
                    Assert.False(form.AddPrinterFromRALTENIAHub(sim200, out result));
                    Assert.Equal(RegisterResult.ExceedMaxPrinterCount, result);
                }
                finally
                {
                    AppSetting.Instance.MaxRegisteredPrinters = max;
                }
                Assert.Equal(1, RegdDeviceInfo.Instance.GetDeviceCount());
            });
        }

        [Fact]
        public void DeletingTheSelectedPrinterRemovesItFromTheRegisterAndTheList()
        {
            OnUiThread(form =>
            {
                Assert.True(form.AddPrinterFromRALTENIAHub(Sim100(), out _));
                Assert.NotEqual(IntPtr.Zero, PrinterList(form).Handle);
                PrinterList(form).Items[0].Selected = true;
                Call(form, "RemovePrinters");
                Assert.True((bool)Call(form, "CreateDeviceRegisterInfo"));
                Assert.Empty(PrinterList(form).Items);
                RegdDeviceInfo.Instance.UpdateDeviceInformation();
                Assert.Null(RegdDeviceInfo.Instance.GetDeviceBySerial("SIM10001"));
            });
        }

        [Fact]
        public void HubSignInNeedsConsentAndShowScreenChecksItsRequest()
        {
            CloudSettings.Instance.ConsentFormAgreed = false;
            OnUiThread(form =>
            {
                // The consent dialog is closed without agreeing: no sign-in, consent still not given.
                var closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) => { foreach (var dialog in Application.OpenForms.OfType<ConsentFormDialog>().ToList()) dialog.Close(); };
                closer.Start();
                Assert.True(AuthConfig.TryParse("SignIn", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), out AuthConfig signIn));
                Assert.False(form.ChangeAuthFromRALTENIAHub(signIn, out AuthChangeResult authResult));
                closer.Stop();
                Assert.Equal(AuthChangeResult.InternalError, authResult);
                Assert.False(CloudSettings.Instance.ConsentFormAgreed);
                Assert.False(MainCtrl.CloudAuthenticationManager.GetInstance().IsAuthenticated());

                Assert.False(form.ShowScreenFromRALTENIAHub("", "SIM10001", "", out ShowScreenResult shown));
                Assert.Equal(ShowScreenResult.InvalidParameter, shown);
                Assert.False(form.ShowScreenFromRALTENIAHub("RALTENIAUp_Other", "SIM10001", "", out shown));
                Assert.Equal(ShowScreenResult.UnsupportedScreenType, shown);
                Assert.False(form.ShowScreenFromRALTENIAHub("RALTENIAUp_DeviceSetting", "SIM10001", "", out shown));
                Assert.Equal(ShowScreenResult.InternalError, shown);
            });
        }

        [Fact]
        public void ReloadWhenSignedInAsksOnlyAboutPrintersAnotherPcUploadsAndShowsTheAccount()
        {
            RalteniaUpDialogTests.AtTheCloud(() =>
            {
                // The program's database, as its start makes it (a registration makes none then).
                Directory.CreateDirectory(Path.GetDirectoryName(MainCtrl.CommonConst.RunningDataDBPath));
                MainCtrl.DashBoardDBOperator.CreateInstance(MainCtrl.CommonConst.RunningDataDBPath).CreateNewDatabaseFile(true);
                Assert.Matches("^[0-9A-F]{12}$", MainCtrl.NetworkUtility.GetDeviceCodeFromDB());
                OnUiThread(form =>
                {
                    var sim200 = new ConnectionInfo { modelName = "SIM-200", serialNo = "SIM20001", ipAddress = "127.0.0.3" };
                    Assert.True(form.AddPrinterFromRALTENIAHub(Sim100(), out _) && form.AddPrinterFromRALTENIAHub(sim200, out _));
                    var account = MainCtrl.CloudAuthenticationManager.GetInstance();
                    Assert.True(account.TrySignIn("user@example.com", "pw", false));
                    // Another PC asked about both printers first: it uploads their data.
                    foreach (string serial in new[] { "SIM10001", "SIM20001" })
                        Assert.True(MainCtrl.WebAPIs.CheckPriorityUpload(new MainCtrl.AuthorizationHeader("key", "user@example.com", "pw"),
                            account.GetStoredAuthOrganizaionId(), serial, "0000AAAA0000", out _));
                    var asked = new List<string>();
                    using (AnswerMessageBoxes(form, "No", asked))
                        Call(form, "btnReload_Click", null, EventArgs.Empty);
                    // A box a printer, each with the question once and its own printer alone.
                    string question = asked[0].Substring(0, asked[0].IndexOf('['));
                    Assert.Equal(new[] { question + "[SIM-100 Simulated Printer_SIM10001]" + Environment.NewLine, question + "[SIM-200 Simulated Printer_SIM20001]" + Environment.NewLine }, asked);
                    RegdDeviceInfo.Instance.UpdateDeviceInformation();
                    Assert.False(RegdDeviceInfo.Instance.GetDeviceBySerial("SIM10001").IsPriorityUpload);
                    Assert.False(RegdDeviceInfo.Instance.GetDeviceBySerial("SIM20001").IsPriorityUpload);
                    Assert.All(RegdDeviceInfo.Instance.GetDeviceRegisterList().Devices, d => Assert.False(d.IsNeedWarningMultipleRegister));
                    Assert.Equal("user@example.com", Field<Label>(form, "lblSignInStatus").Text);
                    Assert.Equal("Sign out", Field<LinkLabel>(form, "linkSignInStatus").Text);
                });
            });
        }

        [Fact]
        public void SignOutForgetsTheAccountAndUploadsFromEveryPrinterAgain()
        {
            RalteniaUpDialogTests.AtTheCloud(() =>
            {
                OnUiThread(form =>
                {
                    Assert.True(form.AddPrinterFromRALTENIAHub(Sim100(), out _));
                    RegdDeviceInfo.Instance.UpdateIsDeletedPrinterAll(true);
                    Assert.True(MainCtrl.CloudAuthenticationManager.GetInstance().TrySignIn("user@example.com", "pw", false));
                    using (AnswerMessageBoxes(form, "OK"))
                        Call(form, "linklblSignInStatus_LinkClicked", null, null);
                    Assert.False(MainCtrl.CloudAuthenticationManager.GetInstance().IsAuthenticated());
                    RegdDeviceInfo.Instance.UpdateDeviceInformation();
                    Device device = RegdDeviceInfo.Instance.GetDeviceBySerial("SIM10001");
                    Assert.True(device.IsPriorityUpload);
                    Assert.False(device.IsDeletedPrinter);
                    Assert.Equal("Not signed in", Field<Label>(form, "lblSignInStatus").Text);
                    Assert.Equal("Sign in", Field<LinkLabel>(form, "linkSignInStatus").Text);
                });
            });
        }

        [Fact]
        public void QuitFromTheTrayEndsTheProgramsMessageLoop()
        {
            OnUiThread(form =>
            {
                var quit = new System.Windows.Forms.Timer { Interval = 500 };
                quit.Tick += (s, e) => { quit.Stop(); Call(form, "TasktrayContext_Quit", null, EventArgs.Empty); };
                quit.Start();
                Application.Run(form);
                Assert.True(form.IsDisposed || !form.Visible);
            });
        }
    }
}
