// Stand-in for AWS S3 (the log upload of 007 MainCtrl's CloudUploadUtility): an HTTP server on 127.0.0.1 that
// takes signed PUT Object requests in path style (/bucket/key) and stores each object as <folder>/<bucket>/<key>.
// Start: dotnet stubs/S3/bin/Debug/S3.dll <port> <folder>; the SDK is pointed at it with AWS_ENDPOINT_URL_S3.
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Stubs;

public static class S3Server
{
    public static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
        listener.Start();
        Console.WriteLine($"S3 stand-in on http://127.0.0.1:{args[0]}/, storing under {Path.GetFullPath(args[1])}");
        Serve(listener, args[1]);
    }

    /// <summary>Answers the requests of a started listener until it is stopped.</summary>
    public static void Serve(HttpListener listener, string folder)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
            using var response = context.Response;
            var (status, body) = Handle(context.Request, folder, response);
            response.StatusCode = status;
            var bytes = Encoding.UTF8.GetBytes(body);
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }

    static (int, string) Handle(HttpListenerRequest request, string folder, HttpListenerResponse response)
    {
        string auth = request.Headers["Authorization"] ?? "";
        if (!auth.StartsWith("AWS4-HMAC-SHA256 Credential=", StringComparison.Ordinal))
            return (403, Error("AccessDenied", "The request is not signed."));
        if (request.HttpMethod != "PUT")
            return (405, Error("MethodNotAllowed", "Only PUT Object is served."));
        var parts = request.Url.AbsolutePath.TrimStart('/').Split('/', 2);
        if (parts.Length < 2 || parts[0] == "" || parts[1] == "" || parts[1].Split('/').Contains(".."))
            return (400, Error("InvalidRequest", "Path-style /bucket/key expected."));

        using var raw = new MemoryStream();
        request.InputStream.CopyTo(raw);
        bool awsChunked = (request.Headers["x-amz-content-sha256"] ?? "").StartsWith("STREAMING-", StringComparison.Ordinal)
            || (request.Headers["Content-Encoding"] ?? "").Contains("aws-chunked");
        byte[] data = awsChunked ? DecodeAwsChunked(raw.ToArray()) : raw.ToArray();

        string path = Path.Combine(folder, parts[0], Uri.UnescapeDataString(parts[1]));
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
        response.AddHeader("ETag", "\"" + Convert.ToHexString(MD5.HashData(data)).ToLowerInvariant() + "\"");
        Console.WriteLine($"PUT {parts[0]}/{parts[1]} ({data.Length} bytes)");
        return (200, "");
    }

    /// <summary>aws-chunked body: "hex-size[;chunk-signature=...]\r\n" data "\r\n" ... up to a size of 0, then trailers.</summary>
    static byte[] DecodeAwsChunked(byte[] body)
    {
        using var data = new MemoryStream();
        int pos = 0;
        while (true)
        {
            int lineEnd = IndexOfCrLf(body, pos);
            string header = Encoding.ASCII.GetString(body, pos, lineEnd - pos);
            int size = Convert.ToInt32(header.Split(';')[0], 16);
            pos = lineEnd + 2;
            if (size == 0) return data.ToArray();
            data.Write(body, pos, size);
            pos += size + 2;
        }
    }

    static int IndexOfCrLf(byte[] body, int start)
    {
        for (int i = start; i + 1 < body.Length; i++)
            if (body[i] == '\r' && body[i + 1] == '\n') return i;
        throw new InvalidDataException("Malformed aws-chunked body.");
    }

    static string Error(string code, string message) =>
        $"<?xml version=\"1.0\" encoding=\"UTF-8\"?><Error><Code>{code}</Code><Message>{message}</Message></Error>";
}
