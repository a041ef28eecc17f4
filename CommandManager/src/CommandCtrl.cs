using MainCtrl;
using Newtonsoft.Json.Linq;
using VelmeVik;
using static MainCtrl.CommonEnums;

namespace CommandManager
{
    /// <summary>
    /// TelsaTec's client of RALTENIA Up's hub ports (SystemConfig address; operation and status port): 007 Message frames
    /// over 010's TcpClient. RALTENIA Up answers a request with ACK (NAK when bad), then the reply ("Res":"M" while it works).
    /// </summary>
    public static class CommandCtrl
    {
        private static int _seq;

        /// <summary>
        /// INF_machine_list to the operation port. The printers it lists become DataStore.DeviceRegisterList; a printer that
        /// the local list already holds (same serial) keeps its name, order and camera.
        /// </summary>
        public static void getCmdInfMachineList()
        {
            TcpClient client = SystemConfigCtrl.GetRALTENIAUpIpAddress();
            try
            {
                byte[] pending = new byte[0];
                JObject reply = Request(client, ref pending, CommonConst.CmdInfDeviceRegisterList, new JObject { ["Kind"] = "All" });
                while ((string)reply?["HEADER"]?["Res"] == CommonConst.CmdHeadResMidstream)
                {
                    reply = ReceiveData(client, ref pending, SystemConfigCtrl.GetResponseTimeout());
                }
                var response = reply?.ToObject<InfCmdDeviceRegisterListResponse>();
                if (response?.Para?.Result?.Value != CommonConst.CmdParaResSuccess)
                {
                    MG2Logger.Error(LogEventType.COMM, $"{CommonConst.CmdInfDeviceRegisterList} failed: {reply}");
                    return;
                }

                var saved = (DataStore.DeviceRegisterList
                    ?? SerializeHelper.XmlDeserialize<XmlDeviceRegisterList>(SystemConfigCtrl.GetDeviceRegisterListPath()))?.Devices?.DeviceList;
                var list = new XmlDeviceRegisterList();
                foreach (InfMachineConfig machine in response.Para.MachineConfig ?? new List<InfMachineConfig>())
                {
                    Device device = saved?.FirstOrDefault(d => d.Serial == machine.Serial)
                        ?? new Device { PrinterName = machine.Name, DisplayOrder = list.Devices.DeviceList.Count + 1 };
                    device.Model = machine.Name;
                    device.ModelFullName = machine.FullName;
                    device.Serial = machine.Serial;
                    device.Address = machine.IpAddress;
                    list.Devices.DeviceList.Add(device);
                }
                MG2Logger.Info(LogEventType.COMM, $"{CommonConst.CmdInfDeviceRegisterList}: {list.Devices.DeviceList.Count} printer(s)");
                DataStore.DeviceRegisterList = list;
            }
            finally
            {
                client.Dispose();
            }
        }

        /// <summary>
        /// Opens the status session (ACT_status_init to the status port) and keeps it in the background: every frame RALTENIA
        /// Up sends (keep-alive, STS_* notification) is ACKed and taken in. A lost session is opened again after the retry
        /// interval. Throws when the first opening fails.
        /// </summary>
        public static async Task InitStatusPortRequest()
        {
            var (client, pending) = await Task.Run(OpenStatusSession);
            if (client == null)
            {
                throw new IOException($"{CommonConst.CmdActionStatusInit} to port {SystemConfigCtrl.GetRALTENIAUpStatusPort()} failed");
            }
            _ = Task.Run(() => KeepStatusSession(client, pending));
        }

        private static (TcpClient, byte[]) OpenStatusSession()
        {
            TcpClient client = SystemConfigCtrl.GetRALTENIAUpIpAddress(SystemConfigCtrl.GetRALTENIAUpStatusPort());
            byte[] pending = new byte[0];
            var start = new JObject { ["Start"] = new JObject { ["On"] = true } };
            JObject reply = Request(client, ref pending, CommonConst.CmdActionStatusInit, start);
            if ((string)reply?["PARA"]?["Result"]?["Value"] != CommonConst.CmdParaResSuccess)
            {
                MG2Logger.Error(LogEventType.COMM, $"{CommonConst.CmdActionStatusInit} failed: {reply}");
                client.Dispose();
                return (null, null);
            }
            client.Send(new Message { Kind = (byte)CommandType.Ack }.ToEncoding());
            MG2Logger.Info(LogEventType.COMM, $"{CommonConst.CmdActionStatusInit}: status session open");
            return (client, pending);
        }

