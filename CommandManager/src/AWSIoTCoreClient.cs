using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using MainCtrl;
using MQTTnet;
using MQTTnet.Protocol;
using Newtonsoft.Json.Linq;
using prtCloudEncrypter;

namespace CommandManager
{
    /// <summary>
    /// One printer's MQTT client to AWS IoT Core (AWSIoTCoreSettingCtrl: endpoint, port, the printer's CA, certificate and
    /// key). It takes the cloud's requests on action/{organisation}/{serial}/realtime_control and answers each on
    /// response/{organisation}/{serial}/realtime_control, JSON {"type", "operationId", ...}.
    /// </summary>
    public partial class AWSIoTCoreClient
    {
        /// <summary>Raised with the printer's serial each time its connection comes up or goes down.</summary>
        public static event Action<string, bool> OnAwsConnectionStateChanged;

        private readonly Device _device;
        private readonly IMqttClient _client = new MqttClientFactory().CreateMqttClient();
        private readonly string _organizationId = CloudAuthenticationManager.GetInstance().GetStoredAuthOrganizaionId();
        private bool _closed;

        private AWSIoTCoreClient(Device device)
        {
            _device = device;
            _client.ApplicationMessageReceivedAsync += e =>
            {
                _ = Task.Run(() => AnswerAsync(e.ApplicationMessage.ConvertPayloadToString()));
                return Task.CompletedTask;
            };
            _client.DisconnectedAsync += OnDisconnectedAsync;
        }

        private bool IsConnected => _client.IsConnected;

        private async Task<bool> ConnectAsync()
        {
            string name = _device.PrinterName;
            try
            {
                var ca = new X509Certificate2Collection();
                ca.ImportFromPemFile(AWSIoTCoreSettingCtrl.GetAwsDeviceCAName(name));
                using var pem = X509Certificate2.CreateFromPemFile(AWSIoTCoreSettingCtrl.GetAwsDeviceSecurityCertificate(name),
                    AWSIoTCoreSettingCtrl.GetAwsDevicePrivateKey(name));
                var certificate = X509CertificateLoader.LoadPkcs12(pem.Export(X509ContentType.Pkcs12), null);
                var options = new MqttClientOptionsBuilder()
                    .WithTcpServer(AWSIoTCoreSettingCtrl.GetEndpoint(), AWSIoTCoreSettingCtrl.GetAwsBrokerPort())
                    .WithClientId(_device.Serial)
                    .WithTlsOptions(tls => tls.UseTls().WithClientCertificates(new[] { certificate }).WithTrustChain(ca)
                        .WithRevocationMode(X509RevocationMode.NoCheck))
                    .Build();
                await _client.ConnectAsync(options);
                await _client.SubscribeAsync(Topic(CommonConst.SubscribeTopic), MqttQualityOfServiceLevel.AtLeastOnce);
                MQTTLogger.Info(LogEventType.COMM, $"Connected: {_device.Serial}, {Topic(CommonConst.SubscribeTopic)}");
                OnAwsConnectionStateChanged?.Invoke(_device.Serial, true);
                return true;
            }
            catch (Exception ex)
            {
                MQTTLogger.Error(LogEventType.COMM, $"Connect failed: {_device.Serial}, {ex.Message}");
                return false;
            }
        }

        /// <summary>A lost connection is tried again MaxReconnectAttempts times; the health check takes it from there.</summary>
        private async Task OnDisconnectedAsync(MqttClientDisconnectedEventArgs e)
        {
            if (!e.ClientWasConnected)
            {
                return;
            }
            MQTTLogger.Warn(LogEventType.COMM, $"Disconnected: {_device.Serial}, {e.Reason}");
            OnAwsConnectionStateChanged?.Invoke(_device.Serial, false);
            for (int i = 0; i < AWSIoTCoreSettingCtrl.GetMaxReconnectAttempts() && !_closed && !IsConnected; i++)
            {
                await Task.Delay(TimeSpan.FromSeconds(AWSIoTCoreSettingCtrl.GetReconnectIntervalSeconds()));
                if (!_closed && !IsConnected)
                {
                    await ConnectAsync();
                }
            }
        }

