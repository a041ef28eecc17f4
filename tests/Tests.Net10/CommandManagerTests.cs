using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using CommandManager;
using MainCtrl;
using MQTTnet;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Net10;

/// <summary>
/// RALTENIA Up (its net48 build under Mono, with one registered simulated printer) on free loopback ports, as the README
/// starts it; TelsaTec's SystemConfig points at them.
/// </summary>
public sealed class RalteniaUpHub : IDisposable
{
    public const string Serial = "SIM10001", PrinterName = "SIM-100";
    readonly Process _raltenia;

    public RalteniaUpHub(TelsaTecStart start)
    {
        string repo = Repo();
        string exe = Path.Combine(repo, "RALTENIAUp/bin/Debug/RALTENIAUp.exe");
        Assert.True(File.Exists(exe), $"RALTENIA Up's build {exe} is missing: build RALTENIAUp/RALTENIAUp.csproj first");

        string hub = Path.Combine(start.Root, "raltenia");
        CopyFolder(Path.GetDirectoryName(exe), Path.Combine(hub, "bin"));
        Directory.CreateDirectory(Path.Combine(hub, "Configs"));
        Directory.CreateDirectory(Path.Combine(hub, "Printers"));
        int operation = FreePort(), status = FreePort();
        File.WriteAllText(Path.Combine(hub, "Configs/PortSettings"), "<PortSettings><ReceivablePortNo>11112</ReceivablePortNo>" +
            $"<MG2OperationPortNo>{operation}</MG2OperationPortNo><MG2StatusPortNo>{status}</MG2StatusPortNo></PortSettings>");
        File.WriteAllText(Path.Combine(hub, "Printers/DeviceRegisterList"), "<DeviceRegisterList><Devices><Device><PrinterName>Printer 1</PrinterName>" +
            $"<Model>{PrinterName}</Model><Serial>{Serial}</Serial><Address>127.0.0.2</Address><DisplayOrder>1</DisplayOrder><DeviceNo>1</DeviceNo></Device></Devices></DeviceRegisterList>");
        var startInfo = new ProcessStartInfo("mono", $"{Path.Combine(hub, "bin/RALTENIAUp.exe")} /h") { WorkingDirectory = Path.Combine(hub, "bin") };
        startInfo.Environment["ProgramData"] = Path.Combine(hub, "ProgramData");
        startInfo.Environment["LAN_PRINTERS_FILE"] = Path.Combine(repo, "stubs/LanPrinters/printers.json");
        _raltenia = Process.Start(startInfo);
        DataStore.SystemConfig.Connection.RALTENIAUpPort = operation;
        DataStore.SystemConfig.Connection.RALTENIAUpStatusPort = status;
        Wait(() => Accepts(operation) && Accepts(status), 60, "RALTENIA Up's hub ports");
    }

    public static string Repo()
    {
        string repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "Printers.slnx"))) repo = Path.GetDirectoryName(repo);
        return repo;
    }

    public static void Wait(Func<bool> done, int seconds, string what)
    {
        for (var end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(200))
            Assert.True(DateTime.Now < end, $"{what}: not within {seconds} s");
    }

    public static bool Accepts(int port)
    {
        try { using var client = new TcpClient("127.0.0.1", port); return true; } catch (SocketException) { return false; }
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static void CopyFolder(string from, string to)
    {
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }

    public void Dispose()
    {
        if (_raltenia?.HasExited == false) _raltenia.Kill(true);
    }
}

/// <summary>
/// mosquitto for AWS IoT Core on a free loopback port, TLS with client certificates made by openssl (the printer's in
/// ../Printers/SIM-100/device_key, where the AWSIoTCoreSetting defaults look); TelsaTec's settings point at it.
/// </summary>
public sealed class MqttBroker : IDisposable
{
    public const string Serial = RalteniaUpHub.Serial, PrinterName = RalteniaUpHub.PrinterName;
    public readonly int BrokerPort = RalteniaUpHub.FreePort();
    public readonly string Keys;
    readonly string _broker;
    Process _mosquitto;