        private static void KeepStatusSession(TcpClient client, byte[] pending)
        {
            for (int retry = 0; retry < SystemConfigCtrl.GetRetryCount();)
            {
                Message frame;
                while (client != null && (frame = Receive(client, ref pending, SystemConfigCtrl.GetStatusNoResponseTimeout())) != null)
                {
                    client.Send(new Message { Kind = (byte)CommandType.Ack }.ToEncoding());
                    TakeNotification(frame);
                    retry = 0;
                }
                client?.Dispose();
                MG2Logger.Warn(LogEventType.COMM, "Status session lost; opening it again");
                Thread.Sleep(SystemConfigCtrl.GetRetryInterval());
                (client, pending) = OpenStatusSession();
                retry++;
            }
        }

        /// <summary>Keep-alives are logged; STS_machine and STS_notify_auth_status are read into 007's models.</summary>
        private static void TakeNotification(Message frame)
        {
            JObject json = JObject.Parse(frame.Data);
            string command = (string)json["HEADER"]?["Cmd"];
            if (frame.Kind == (byte)CommandType.KeepAlive)
            {
                MG2Logger.Debug(LogEventType.COMM, $"Keep-alive {command} answered");
            }
            else if (command == CommonConst.CmdStatusMachine)
            {
                var status = json.ToObject<NoticeMachineStatus>();
                MG2Logger.Info(LogEventType.COMM, $"{command}: {status.Para?.MachineConfig?.Serial} MachineState {status.Para?.RalteniaStatus?.MachineState}");
            }
            else if (command == CommonConst.CmdNotifyAuthStatus)
            {
                var auth = json.ToObject<NoticeAuthStatus>();
                MG2Logger.Info(LogEventType.COMM, $"{command}: {auth.Para.AuthConfig.RequestType}");
                // The signed-in account (organisation of the MQTT topics) changed: read it again and connect anew.
                CloudAuthenticationManager.GetInstance().Load();
                _ = AWSIoTCoreClient.AwsClientPool.ResetSubscriptionsAndReconnectAllAsync();
            }
            else
            {
                MG2Logger.Info(LogEventType.COMM, $"{command} not used: {frame.Data}");
            }
        }

        /// <summary>
        /// Connects, sends one request (HEADER FC, the command, a sequence number, N) and waits for its ACK and reply (within
        /// responseTimeout ms, else the setting's). Null when the connection, the ACK or the reply fails.
        /// </summary>
        internal static JObject Request(TcpClient client, ref byte[] pending, string command, JObject para, int? responseTimeout = null)
        {
            var header = new JObject
            {
                ["Id"] = CommonConst.CmdTypeRequest, ["Cmd"] = command,
                ["Seq"] = Interlocked.Increment(ref _seq).ToString("000"), ["Res"] = CommonConst.CmdHeadResNormal
            };
            string body = new JObject { ["HEADER"] = header, ["PARA"] = para }.ToString(Newtonsoft.Json.Formatting.None);
            if (!client.Connect() || client.Send(new Message { Kind = (byte)CommandType.Request, Data = body }.ToEncoding()) <= 0)
            {
                MG2Logger.Error(LogEventType.COMM, $"{CommonConst.D004} ({command} to {client.ipEndPoint})");
                return null;
            }
            MG2Logger.Info(LogEventType.COMM, "SEND " + body);
            Message ack = Receive(client, ref pending, SystemConfigCtrl.GetAckTimeout());
            if (ack?.Kind != (byte)CommandType.Ack)
            {
                MG2Logger.Error(LogEventType.COMM, ack == null ? CommonConst.D008 : CommonConst.D007);
                return null;
            }
            return ReceiveData(client, ref pending, responseTimeout ?? SystemConfigCtrl.GetResponseTimeout());
        }

        private static JObject ReceiveData(TcpClient client, ref byte[] pending, int timeoutMs)
        {
            Message reply = Receive(client, ref pending, timeoutMs);
            if (reply == null)
            {
                MG2Logger.Error(LogEventType.COMM, CommonConst.D010);
                return null;
            }
            MG2Logger.Info(LogEventType.COMM, "RECV " + reply.Data);
            return JObject.Parse(reply.Data);
        }

        /// <summary>
        /// Reads until one whole frame is there; the bytes after it stay in pending. Null when the peer closed, the frame is
        /// bad, or nothing came within timeoutMs (the connection is then closed).
        /// </summary>
        private static Message Receive(TcpClient client, ref byte[] pending, int timeoutMs)
        {
            var message = new Message();
            while (!message.ChkReceiveComplete(pending))
            {
                var read = Task.Run(() => (client.Receive(out byte[] buffer), buffer));
                if (!read.Wait(timeoutMs))
                {
                    client.Dispose();
                    return null;
                }
                var (count, bytes) = read.Result;
                if (count <= 0)
                {
                    return null;
                }
                pending = pending.Concat(bytes.Take(count)).ToArray();
            }
            bool decoded = message.ToDecoding(pending);
            pending = message.GetDeleteFirstPacketData(pending);
            return decoded ? message : null;
        }
    }
}
