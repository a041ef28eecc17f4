// Stand-in for the outside RALTENIA Hub: a small client that sends one hub command to RALTENIA Up's
// operation port (1114) or status port (23333) and prints the ACK/NAK and every reply it gets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;

namespace RalteniaHub
{
    public static class Program
    {
        private const string Usage =
@"RalteniaHub.exe <command> [options]
  ACT_machine_register --serial S --model M --ip A [--off]   register (or with --off unregister) a printer
  INF_machine --serial S --model M --ip A                    status of a registered printer
  INF_machine_list                                           the registered printers
  ACT_notify_auth_status --request SignIn|SignOut [--updated UNIXTIME]
  ACT_show_screen --type T --serial S --model M
  ACT_status_init [--commands JSON] [--seconds N]            status session: ACKs keep-alives and notifications for N s (default 15)
options: --host H (127.0.0.1), --port P (1114, 23333 for ACT_status_init), --seconds N (reply wait, default 30)";

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            string command = args[0];
            var opt = new Dictionary<string, string>();
            for (int i = 1; i < args.Length; i++)
            {
                opt[args[i]] = args[i] == "--off" ? "" : args[++i];
            }
            string Get(string key, string def = "") => opt.TryGetValue(key, out var v) ? v : def;

            bool session = command == "ACT_status_init";
            var machine = new JObject { ["Serial"] = Get("--serial"), ["Ip_address"] = Get("--ip"), ["Name"] = Get("--model"), ["FullName"] = "" };
            JObject para;
            switch (command)
            {
                case "ACT_machine_register":
                    para = new JObject { ["Register"] = new JObject { ["On"] = !opt.ContainsKey("--off") }, ["Machine_config"] = machine };
                    break;
                case "INF_machine":
                    para = new JObject { ["Machine_config"] = machine, ["Kind"] = "Status" };
                    break;
                case "INF_machine_list":
                    para = new JObject { ["Kind"] = "All" };
                    break;
                case "ACT_notify_auth_status":
                    para = new JObject { ["Auth_config"] = new JObject { ["Request_type"] = Get("--request", "SignIn"),
                        ["Updated_at_uts"] = Get("--updated", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()) } };
                    break;
                case "ACT_show_screen":
                    para = new JObject { ["Screen"] = new JObject { ["Type"] = Get("--type") },
                        ["Target_machine"] = new JObject { ["Serial"] = Get("--serial"), ["Name"] = Get("--model") } };
                    break;
                case "ACT_status_init":
                    para = new JObject { ["Start"] = new JObject { ["On"] = true, ["SchemaVersion"] = 1,
                        ["Commands"] = opt.ContainsKey("--commands") ? JToken.Parse(Get("--commands")) : JValue.CreateNull() } };
                    break;
                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }

            var request = new JObject
            {
                ["HEADER"] = new JObject { ["Id"] = "FC", ["Cmd"] = command, ["Seq"] = "001", ["Res"] = "N" },
                ["PARA"] = para
            };
            int port = int.Parse(Get("--port", session ? "23333" : "1114"));
            int seconds = int.Parse(Get("--seconds", session ? "15" : "30"));

            using (var client = new TcpClient(Get("--host", "127.0.0.1"), port))
            {
                var stream = client.GetStream();
                byte[] frame = Frame(0x00, Encoding.UTF8.GetBytes(request.ToString(Newtonsoft.Json.Formatting.None)));
                stream.Write(frame, 0, frame.Length);
                Console.WriteLine("SENT " + request.ToString(Newtonsoft.Json.Formatting.None));

                DateTime end = DateTime.Now.AddSeconds(seconds);
                bool replied = false;
                while (DateTime.Now < end)
                {
                    stream.ReadTimeout = Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds);
                    byte[] received;
                    try
                    {
                        received = ReadFrame(stream);
                    }
                    catch (IOException)
                    {
                        break;
                    }
                    if (received == null)
                    {
                        Console.WriteLine("CLOSED");
                        break;
                    }

                    string body = Encoding.UTF8.GetString(received, 16, received.Length - 17);
                    switch (received[5])
                    {
                        case 0x06: Console.WriteLine("ACK"); continue;
                        case 0x15: Console.WriteLine("NAK"); return 1;
                        case 0x01: Console.WriteLine("KEEPALIVE " + body); break;
                        default: Console.WriteLine("REPLY " + body); break;
                    }

                    if (session)
                    {
                        byte[] ack = Frame(0x06, new byte[0]);
                        stream.Write(ack, 0, ack.Length);
                        replied = true;
                    }
                    else if ((string)JObject.Parse(body)["HEADER"]?["Res"] != "M")
                    {
                        return 0;
                    }
                }
                return replied ? 0 : 1;
            }
        }

        /// <summary>'S', body length (big-endian), data type, ExCode 0, format 1, zeros, body, checksum.</summary>
        public static byte[] Frame(byte type, byte[] body)
        {
            var frame = new byte[16 + body.Length + 1];
            frame[0] = (byte)'S';
            frame[1] = (byte)(body.Length >> 24);
            frame[2] = (byte)(body.Length >> 16);
            frame[3] = (byte)(body.Length >> 8);
            frame[4] = (byte)body.Length;
            frame[5] = type;
            frame[8] = 1;
            body.CopyTo(frame, 16);
            frame[frame.Length - 1] = (byte)body.Sum(b => b);
            return frame;
        }

        /// <summary>One frame, or null when the connection is closed.</summary>
        public static byte[] ReadFrame(NetworkStream stream)
        {
            var header = new byte[16];
            if (!ReadAll(stream, header))
            {
                return null;
            }
            int size = (header[1] << 24) | (header[2] << 16) | (header[3] << 8) | header[4];
            var frame = new byte[16 + size + 1];
            header.CopyTo(frame, 0);
            var rest = new byte[size + 1];
            if (!ReadAll(stream, rest))
            {
                return null;
            }
            rest.CopyTo(frame, 16);
            return frame;
        }

        private static bool ReadAll(NetworkStream stream, byte[] buffer)
        {
            for (int done = 0; done < buffer.Length;)
            {
                int read = stream.Read(buffer, done, buffer.Length - done);
                if (read == 0)
                {
                    return false;
                }
                done += read;
            }
            return true;
        }
    }
}
