using System.IO.Compression;
using System.Text;
using MainCtrl;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.Net10;

[Collection(nameof(TelsaTecStart))]
public class MainCtrlTests(TelsaTecStart start)
{
    [Fact]
    public void Settings_AreRepairedAndSavedBack()
    {
        string system = File.ReadAllText("../Configs/SystemConfig");
        Assert.Contains("<RALTENIAUpPort>1114</RALTENIAUpPort>", system);
        Assert.Contains("<MDCResponseTimeout>600000</MDCResponseTimeout>", system);
        Assert.Contains("<Level>4</Level>", system);
        Assert.Equal(600000, SystemConfigCtrl.GetMDCResponseTimeout());
        Assert.Contains("<FrameRate>500</FrameRate>", File.ReadAllText("../Configs/CameraSetting"));
        Assert.Equal(240, CameraSettingCtrl.GetFrameRate());
        Assert.Contains("<BrokerPort>", File.ReadAllText("../Configs/AWSIoTCoreSetting"));
        Assert.Equal(DataStore.AWSIoTCoreSetting.DevicePrivateKey, AWSIoTCoreSettingCtrl.GetAwsDevicePrivateKey(""));
        Assert.True(File.Exists("../Printers/DeviceRegisterList"));
    }

    [Fact]
    public void Loggers_WriteTheirFiles()
    {
        MG2Logger.Info(LogEventType.Start, "mg2 line");
        MQTTLogger.Info(LogEventType.Start, "mqtt line");
        SystemLogger.Info(LogEventType.Start, "system line");
        SystemLogger.Debug(LogEventType.Start, "below the level");
        PerformanceMonitorLogger.Info(LogEventType.Start, "monitor line");

        Assert.Contains(",INFO,[Start]mg2 line", start.Log("RALTENIAMgCommand"));
        Assert.Contains(",INFO,[Start]mqtt line", start.Log("RALTENIACloudCommand"));
        Assert.Contains("MainCtrlTests.cs :", start.Log("RALTENIAExternalUnit"));
        Assert.DoesNotContain("below the level", start.Log("RALTENIAExternalUnit"));
        Assert.Contains(",INFO,[Start]monitor line", start.Log("RALTENIAPerformanceMonitor"));
    }

    [Fact]
    public void ConnectionToCloud_FollowsTheFlagFiles()
    {
        foreach (var (flag, prefix) in new[] { ("", "/prd/"), ("dev.txt", "/stg/"), ("prd-test.txt", "/prd-test/"), ("new-feature.txt", "/new-feature/") })
        {
            if (flag != "") File.WriteAllText("../Configs/" + flag, "");
            SettingConfigurator.InitializeConnectionToCloud();
            if (flag != "") File.Delete("../Configs/" + flag);

            var uri = ApiRequestCreatorFactory.CreateInstance().CreateRequestPostLogin(start.Auth).RequestUri;
            Assert.Equal(prefix + "front/login", uri.AbsolutePath);
            Assert.Equal("127.0.0.1", uri.Host);
        }
        Assert.Contains("Connect Env:NewFeature", start.Log("RALTENIAExternalUnit"));
    }

    [Fact]
    public void DashBoardData_UploadsTheZippedLogs_UnlessNotSignedIn()
    {
        SettingConfigurator.InitializeConnectionToCloud();
        Assert.True(DashBoardDataEventManager.GetInstance().Init());

        string zip = Assert.Single(Directory.GetFiles(start.S3Folder, "*.zip", SearchOption.AllDirectories));
        Assert.Equal($"galtenex-application-logs/org-test/ApplicationLogs/9901_01/{TelsaTecStart.MacAddress}/{DateTime.Now:yyyyMM}.zip",
                     Path.GetRelativePath(start.S3Folder, zip));
        using (var archive = ZipFile.OpenRead(zip))
            Assert.Contains("UploadApplicationLogs Event", new StreamReader(archive.GetEntry("RALTENIAExternalUnit001.log").Open()).ReadToEnd());

        File.Delete(zip);
        start.WriteAccount("");
        DashBoardDataEventManager.GetInstance().ImmediateUpdateDashBoardData();
        start.WriteAccount("org-test");
        Assert.Empty(Directory.GetFiles(start.S3Folder, "*.zip", SearchOption.AllDirectories));
        Assert.Contains("Skip upload: organization ID is empty", start.Log("RALTENIAExternalUnit"));
    }

    [Fact]
    public void SignIn_GetsTheAccount_OrTheErrorCode()
    {
        Assert.True(new SignInDashBoard(start.Auth).SignIn(out string response, out DateTimeOffset at));
        Assert.Equal("user@example.com", (string)JObject.Parse(response)["user_id"]);
        Assert.NotEqual(DateTimeOffset.MinValue, at);

        Assert.False(new SignInDashBoard(new AuthorizationHeader("test-access-key", "user@example.com", "")).SignIn(out response, out _));
        Assert.Equal("401", response);
    }

    [Fact]
    public void WebAPIs_SendTheThreeCalls()
    {
        SettingConfigurator.InitializeConnectionToCloud();
        new SignInDashBoard(start.Auth).SignIn(out string login, out _);
        string org = (string)JObject.Parse(login)["organization_id"];

        Assert.True(WebAPIs.CheckPriorityUpload(start.Auth, org, "SN1", "PC1", out string response), response);
        Assert.True((bool)JObject.Parse(response)["is_priority_upload"]);
        Assert.True(WebAPIs.CheckPriorityUpload(start.Auth, org, "SN1", "PC2", out response));
        Assert.False((bool)JObject.Parse(response)["is_priority_upload"]);

        Assert.True(WebAPIs.CreateCertificate(start.Auth, org, "SN1", "MODEL-X", "Printer 1", out response), response);
        Assert.StartsWith("-----BEGIN CERTIFICATE-----", (string)JObject.Parse(response)["certificate_pem"]);

        Assert.True(WebAPIs.UploadRemoteControlHistory(start.Auth, org, "SN1", CommonConst.ControlTypePause, false, "op-7", out response), response);
        var recorded = JObject.Parse(response);
        Assert.Equal(("op-7", "Pause", false), ((string)recorded["operationId"], (string)recorded["controlType"], (bool)recorded["result"]));

        Assert.False(WebAPIs.CreateCertificate(start.Auth, "org-other", "SN1", "MODEL-X", "Printer 1", out response));
        Assert.Equal("403", response);
    }

    [Fact]
    public void Message_EncodesAndDecodesAFrame()
    {
        byte[] frame = new Message { Kind = (byte)CommonEnums.CommandType.Request, ExCode = 0x0102, Data = "{\"CMD\":\"INF_machine_list\",\"名\":1}" }.ToEncoding();
        byte[] body = Encoding.UTF8.GetBytes("{\"CMD\":\"INF_machine_list\",\"名\":1}");
        Assert.Equal(16 + body.Length + 1, frame.Length);
        Assert.Equal(new byte[] { (byte)'S', 0, 0, 0, (byte)body.Length, 0, 1, 2, 1 }, frame[..9]);
        Assert.Equal((byte)body.Sum(b => b), frame[^1]);

        var decoded = new Message();
        Assert.True(decoded.ToDecoding(frame));
        Assert.Equal("{\"CMD\":\"INF_machine_list\",\"名\":1}", decoded.Data);
        Assert.False(decoded.ChkReceiveComplete(frame[..^1]));
        Assert.Equal(frame, decoded.GetDeleteFirstPacketData([.. frame, .. frame]));

        frame[20] ^= 1;
        Assert.False(new Message().ToDecoding(frame));
    }
}
