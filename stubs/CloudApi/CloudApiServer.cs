// Stand-in for the cloud's REST web API (007 MainCtrl SignInDashBoard and WebAPIs): an HTTP server on 127.0.0.1.
// It takes the four calls under any environment prefix (/prd, /stg, /prd-test, /new-feature), checks the headers
// and parameters each needs, and answers from what it was sent: sign-in gives an organisation per user and a
// token; the printer calls must name that organisation. Errors answer "(code) reason", as the code reads them.
// Start: dotnet stubs/CloudApi/bin/Debug/CloudApi.dll <port>; the code is pointed at it with MAINCTRL_API_URL.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;

namespace Stubs;

public class CloudApiServer
{
    const string Login = "/front/login", Judge = "/printers/devicecode/judge", Certificate = "/printers/certificate",
                 ControlResult = "/printers/control_printer/result";
    static readonly string[] Calls = [Login, Judge, Certificate, ControlResult];
    readonly ConcurrentDictionary<string, string> _uploaderBySerial = new();
    readonly ConcurrentQueue<Dictionary<string, string>> _controlResults = new();

    public static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
        listener.Start();
        Console.WriteLine($"Cloud API stand-in on http://127.0.0.1:{args[0]}/");
        new CloudApiServer().Serve(listener);
    }

    /// <summary>Answers the requests of a started listener until it is stopped.</summary>
    public void Serve(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
            using var response = context.Response;
            var (status, answer) = Handle(context.Request);
            Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} -> {status}");
            response.StatusCode = status;
            response.ContentType = "application/json";
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }

    (int, object) Handle(HttpListenerRequest request)
    {
        string accessKey = request.Headers["Authorization"], user = request.Headers["User"], password = request.Headers["Password"];
        if (string.IsNullOrEmpty(accessKey) || string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
            return Fail(401, "Unauthorized");
        string organizationId = OrganizationOf(user);
        string call = Calls.FirstOrDefault(c => request.Url.AbsolutePath.EndsWith(c, StringComparison.Ordinal));
        if (call == null) return Fail(404, "Not Found");
        if (request.HttpMethod != (call == Judge ? "GET" : "POST")) return Fail(405, "Method Not Allowed");
        if (call == Login)
            return (200, new { organization_id = organizationId, user_id = user, token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)),
                               token_expiry = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds() });

        var p = Parameters(call == Judge ? request.Url.Query.TrimStart('?') : new StreamReader(request.InputStream).ReadToEnd());
        string[] required = call == Judge ? ["OrganizationId", "serial_number", "DeviceCode"]
            : call == Certificate ? ["OrganizationId", "serial_number", "PrinterModel", "PrinterName"]
            : ["OrganizationId", "serial_number", "controlType", "result", "operationId"];
        if (required.Any(name => string.IsNullOrEmpty(p.GetValueOrDefault(name)))) return Fail(400, "Bad Request");
        if (p["OrganizationId"] != organizationId) return Fail(403, "Forbidden");

        if (call == Judge)
        {
            // The first PC that asks for a printer becomes its uploader.
            string uploader = _uploaderBySerial.GetOrAdd(p["serial_number"], p["DeviceCode"]);
            return (200, new { serial_number = p["serial_number"], device_code = p["DeviceCode"], is_priority_upload = uploader == p["DeviceCode"] });
        }
        if (call == Certificate)
        {
            using var key = RSA.Create(2048);
            var certificateRequest = new CertificateRequest($"CN={p["PrinterModel"]}_{p["serial_number"]}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using var certificate = certificateRequest.CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddYears(1));
            return (200, new { serial_number = p["serial_number"], printer_name = p["PrinterName"], thing_name = $"{p["PrinterModel"]}_{p["serial_number"]}",
                               certificate_pem = certificate.ExportCertificatePem(), private_key = key.ExportRSAPrivateKeyPem() });
        }
        if (!bool.TryParse(p["result"], out bool result)) return Fail(400, "Bad Request");
        _controlResults.Enqueue(p);
        return (200, new { operationId = p["operationId"], serial_number = p["serial_number"], controlType = p["controlType"], result, recorded = _controlResults.Count });
    }

    static (int, object) Fail(int status, string reason) => (status, new { message = $"({status}) {reason}" });

    static string OrganizationOf(string user) =>
        "org-" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(user)))[..12].ToLowerInvariant();

    static Dictionary<string, string> Parameters(string text) =>
        text.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=', 2))
            .ToDictionary(kv => Uri.UnescapeDataString(kv[0]), kv => kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "");
}