        private async Task CloseAsync()
        {
            _closed = true;
            if (IsConnected)
            {
                await _client.DisconnectAsync();
            }
            _client.Dispose();
        }

        private string Topic(string format) => string.Format(format, _organizationId, _device.Serial);

        private async Task AnswerAsync(string payload)
        {
            JObject answer, request = null;
            string type = null;
            try
            {
                request = JObject.Parse(payload);
                type = (string)request["type"];
                MQTTLogger.Info(LogEventType.COMM, $"RECV {_device.Serial}: {payload}");
                if (type == CommonConst.ControlRequest)
                {
                    answer = Control(request);
                }
                else
                {
                    Task<JObject> video = null;
                    if (type == CommonConst.VideoStartRequest || type == CommonConst.VideoStopRequest)
                    {
                        HandleVideoRequest(type, request, ref video);
                    }
                    answer = video != null ? await video : Answer(type, request, false, CommonConst.RemoteCommandNotFound);
                }
            }
            catch (Exception ex)
            {
                MQTTLogger.Error(LogEventType.COMM, $"Request failed: {_device.Serial}, {ex.Message}");
                answer = Answer(type, request, false, CommonConst.RemoteUnexpectedError);
            }
            string response = answer.ToString(Newtonsoft.Json.Formatting.None);
            await _client.PublishStringAsync(Topic(CommonConst.ResponseTopic), response, MqttQualityOfServiceLevel.AtLeastOnce);
            MQTTLogger.Info(LogEventType.COMM, $"SEND {_device.Serial}: {response}");
        }

        /// <summary>VIDEO_START/STOP_REQUEST: 006's KvsStreamingService (AWSIoTCoreClient.Video.cs) sets the answer.</summary>
        partial void HandleVideoRequest(string type, JObject request, ref Task<JObject> answer);

        /// <summary>
        /// CONTROL_REQUEST {"controlType", "operationId"}: the control goes to the printer through the MDC port (ACTCLN for a
        /// cleaning, ACTOPR for the others); its result is recorded in the cloud (UploadRemoteControlHistory) and answered.
        /// </summary>
        private JObject Control(JObject request)
        {
            string controlType = (string)request["controlType"], operationId = (string)request["operationId"];
            if (string.IsNullOrEmpty(controlType) || string.IsNullOrEmpty(operationId))
            {
                return Answer(CommonConst.ControlRequest, request, false, CommonConst.RemoteInvalidParam);
            }

            bool cleaning = controlType == CommonConst.ControlTypeCleaning;
            var para = new JObject { ["Serial"] = _device.Serial, ["Type"] = controlType };
            if (cleaning)
            {
                para["Mode"] = CommonConst.CleaningModeNormal;
            }
            VelmeVik.TcpClient mdc = SystemConfigCtrl.GetMDCIpAddress();
            byte[] pending = new byte[0];
            JObject reply = CommandCtrl.Request(mdc, ref pending, cleaning ? CommonConst.CmdActCleaning : CommonConst.CmdActOperation,
                para, SystemConfigCtrl.GetMDCResponseTimeout());
            mdc.Dispose();
            bool result = (string)reply?["PARA"]?["Result"]?["Value"] == CommonConst.CmdParaResSuccess;

            var account = CloudAuthenticationManager.GetInstance();
            AuthorizationKeyCreator.CreateAccessKey(out string accessKey);
            var auth = new AuthorizationHeader(accessKey, account.GetStoredAuthEmailAddresss(), account.GetStoredAuthPassword());
            bool recorded = WebAPIs.UploadRemoteControlHistory(auth, _organizationId, _device.Serial, controlType, result, operationId, out string response);
            MQTTLogger.Info(LogEventType.COMM, $"Control history {(recorded ? "recorded" : "failed")}: {response}");
            return Answer(CommonConst.ControlRequest, request, result, result ? null : CommonConst.RemoteUndefinedError);
        }

