// Stand-in for AWS Kinesis Video Streams signalling (the service behind 006 KVSManager): one HTTP server on 127.0.0.1
// that answers the control plane (POST /listSignalingChannels, /createSignalingChannel, /getSignalingChannelEndpoint:
// its own address as the WSS and HTTPS endpoints), the ICE configuration (POST /v1/get-ice-server-config: TURN URIs
// with a user and password made per call) and the signalling WebSocket (GET with X-Amz-ChannelARN, X-Amz-ClientId for
// a viewer, and a SigV4 presignature): it relays {"action","recipientClientId","messagePayload"} from the master to
// the viewer named, and from a viewer to the channel's master, as {"messageType","messagePayload","senderClientId"}.
// Requests without credentials are refused (403).
// Start: dotnet stubs/KinesisVideo/bin/Debug/KinesisVideo.dll <port>
// Viewer: dotnet stubs/KinesisVideo/bin/Debug/KinesisVideo.dll viewer <port> <channel name> [seconds]
//   sends an SDP offer and an ICE candidate to the channel's master and prints what it gets back.
using System.Collections.Concurrent;
using System.Net;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Stubs;

public class KinesisVideoServer
{
    readonly ConcurrentDictionary<string, string> _arnByName = new();
    readonly ConcurrentDictionary<string, WebSocket> _masters = new(), _viewers = new();
    string _address;

