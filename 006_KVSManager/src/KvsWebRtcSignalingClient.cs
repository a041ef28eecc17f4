using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Amazon.Runtime;
using MainCtrl;

namespace KVSManager
{
    /// <summary>
    /// Client of a KVS signalling channel: a WebSocket to the channel's WSS endpoint, opened with a SigV4-presigned URL
    /// (X-Amz-ChannelARN, and X-Amz-ClientId for a viewer). Sent messages are
    /// {"action","recipientClientId","messagePayload"} with the payload in Base64; received ones become SignalingMessage.
    /// </summary>
    public class KvsWebRtcSignalingClient : IDisposable
    {
        private readonly string _channelArn;
        private readonly string _clientId;
        private readonly string _wssEndpoint;
        private readonly string _role;
        private readonly AWSCredentials _credentials;
        private ClientWebSocket _socket;
        private CancellationTokenSource _receiveCts;
        private readonly SemaphoreSlim _sendLock = new(1, 1);

        public event EventHandler<SignalingMessage> MessageReceived;
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event EventHandler<Exception> ErrorOccurred;

        public bool IsConnected => _socket?.State == WebSocketState.Open;

        public KvsWebRtcSignalingClient(string channelArn, string clientId, string wssEndpoint, string role, AWSCredentials awsCredentials)
        {
            _channelArn = channelArn;
            _clientId = clientId;
            _wssEndpoint = wssEndpoint;
            _role = role;
            _credentials = awsCredentials;
        }

        public async Task ConnectAsync()
        {
            var query = new SortedDictionary<string, string>(StringComparer.Ordinal) { ["X-Amz-ChannelARN"] = _channelArn };
            if (_role != "MASTER")
            {
                query["X-Amz-ClientId"] = _clientId;
            }
            var uri = new Uri(_wssEndpoint);
            if (_credentials != null)
            {
                Presign(uri, query, _credentials.GetCredentials());
            }
            var url = new UriBuilder(uri) { Query = string.Join("&", query.Select(q => q.Key + "=" + Uri.EscapeDataString(q.Value))) };

            _socket = new ClientWebSocket();
            await _socket.ConnectAsync(url.Uri, CancellationToken.None);
            _receiveCts = new CancellationTokenSource();
            _ = Task.Run(() => ReceiveLoopAsync(_socket, _receiveCts.Token));
            Connected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the SigV4 query parameters for a GET of the endpoint (service kinesisvideo, region from the channel ARN).
        /// </summary>
        private void Presign(Uri uri, SortedDictionary<string, string> query, ImmutableCredentials credentials)
        {
            string region = _channelArn.Split(':')[3];
            DateTime now = DateTime.UtcNow;
            string date = now.ToString("yyyyMMdd"), amzDate = now.ToString("yyyyMMdd'T'HHmmss'Z'");
            string scope = $"{date}/{region}/kinesisvideo/aws4_request";
            query["X-Amz-Algorithm"] = "AWS4-HMAC-SHA256";
            query["X-Amz-Credential"] = credentials.AccessKey + "/" + scope;
            query["X-Amz-Date"] = amzDate;
            query["X-Amz-Expires"] = "299";
            query["X-Amz-SignedHeaders"] = "host";
            if (credentials.UseToken)
            {
                query["X-Amz-Security-Token"] = credentials.Token;
            }
            string canonicalQuery = string.Join("&", query.Select(q => Uri.EscapeDataString(q.Key) + "=" + Uri.EscapeDataString(q.Value)));
            string canonicalRequest = $"GET\n{uri.AbsolutePath}\n{canonicalQuery}\nhost:{uri.Authority}\n\nhost\n{Hex(SHA256.HashData(Array.Empty<byte>()))}";
            string stringToSign = $"AWS4-HMAC-SHA256\n{amzDate}\n{scope}\n{Hex(SHA256.HashData(Encoding.UTF8.GetBytes(canonicalRequest)))}";
            byte[] key = Encoding.UTF8.GetBytes("AWS4" + credentials.SecretKey);
            foreach (string part in new[] { date, region, "kinesisvideo", "aws4_request" })
            {
                key = HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(part));
            }
            query["X-Amz-Signature"] = Hex(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(stringToSign)));
        }

        private static string Hex(byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();

        private async Task ReceiveLoopAsync(ClientWebSocket socket, CancellationToken token)
        {
            var buffer = new byte[16384];
            try
            {
                while (socket.State == WebSocketState.Open && !token.IsCancellationRequested)
                {
                    using var message = new MemoryStream();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await socket.ReceiveAsync(buffer, token);
                        message.Write(buffer, 0, result.Count);
                    } while (!result.EndOfMessage);

                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    // KVS sends empty frames as keep-alives.
                    if (message.Length == 0)
                    {
                        continue;
                    }
                    try
                    {
                        var received = JsonSerializer.Deserialize<SignalingMessage>(message.ToArray());
                        if (received?.MessageType != null)
                        {
                            MessageReceived?.Invoke(this, received);
                        }
                    }
                    catch (JsonException ex)
                    {
                        ErrorOccurred?.Invoke(this, ex);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex) when (ex is WebSocketException or ObjectDisposedException)
            {
                if (!token.IsCancellationRequested)
                {
                    ErrorOccurred?.Invoke(this, ex);
                }
            }
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        public Task SendAnswerAsync(string answerJson, string recipientClientId) => SendAsync("SDP_ANSWER", answerJson, recipientClientId);

        public Task SendIceCandidateAsync(string candidateJson, string recipientClientId) => SendAsync("ICE_CANDIDATE", candidateJson, recipientClientId);

        private async Task SendAsync(string action, string payloadJson, string recipientClientId)
        {
            if (!IsConnected)
            {
                throw new InvalidOperationException("Signaling channel is not connected");
            }
            var message = JsonSerializer.SerializeToUtf8Bytes(new
            {
                action,
                recipientClientId,
                messagePayload = Convert.ToBase64String(Encoding.UTF8.GetBytes(payloadJson))
            });
            await _sendLock.WaitAsync();
            try
            {
                await _socket.SendAsync(message, WebSocketMessageType.Text, true, CancellationToken.None);
            }
            finally
            {
                _sendLock.Release();
            }
            MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcSignalingClient] Sent {action} to '{recipientClientId}'");
        }

        public async Task DisconnectAsync()
        {
            if (IsConnected)
            {
                try
                {
                    await _socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                }
                catch (WebSocketException ex)
                {
                    ErrorOccurred?.Invoke(this, ex);
                }
            }
            _receiveCts?.Cancel();
        }

        public void Dispose()
        {
            _receiveCts?.Cancel();
            _socket?.Dispose();
            _receiveCts?.Dispose();
        }
    }
}