        /// <summary>{"type": the request's response type, "operationId", "result", "errorCode" when it failed}.</summary>
        private static JObject Answer(string requestType, JObject request, bool result, string errorCode)
        {
            var answer = new JObject
            {
                ["type"] = requestType?.Replace("_REQUEST", "_RESPONSE"),
                ["operationId"] = request?["operationId"],
                ["result"] = result
            };
            if (errorCode != null)
            {
                answer["errorCode"] = errorCode;
            }
            return answer;
        }

        /// <summary>The clients of the registered printers (DataStore.DeviceRegisterList), by serial.</summary>
        public static class AwsClientPool
        {
            private static readonly ConcurrentDictionary<string, AWSIoTCoreClient> Clients = new();
            private static readonly SemaphoreSlim Gate = new(1, 1);
            private static Timer _healthCheck;

            /// <summary>
            /// Follows the register list, and every HealthCheckIntervalSeconds connects the clients that are down.
            /// </summary>
            public static void StartHealthCheck()
            {
                DataStore.DeviceRegisterListUpdated += OnDeviceRegisterListUpdated;
                var interval = TimeSpan.FromSeconds(AWSIoTCoreSettingCtrl.GetHealthCheckIntervalSeconds());
                _healthCheck = new Timer(_ => _ = SyncAsync(), null, TimeSpan.Zero, interval);
            }

            public static void StopHealthCheck()
            {
                DataStore.DeviceRegisterListUpdated -= OnDeviceRegisterListUpdated;
                _healthCheck?.Dispose();
                _healthCheck = null;
            }

            /// <summary>Drops every client and connects the registered printers anew (new sessions and subscriptions).</summary>
            public static async Task ResetSubscriptionsAndReconnectAllAsync()
            {
                await Gate.WaitAsync();
                try
                {
                    foreach (string serial in Clients.Keys)
                    {
                        if (Clients.TryRemove(serial, out var client))
                        {
                            await client.CloseAsync();
                        }
                    }
                }
                finally
                {
                    Gate.Release();
                }
                await SyncAsync();
            }

            /// <summary>Disconnects each client and connects it again.</summary>
            public static async Task ReconnectAllAsync()
            {
                await Gate.WaitAsync();
                try
                {
                    foreach (var client in Clients.Values)
                    {
                        if (client.IsConnected)
                        {
                            client._closed = true;
                            await client._client.DisconnectAsync();
                            client._closed = false;
                        }
                    }
                }
                finally
                {
                    Gate.Release();
                }
                await SyncAsync();
            }

            public static bool IsConnected(string serial) => Clients.TryGetValue(serial, out var client) && client.IsConnected;

            private static void OnDeviceRegisterListUpdated(XmlDeviceRegisterList list) => _ = SyncAsync();

            /// <summary>Closes the clients of printers no longer listed, makes those of new ones, and connects those that are down.</summary>
            private static async Task SyncAsync()
            {
                await Gate.WaitAsync();
                try
                {
                    var devices = (DataStore.DeviceRegisterList?.Devices?.DeviceList ?? new List<Device>())
                        .Where(d => !string.IsNullOrEmpty(d?.Serial)).ToList();
                    foreach (string serial in Clients.Keys.Except(devices.Select(d => d.Serial)))
                    {
                        if (Clients.TryRemove(serial, out var gone))
                        {
                            await gone.CloseAsync();
                        }
                    }
                    foreach (Device device in devices)
                    {
                        var client = Clients.GetOrAdd(device.Serial, _ => new AWSIoTCoreClient(device));
                        if (!client.IsConnected)
                        {
                            await client.ConnectAsync();
                        }
                    }
                }
                finally
                {
                    Gate.Release();
                }
            }
        }
    }
}