    public static async Task Main(string[] args)
    {
        if (args[0] == "viewer")
        {
            string endpoint = $"http://127.0.0.1:{args[1]}";
            using var http = new HttpClient();
            http.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "AWS4-HMAC-SHA256 Credential=VIEWERKEY/20260101/local/kinesisvideo/aws4_request");
            var channels = JsonNode.Parse(await (await http.PostAsync(endpoint + "/listSignalingChannels", new StringContent("{}"))).Content.ReadAsStringAsync());
            string arn = channels["ChannelInfoList"].AsArray().First(c => (string)c["ChannelName"] == args[2])["ChannelARN"].ToString();
            foreach (var line in await PlayViewerAsync(endpoint.Replace("http", "ws"), arn, "viewer-1", TimeSpan.FromSeconds(args.Length > 3 ? int.Parse(args[3]) : 8)))
                Console.WriteLine(line);
            return;
        }
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
        listener.Start();
        Console.WriteLine($"Kinesis Video signalling stand-in on http://127.0.0.1:{args[0]}/");
        await new KinesisVideoServer().ServeAsync(listener);
    }

    /// <summary>Answers the requests of a started listener until it is stopped.</summary>
    public async Task ServeAsync(HttpListener listener)
    {
        _address = listener.Prefixes.First().TrimEnd('/');
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); } catch (Exception e) when (e is HttpListenerException or ObjectDisposedException) { return; }
            _ = Task.Run(() => HandleAsync(context));
        }
    }

    async Task HandleAsync(HttpListenerContext context)
    {
        var request = context.Request;
        if (request.IsWebSocketRequest)
        {
            await SignalAsync(context);
            return;
        }
        using var response = context.Response;
        var (status, answer) = Answer(request);
        response.StatusCode = status;
        response.ContentType = "application/json";
        var bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
        await response.OutputStream.WriteAsync(bytes);
    }

    (int, JsonNode) Answer(HttpListenerRequest request)
    {
        if (request.HttpMethod != "POST") return Error(405, "MethodNotAllowed", "POST only");
        if (request.Headers["Authorization"]?.Contains("Credential=") != true) return Error(403, "MissingAuthenticationTokenException", "No credentials");
        JsonNode body = JsonNode.Parse(new StreamReader(request.InputStream).ReadToEnd()) ?? new JsonObject();
        string arn = (string)body["ChannelARN"];
        switch (request.Url.AbsolutePath)
        {
            case "/listSignalingChannels":
                return (200, new JsonObject { ["ChannelInfoList"] = new JsonArray(_arnByName.Select(c => (JsonNode)new JsonObject { ["ChannelName"] = c.Key, ["ChannelARN"] = c.Value }).ToArray()) });
            case "/createSignalingChannel":
                string name = (string)body["ChannelName"];
                if (string.IsNullOrEmpty(name)) return Error(400, "InvalidArgumentException", "ChannelName is required");
                if ((string)body["ChannelType"] != "SINGLE_MASTER") return Error(400, "InvalidArgumentException", "Only SINGLE_MASTER channels");
                string created = $"arn:aws:kinesisvideo:local:000000000000:channel/{name}/{DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()}";
                if (!_arnByName.TryAdd(name, created)) return Error(400, "ResourceInUseException", "Channel exists: " + name);
                return (200, new JsonObject { ["ChannelARN"] = created });
            case "/getSignalingChannelEndpoint":
                if (!_arnByName.Values.Contains(arn)) return Error(404, "ResourceNotFoundException", "No channel " + arn);
                var endpoints = new JsonArray();
                foreach (var protocol in body["SingleMasterChannelEndpointConfiguration"]?["Protocols"]?.AsArray().Select(p => (string)p) ?? [])
                    endpoints.Add(new JsonObject { ["Protocol"] = protocol, ["ResourceEndpoint"] = protocol == "WSS" ? _address.Replace("http", "ws") : _address });
                return (200, new JsonObject { ["ResourceEndpointList"] = endpoints });
            case "/v1/get-ice-server-config":
                if (!_arnByName.Values.Contains(arn)) return Error(404, "ResourceNotFoundException", "No channel " + arn);
                string host = "127-0-0-1.t-local.kinesisvideo.local";
                return (200, new JsonObject
                {
                    ["IceServerList"] = new JsonArray(new JsonObject
                    {
                        ["Uris"] = new JsonArray($"turn:{host}:443?transport=udp", $"turns:{host}:443?transport=udp", $"turns:{host}:443?transport=tcp"),
                        ["Username"] = $"{DateTimeOffset.UtcNow.AddMinutes(5).ToUnixTimeSeconds()}:{arn}",
                        ["Password"] = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)),
                        ["Ttl"] = 300
                    })
                });
            default:
                return Error(404, "UnknownOperationException", request.Url.AbsolutePath);
        }
    }

    static (int, JsonNode) Error(int status, string type, string message) => (status, new JsonObject { ["__type"] = type, ["message"] = message });

    async Task SignalAsync(HttpListenerContext context)
    {
        var query = context.Request.QueryString;
        string arn = query["X-Amz-ChannelARN"], clientId = query["X-Amz-ClientId"];
        if (string.IsNullOrEmpty(query["X-Amz-Signature"]) || string.IsNullOrEmpty(query["X-Amz-Credential"]) || !_arnByName.Values.Contains(arn))
        {
            context.Response.StatusCode = 403;
            context.Response.Close();
            return;
        }
        var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
        var peers = clientId == null ? _masters : _viewers;
        string key = clientId == null ? arn : arn + "|" + clientId;
        peers[key] = socket;
        Console.WriteLine($"{(clientId == null ? "master" : "viewer " + clientId)} connected to {arn}");
        try
        {
            var buffer = new byte[65536];
            while (socket.State == WebSocketState.Open)
            {
                using var message = new MemoryStream();
                WebSocketReceiveResult result;
                do { result = await socket.ReceiveAsync(buffer, CancellationToken.None); message.Write(buffer, 0, result.Count); } while (!result.EndOfMessage);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                    break;
                }
                var sent = JsonNode.Parse(message.ToArray());
                string action = (string)sent["action"], recipient = (string)sent["recipientClientId"];
                Console.WriteLine($"{clientId ?? "master"} -> {(clientId == null ? recipient : "master")}: {action}");
                WebSocket target = clientId == null ? _viewers.GetValueOrDefault(arn + "|" + recipient) : _masters.GetValueOrDefault(arn);
                if (target?.State != WebSocketState.Open) continue;
                var relayed = new JsonObject { ["messageType"] = action, ["messagePayload"] = (string)sent["messagePayload"], ["senderClientId"] = clientId ?? "" };
                lock (target) target.SendAsync(Encoding.UTF8.GetBytes(relayed.ToJsonString()), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
            }
        }
        catch (WebSocketException) { }
        finally
        {
            peers.TryRemove(new KeyValuePair<string, WebSocket>(key, socket));
            Console.WriteLine($"{clientId ?? "master"} left {arn}");
        }
    }

    /// <summary>
    /// Plays a viewer: connects with its client ID, sends an SDP offer for one video stream and one ICE candidate to
    /// the master, and returns each message received within the time as "TYPE decoded payload".
    /// </summary>
    public static async Task<List<string>> PlayViewerAsync(string wssEndpoint, string channelArn, string clientId, TimeSpan time)
    {
        using var socket = new ClientWebSocket();
        await socket.ConnectAsync(new Uri($"{wssEndpoint}/?X-Amz-ChannelARN={Uri.EscapeDataString(channelArn)}&X-Amz-ClientId={clientId}" +
            "&X-Amz-Credential=VIEWERKEY%2F20260101%2Flocal%2Fkinesisvideo%2Faws4_request&X-Amz-Signature=viewer"), CancellationToken.None);
        string offer = "v=0\r\no=- 1 2 IN IP4 127.0.0.1\r\ns=-\r\nt=0 0\r\na=group:BUNDLE 0\r\nm=video 9 UDP/TLS/RTP/SAVPF 96\r\nc=IN IP4 0.0.0.0\r\n" +
            "a=mid:0\r\na=recvonly\r\na=ice-ufrag:view\r\na=ice-pwd:viewerpasswordviewerpass\r\na=setup:actpass\r\na=rtpmap:96 VP8/90000\r\n";
        await SendAsync(socket, "SDP_OFFER", JsonSerializer.Serialize(new { type = "offer", sdp = offer }));
        await SendAsync(socket, "ICE_CANDIDATE", JsonSerializer.Serialize(new { candidate = "candidate:1 1 udp 2130706431 127.0.0.1 50000 typ host", sdpMid = "0", sdpMLineIndex = 0 }));
        var received = new List<string>();
        using var cts = new CancellationTokenSource(time);
        var buffer = new byte[65536];
        try
        {
            while (true)
            {
                using var message = new MemoryStream();
                WebSocketReceiveResult result;
                do { result = await socket.ReceiveAsync(buffer, cts.Token); message.Write(buffer, 0, result.Count); } while (!result.EndOfMessage);
                if (result.MessageType == WebSocketMessageType.Close) break;
                var json = JsonNode.Parse(message.ToArray());
                received.Add($"{json["messageType"]} {Encoding.UTF8.GetString(Convert.FromBase64String((string)json["messagePayload"]))}");
            }
        }
        catch (OperationCanceledException) { }
        return received;
    }

    static Task SendAsync(ClientWebSocket socket, string action, string payload) =>
        socket.SendAsync(JsonSerializer.SerializeToUtf8Bytes(new { action, messagePayload = Convert.ToBase64String(Encoding.UTF8.GetBytes(payload)) }),
            WebSocketMessageType.Text, true, CancellationToken.None);
}
