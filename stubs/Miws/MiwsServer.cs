// Stand-in for the miws SOAP web service that 005 (AppWebcProgram, the program search) and 004 (AppWebcNotify, the
// device profiles) call. An HTTP server on 127.0.0.1 taking SOAP 1.1 POSTs (document/literal, wrapped) and answering
// from a data file (miws-data.xml beside it, or the file named on the command line):
//   getSoftware(productNo, productVer, localeID): the versions of the product newer than productVer, with their
//     required version, download URL, title, information URL and size;
//   getDeviceProfile(inMachineCD, ... inSearchDate): the profiles whose codes match the ones asked about.
// GET /download/<file> serves a software or profile file: a zip made of its content elements.
// Start: mono stubs/Miws/bin/Debug/Miws.exe <port> [data file]; the programs' URL setting points at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Stubs
{
    public class MiwsServer : IDisposable
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly string[] ProfileKeys = { "MachineCD", "MachineSubCD", "MachineInnerCD", "InkVariationCD", "ProductCD" };
        static readonly string[] ProfileFields = { "machineSubCD", "machineInnerCD", "inkVariationCD", "colorSetCD", "outputSettingCD",
            "fileSize", "infoUrl", "openDate", "profileVersion", "mediaCD", "reqVersionFarm", "maxVeresionFarm", "reqVersionRL",
            "maxVersionRL", "mediaName", "mediaMaterialName", "mediaMakerName", "maps4Label" };

        readonly HttpListener listener = new HttpListener();
        readonly XElement data;

        public static void Main(string[] args)
        {
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "miws-data.xml");
            using (MiwsServer server = new MiwsServer(int.Parse(args[0]), file))
            {
                Console.WriteLine("miws stand-in on " + server.Url);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }

        public MiwsServer(int port, string dataFile)
        {
            data = XElement.Load(dataFile);
            Url = "http://127.0.0.1:" + port + "/miws.asmx";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        /// <summary>The service's address, for the programs' URL setting.</summary>
        public string Url { get; }

        public void Dispose()
        {
            listener.Close();
        }

        void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;  // closed
            }
            using (HttpListenerResponse response = context.Response)
            {
                try
                {
                    string root = "http://" + context.Request.Url.Authority;
                    byte[] body = context.Request.HttpMethod == "POST"
                        ? Answer(XElement.Load(context.Request.InputStream), root, response)
                        : Download(context.Request.Url.AbsolutePath, response);
                    response.OutputStream.Write(body, 0, body.Length);
                }
                catch (Exception e)
                {
                    response.StatusCode = 500;
                    byte[] body = Encoding.UTF8.GetBytes(Envelope(new XElement(Soap + "Fault",
                        new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message))));
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }

        /// <summary>One SOAP call: the operation is the body's element, its parameters are the element's children.</summary>
        byte[] Answer(XElement envelope, string root, HttpListenerResponse response)
        {
            XElement call = envelope.Element(Soap + "Body").Elements().First();
            XNamespace ns = call.Name.Namespace;
            Dictionary<string, string> args = call.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
            string op = call.Name.LocalName;
            Console.WriteLine(op + " " + string.Join(", ", args.Select(a => a.Key + "=" + a.Value)));
            response.ContentType = "text/xml; charset=utf-8";
            List<XElement> rows;
            string[] outs;
            if (op == "getSoftware")
            {
                Version asked;
                if (!Version.TryParse(args["productVer"], out asked))
                {
                    return Respond(ns, op, new List<XElement>(), root, "E001", "Bad product version: " + args["productVer"]);
                }
                rows = data.Elements("software")
                    .Where(s => (string)s.Attribute("productNo") == args["productNo"] && Version.Parse((string)s.Attribute("version")) > asked)
                    .OrderBy(s => Version.Parse((string)s.Attribute("version"))).ToList();
                outs = new[] { "softwareVersion", "requireVersion", "updataUrl", "versionTitle", "infoUrl", "updataSize" };
            }
            else if (op == "getDeviceProfile")
            {
                string since = args.ContainsKey("inSearchDate") ? args["inSearchDate"] : "";
                rows = data.Elements("profile").Where(p => ProfileKeys.All(k => Matches(p, k, args))
                    && string.CompareOrdinal((string)p.Attribute("openDate") ?? "", since) >= 0).ToList();
                outs = new[] { "machineCD" }.Concat(ProfileFields).ToArray();
            }
            else
            {
                throw new NotSupportedException("Operation not answered by the stand-in: " + op);
            }
            return Respond(ns, op, rows, root, "", "", outs);
        }

        static bool Matches(XElement profile, string key, Dictionary<string, string> args)
        {
            string asked;
            string name = char.ToLowerInvariant(key[0]) + key.Substring(1);
            return !args.TryGetValue("in" + key, out asked) || asked == "" || (string)profile.Attribute(name) == asked;
        }

        /// <summary>
        /// The response: the outputs (the first is the operation's result) are string arrays, one entry per row;
        /// updataUrl is the row's file under /download/, the sizes are its size, the URLs are made absolute.
        /// </summary>
        byte[] Respond(XNamespace ns, string op, List<XElement> rows, string root, string errorId, string errorMsg, params string[] outs)
        {
            XElement answer = new XElement(ns + (op + "Response"));
            for (int i = 0; i < outs.Length; i++)
            {
                answer.Add(new XElement(ns + outs[i], rows.Select(r => new XElement(ns + "string", Field(r, outs[i], root)))));
            }
            answer.Add(new XElement(ns + "errorID", errorId), new XElement(ns + "errorMsg", errorMsg));
            return Encoding.UTF8.GetBytes(Envelope(answer));
        }

        string Field(XElement row, string name, string root)
        {
            switch (name)
            {
                case "updataUrl": return root + "/download/" + (string)row.Attribute("file");
                case "softwareVersion": return (string)row.Attribute("version");
                case "updataSize":
                case "fileSize": return Package(row).Length.ToString();
                case "versionTitle": return (string)row.Attribute("title");
                case "infoUrl": return root + (string)row.Attribute("infoUrl");
                default: return (string)row.Attribute(name) ?? "";
            }
        }

        static string Envelope(XElement body)
        {
            return new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body))).ToString();
        }

        byte[] Download(string path, HttpListenerResponse response)
        {
            string name = path.StartsWith("/download/") ? Uri.UnescapeDataString(path.Substring(10)) : null;
            XElement row = data.Elements().FirstOrDefault(e => name != null && (string)e.Attribute("file") == name);
            if (row == null)
            {
                response.StatusCode = 404;
                return Encoding.UTF8.GetBytes("Not found: " + path);
            }
            response.ContentType = "application/octet-stream";
            return Package(row);
        }

        /// <summary>The row's file: a zip of its content elements (an update package is a zip archive).</summary>
        static byte[] Package(XElement row)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (XElement content in row.Elements("content"))
                    {
                        using (StreamWriter writer = new StreamWriter(zip.CreateEntry((string)content.Attribute("name")).Open()))
                        {
                            writer.Write(content.Value);
                        }
                    }
                }
                return stream.ToArray();
            }
        }
    }
}
