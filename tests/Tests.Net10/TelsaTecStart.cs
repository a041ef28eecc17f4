using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using MainCtrl;
using MainCtrl.Common;
using Microsoft.Data.Sqlite;
using Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Net10;

/// <summary>
/// TelsaTec's start (App.xaml.cs order) in a temporary program folder (root/bin is the working folder, so the code's
/// ..\Configs and ..\Logs are root/Configs and root/Logs), with the REST and S3 stand-ins on free loopback ports and what
/// RALTENIA Up leaves behind: the signed-in account file and the password database with the PC's device code.
/// </summary>
public sealed class TelsaTecStart : IDisposable
{
    public const string MacAddress = "0011AABBCCDD";
    public readonly string Root = Path.Combine(Path.GetTempPath(), "telsatec-" + Guid.NewGuid().ToString("N"));
    public string S3Folder => Path.Combine(Root, "s3");
    public readonly AuthorizationHeader Auth = new("test-access-key", "user@example.com", "pw");
    readonly HttpListener _s3, _api;

    public TelsaTecStart()
    {
        Directory.CreateDirectory(Path.Combine(Root, "bin"));
        Directory.CreateDirectory(Path.Combine(Root, "Configs"));
        Directory.SetCurrentDirectory(Path.Combine(Root, "bin"));
        Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Root, "ProgramData"));
        _s3 = Listen("AWS_ENDPOINT_URL_S3");
        _api = Listen("MAINCTRL_API_URL");
        Task.Run(() => S3Server.Serve(_s3, S3Folder));
        Task.Run(() => new CloudApiServer().Serve(_api));

        // Files with values missing or out of range; log4net takes a relative log path from the program's own folder,
        // so the log path is given whole.
        File.WriteAllText("../Configs/SystemConfig", $"<Configuration><CommunicateSettings><MDCResponseTimeout>150000</MDCResponseTimeout>" +
            $"</CommunicateSettings><LogSettings><Path>{Root}/Logs</Path></LogSettings></Configuration>");
        File.WriteAllText("../Configs/CameraSetting", "<CameraSetting><FrameRate>500</FrameRate></CameraSetting>");
        WriteAccount("org-test");
        Directory.CreateDirectory(CommonConst.RALTENIAUpPath);
        using (var db = new SqliteConnection($"Data Source={CommonConst.RunningDataDBPath};Password={CommonLiterals.DatabasePassword};Pooling=False"))
        {
            db.Open();
            using var command = db.CreateCommand();
            command.CommandText = "create table device_information (FormatVersion INTEGER, MACAddress TEXT); insert into device_information values (1, $mac)";
            command.Parameters.AddWithValue("$mac", MacAddress);
            command.ExecuteNonQuery();
        }

        SystemConfigCtrl.Initialize();
        CameraSettingCtrl.Initialize();
        AWSIoTCoreSettingCtrl.Initialize();
        MG2Logger.Initialize();
        MQTTLogger.Initialize();
        SystemLogger.Initialize();
        PerformanceMonitorLogger.Initialize();
        DashBoardDBOperator.CreateInstance(CommonConst.RunningDataDBPath);
    }

    /// <summary>The account file that RALTENIA Up writes after its sign-in (AES, with the key the code holds).</summary>
    public void WriteAccount(string organizationId)
    {
        byte[] json = Encoding.UTF8.GetBytes($"{{\"EmailAddress\":\"{Auth.EmailAddress}\",\"Password\":\"pw\",\"OrganizationId\":\"{organizationId}\"}}");
        using var aes = Aes.Create();
        aes.Key = aes.IV = new byte[16];
        Directory.CreateDirectory(CommonConst.RALTENIAUpPath);
        File.WriteAllBytes(Path.Combine(CommonConst.RALTENIAUpPath, "ZenravikDeviceParam.dat"), aes.CreateEncryptor().TransformFinalBlock(json, 0, json.Length));
        CloudAuthenticationManager.GetInstance().Load();
    }

    public string Log(string name) => File.ReadAllText(Path.Combine(Root, "Logs", name + "001.log"));

    static HttpListener Listen(string setting)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Environment.SetEnvironmentVariable(setting, $"http://127.0.0.1:{port}");
        return listener;
    }

    public void Dispose()
    {
        _s3.Close();
        _api.Close();
        log4net.LogManager.Shutdown();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}

[CollectionDefinition(nameof(TelsaTecStart))]
public class TelsaTecStartCollection : ICollectionFixture<TelsaTecStart> { }