    public MqttBroker(TelsaTecStart start)
    {
        _broker = Path.Combine(start.Root, "broker");
        Keys = Path.Combine(start.Root, "Printers", PrinterName, "device_key");
        Directory.CreateDirectory(_broker);
        Directory.CreateDirectory(Keys);
        OpenSsl($"req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=TestCA -keyout {_broker}/ca.key -out {Keys}/rootCA.pem");
        OpenSsl($"req -newkey rsa:2048 -nodes -subj /CN=127.0.0.1 -addext subjectAltName=IP:127.0.0.1 -keyout {_broker}/server.key -out {_broker}/server.csr");
        OpenSsl($"x509 -req -in {_broker}/server.csr -CA {Keys}/rootCA.pem -CAkey {_broker}/ca.key -CAcreateserial -days 1 -copy_extensions copy -out {_broker}/server.pem");
        OpenSsl($"req -newkey rsa:2048 -nodes -subj /CN={Serial} -keyout {Keys}/device_private.key -out {_broker}/device.csr");
        OpenSsl($"x509 -req -in {_broker}/device.csr -CA {Keys}/rootCA.pem -CAkey {_broker}/ca.key -CAcreateserial -days 1 -out {Keys}/device_certificate.pem.crt");
        File.SetUnixFileMode($"{_broker}/server.key", (UnixFileMode)0b110_100_100); // mosquitto started as root reads it as its own user
        File.WriteAllText($"{_broker}/mosquitto.conf", $"listener {BrokerPort} 127.0.0.1\ncafile {Keys}/rootCA.pem\ncertfile {_broker}/server.pem\n" +
            $"keyfile {_broker}/server.key\nrequire_certificate true\nuse_identity_as_username true\n");
        StartBroker();
        DataStore.AWSIoTCoreSetting.Endpoint = "127.0.0.1";
        DataStore.AWSIoTCoreSetting.BrokerPort = BrokerPort;
        DataStore.AWSIoTCoreSetting.ReconnectIntervalSeconds = 1;
        DataStore.AWSIoTCoreSetting.HealthCheckIntervalSeconds = 1;
    }

    public void StartBroker()
    {
        string mosquitto = File.Exists("/usr/sbin/mosquitto") ? "/usr/sbin/mosquitto" : "mosquitto";
        _mosquitto = Process.Start(new ProcessStartInfo(mosquitto, $"-c {_broker}/mosquitto.conf") { RedirectStandardError = true });
        RalteniaUpHub.Wait(() => RalteniaUpHub.Accepts(BrokerPort), 10, "mosquitto");
    }

    public void StopBroker()
    {
        _mosquitto.Kill();
        _mosquitto.WaitForExit();
    }

    static void OpenSsl(string arguments)
    {
        using var openssl = Process.Start(new ProcessStartInfo("openssl", arguments) { RedirectStandardError = true });
        string error = openssl.StandardError.ReadToEnd();
        openssl.WaitForExit();
        Assert.True(openssl.ExitCode == 0, "openssl " + arguments + ": " + error);
    }

    public void Dispose()
    {
        AWSIoTCoreClient.AwsClientPool.StopHealthCheck();
        DataStore.DeviceRegisterList = new XmlDeviceRegisterList();
        AWSIoTCoreClient.AwsClientPool.ResetSubscriptionsAndReconnectAllAsync().Wait();
        if (_mosquitto?.HasExited == false) StopBroker();
    }
}

