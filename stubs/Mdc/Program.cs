// Stand-in for the printer controller (MDC) that TelsaTec's remote controls go to (SystemConfig MDCIpAddress/MDCPort):
// it listens on 127.0.0.1:<port>, takes hub frames (the RALTENIA Hub stand-in's framing), ACKs each request and answers
// ACTCLN/ACTOPR with result S for a printer of the LAN printers' file (LAN_PRINTERS_FILE), else E, printing each request.
// Start: mono stubs/Mdc/bin/Debug/Mdc.exe <port>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LanPrinters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static RalteniaHub.Program;

namespace Mdc
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine($"MDC stand-in on 127.0.0.1:{args[0]}");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        /// <summary>Answers the requests of one connection until the client closes it.</summary>
        private static void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                void Send(byte type, string text)
                {
                    byte[] frame = Frame(type, Encoding.UTF8.GetBytes(text));
                    stream.Write(frame, 0, frame.Length);
                }
                try
                {
                    for (byte[] received; (received = ReadFrame(stream)) != null;)
                    {
                        string body = Encoding.UTF8.GetString(received, 16, received.Length - 17);
                        Console.WriteLine("TOOK " + body);
                        Send(0x06, "");
                        JObject request = JObject.Parse(body);
                        string command = (string)request["HEADER"]["Cmd"], serial = (string)request["PARA"]?["Serial"];
                        bool done = (command == "ACTCLN" || command == "ACTOPR") && SimulatedPrinters.All().Any(p => p.Serial == serial);
                        request["HEADER"]["Id"] = "FR";
                        request["HEADER"]["Res"] = "C";
                        request["PARA"] = new JObject { ["Result"] = new JObject { ["Value"] = done ? "S" : "E", ["Code"] = done ? "0" : "1" } };
                        string reply = request.ToString(Formatting.None);
                        Send(0x00, reply);
                        Console.WriteLine("SENT " + reply);
                    }
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