[Collection(nameof(TelsaTecStart))]
public class CommandCtrlTests(TelsaTecStart start) : IClassFixture<RalteniaUpHub>
{
    [Fact]
    public void InfMachineList_FillsTheDataStore_KeepingTheLocalCameraLink()
    {
        var camera = Guid.NewGuid();
        DataStore.DeviceRegisterList = new XmlDeviceRegisterList { Devices = { DeviceList = {
            new Device { PrinterName = "Front printer", Serial = RalteniaUpHub.Serial, ContainerId = camera },
            new Device { PrinterName = "Gone", Serial = "OLD1" } } } };
        XmlDeviceRegisterList updated = null;
        Action<XmlDeviceRegisterList> onUpdate = list => updated = list;
        DataStore.DeviceRegisterListUpdated += onUpdate;
        try { CommandCtrl.getCmdInfMachineList(); }
        finally { DataStore.DeviceRegisterListUpdated -= onUpdate; }

        Device device = Assert.Single(updated.Devices.DeviceList);
        Assert.Same(DataStore.DeviceRegisterList, updated);
        Assert.Equal((RalteniaUpHub.Serial, RalteniaUpHub.PrinterName, "127.0.0.2"), (device.Serial, device.Model, device.Address));
        Assert.Equal(("Front printer", camera), (device.PrinterName, device.ContainerId));
    }

    [Fact]
    public async Task StatusSession_AnswersKeepAlives_AndTakesStsMachine()
    {
        await CommandCtrl.InitStatusPortRequest();

        RalteniaUpHub.Wait(() => start.Log("RALTENIAMgCommand").Contains($"STS_machine: {RalteniaUpHub.Serial} MachineState 1"), 30, "STS_machine");
        // RALTENIA Up sends a keep-alive every 5 s and ends the session when one is not ACKed within 2 s.
        Thread.Sleep(12000);
        Assert.DoesNotContain("Status session lost", start.Log("RALTENIAMgCommand"));
    }

}

[Collection(nameof(TelsaTecStart))]
public class AWSIoTCoreClientTests(TelsaTecStart start, MqttBroker broker) : IClassFixture<MqttBroker>
{
    [Fact]
    public async Task ControlRequest_IsAnsweredAndRecorded_AndTheConnectionFollowsTheBroker()
    {
        var answers = await Ask("{\"type\":\"CONTROL_REQUEST\",\"operationId\":\"op-t1\",\"controlType\":\"Cleaning\"}",
            "{\"type\":\"CONTROL_REQUEST\",\"controlType\":\"Pause\"}", "{\"type\":\"UNKNOWN_REQUEST\",\"operationId\":\"op-t3\"}");

        // No printer controller (MDC) answers here, so the control fails; its result is recorded all the same.
        var control = answers.Single(a => (string)a["operationId"] == "op-t1");
        Assert.Equal(("CONTROL_RESPONSE", false), ((string)control["type"], (bool)control["result"]));
        Assert.Contains("Control history recorded: {\"operationId\":\"op-t1\"", start.Log("RALTENIACloudCommand"));
        Assert.Contains(answers, a => (string)a["errorCode"] == CommonConst.RemoteInvalidParam);
        Assert.Contains(answers, a => (string)a["operationId"] == "op-t3" && (string)a["errorCode"] == CommonConst.RemoteCommandNotFound);

        var states = new List<bool>();
        Action<string, bool> onState = (serial, up) => { lock (states) states.Add(up); };
        AWSIoTCoreClient.OnAwsConnectionStateChanged += onState;
        try
        {
            broker.StopBroker();
            RalteniaUpHub.Wait(() => { lock (states) return states.Contains(false); }, 10, "state event after the broker stop");
            Assert.False(AWSIoTCoreClient.AwsClientPool.IsConnected(RalteniaUpHub.Serial));
            broker.StartBroker();
            RalteniaUpHub.Wait(() => { lock (states) return states.LastOrDefault(); }, 20, "state event after the broker start");
            Assert.True(AWSIoTCoreClient.AwsClientPool.IsConnected(RalteniaUpHub.Serial));
        }
        finally
        {
            AWSIoTCoreClient.OnAwsConnectionStateChanged -= onState;
        }
    }

    [Fact]
    public async Task ControlRequest_ThroughTheMdc_IsAnsweredTrue_AndRecordedAsSuccess()
    {
        int port = RalteniaUpHub.FreePort();
        using var mdc = Process.Start(new ProcessStartInfo("mono", $"{RalteniaUpHub.Repo()}/stubs/Mdc/bin/Debug/Mdc.exe {port}") { RedirectStandardOutput = true });
        DataStore.SystemConfig.Connection.MDCPort = port;
        List<JObject> answers;
        try
        {
            RalteniaUpHub.Wait(() => RalteniaUpHub.Accepts(port), 30, "the MDC stand-in");
            answers = await Ask("{\"type\":\"CONTROL_REQUEST\",\"operationId\":\"op-m1\",\"controlType\":\"Cleaning\"}");
        }
        finally { mdc.Kill(); }

        Assert.Equal("{\"type\":\"CONTROL_RESPONSE\",\"operationId\":\"op-m1\",\"result\":true}", answers.Single().ToString(Newtonsoft.Json.Formatting.None));
        Assert.Contains("TOOK {\"HEADER\":{\"Id\":\"FC\",\"Cmd\":\"ACTCLN\"", mdc.StandardOutput.ReadToEnd());
        Assert.Contains("Control history recorded: {\"operationId\":\"op-m1\",\"serial_number\":\"SIM10001\",\"controlType\":\"Cleaning\",\"result\":true",
            start.Log("RALTENIACloudCommand"));
    }

    [Fact]
    public async Task FailedRequest_IsAnsweredWithItsTypeAndOperationId()
    {
        // A control type that is not a string: handling fails. (A camera request would need WinRT, which this machine lacks;
        // its failure ends the test host when WinRT's module is finalized.)
        var answer = (await Ask("{\"type\":\"CONTROL_REQUEST\",\"operationId\":\"op-v1\",\"controlType\":{}}")).Single();
        Assert.Equal(("CONTROL_RESPONSE", "op-v1", false, CommonConst.RemoteUnexpectedError),
            ((string)answer["type"], (string)answer["operationId"], (bool)answer["result"], (string)answer["errorCode"]));
    }

    /// <summary>
    /// Signs in (the REST stand-in's organisation), connects the printer's client (with a linked camera) and a cloud client
    /// to the broker, sends the requests and gives back the answers, one for each.
    /// </summary>
    async Task<List<JObject>> Ask(params string[] requests)
    {
        new SignInDashBoard(start.Auth).SignIn(out string login, out _);
        start.WriteAccount((string)JObject.Parse(login)["organization_id"]);
        try
        {
            AWSIoTCoreClient.AwsClientPool.StopHealthCheck();
            AWSIoTCoreClient.AwsClientPool.StartHealthCheck();
            DataStore.DeviceRegisterList = new XmlDeviceRegisterList { Devices = { DeviceList = {
                new Device { PrinterName = RalteniaUpHub.PrinterName, Serial = RalteniaUpHub.Serial, ContainerId = Guid.NewGuid() } } } };
            RalteniaUpHub.Wait(() => AWSIoTCoreClient.AwsClientPool.IsConnected(RalteniaUpHub.Serial), 20, "connection to the broker");

            string org = CloudAuthenticationManager.GetInstance().GetStoredAuthOrganizaionId();
            using var cloud = new MqttClientFactory().CreateMqttClient();
            var answers = new List<JObject>();
            cloud.ApplicationMessageReceivedAsync += e => { lock (answers) answers.Add(JObject.Parse(e.ApplicationMessage.ConvertPayloadToString())); return Task.CompletedTask; };
            var certificate = System.Security.Cryptography.X509Certificates.X509Certificate2.CreateFromPemFile(
                Path.Combine(broker.Keys, "device_certificate.pem.crt"), Path.Combine(broker.Keys, "device_private.key"));
            await cloud.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", broker.BrokerPort).WithClientId("cloud")
                .WithTlsOptions(tls => tls.UseTls().WithClientCertificates(new[] { certificate }).WithCertificateValidationHandler(_ => true)).Build());
            await cloud.SubscribeAsync($"response/{org}/{RalteniaUpHub.Serial}/realtime_control");
            foreach (string request in requests)
                await cloud.PublishStringAsync($"action/{org}/{RalteniaUpHub.Serial}/realtime_control", request);
            RalteniaUpHub.Wait(() => { lock (answers) return answers.Count == requests.Length; }, 20, $"{requests.Length} answer(s)");
            return answers;
        }
        finally
        {
            start.WriteAccount("org-test");
        }
    }
}
