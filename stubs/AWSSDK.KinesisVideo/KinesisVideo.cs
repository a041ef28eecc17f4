// Stand-in for the packages AWSSDK.KinesisVideo and AWSSDK.KinesisVideoSignalingChannels (not served): the KVS
// control-plane client (signalling channels and their endpoints) and the signalling-channels client (ICE server
// configuration), with the members 006 KVSManager calls. They send the service's JSON requests over HTTP: the control
// plane to the endpoint in AWS_ENDPOINT_URL_KINESIS_VIDEO (the SDK's own per-service setting; without it the real
// regional endpoint), the ICE configuration to the config's ServiceURL. stubs/KinesisVideo answers them here.
// Requests carry the access key as the SDK's signed requests do; the signature itself is not computed.
using System.Net.Http.Json;
using System.Text.Json;
using Amazon;
using Amazon.Runtime;

namespace Amazon.KinesisVideo
{
    using Amazon.KinesisVideo.Model;

    public class ChannelType : ConstantClass
    {
        public static readonly ChannelType SINGLE_MASTER = new("SINGLE_MASTER");
        public ChannelType(string value) : base(value) { }
    }

    public class ChannelRole : ConstantClass
    {
        public static readonly ChannelRole MASTER = new("MASTER");
        public static readonly ChannelRole VIEWER = new("VIEWER");
        public ChannelRole(string value) : base(value) { }
    }

    public class ChannelProtocol : ConstantClass
    {
        public static readonly ChannelProtocol WSS = new("WSS");
        public static readonly ChannelProtocol HTTPS = new("HTTPS");
        public ChannelProtocol(string value) : base(value) { }
    }

    public class AmazonKinesisVideoClient : IDisposable
    {
        readonly KvsHttp _http;

        public AmazonKinesisVideoClient(RegionEndpoint region) : this(null, region) { }

        public AmazonKinesisVideoClient(AWSCredentials credentials, RegionEndpoint region)
        {
            string endpoint = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL_KINESIS_VIDEO") ?? $"https://kinesisvideo.{region.SystemName}.amazonaws.com";
            _http = new KvsHttp(endpoint, credentials, region.SystemName);
        }

        public async Task<ListSignalingChannelsResponse> ListSignalingChannelsAsync(ListSignalingChannelsRequest request, CancellationToken cancellationToken = default)
        {
            var json = await _http.PostAsync("/listSignalingChannels", new { }, cancellationToken);
            return new ListSignalingChannelsResponse
            {
                ChannelInfoList = json.GetProperty("ChannelInfoList").EnumerateArray()
                    .Select(c => new ChannelInfo { ChannelName = c.GetProperty("ChannelName").GetString(), ChannelARN = c.GetProperty("ChannelARN").GetString() }).ToList()
            };
        }

        public async Task<CreateSignalingChannelResponse> CreateSignalingChannelAsync(CreateSignalingChannelRequest request, CancellationToken cancellationToken = default)
        {
            var json = await _http.PostAsync("/createSignalingChannel", new
            {
                request.ChannelName,
                ChannelType = request.ChannelType?.Value,
                SingleMasterConfiguration = new { request.SingleMasterConfiguration?.MessageTtlSeconds }
            }, cancellationToken);
            return new CreateSignalingChannelResponse { ChannelARN = json.GetProperty("ChannelARN").GetString() };
        }

        public async Task<GetSignalingChannelEndpointResponse> GetSignalingChannelEndpointAsync(GetSignalingChannelEndpointRequest request, CancellationToken cancellationToken = default)
        {
            var config = request.SingleMasterChannelEndpointConfiguration;
            var json = await _http.PostAsync("/getSignalingChannelEndpoint", new
            {
                request.ChannelARN,
                SingleMasterChannelEndpointConfiguration = new { config?.Protocols, Role = config?.Role?.Value }
            }, cancellationToken);
            return new GetSignalingChannelEndpointResponse
            {
                ResourceEndpointList = json.GetProperty("ResourceEndpointList").EnumerateArray()
                    .Select(e => new ResourceEndpointListItem { Protocol = new ChannelProtocol(e.GetProperty("Protocol").GetString()), ResourceEndpoint = e.GetProperty("ResourceEndpoint").GetString() }).ToList()
            };
        }

        public void Dispose() => _http.Dispose();
    }

    /// <summary>JSON over HTTP POST; an error answer ({"__type","message"}) becomes AmazonServiceException.</summary>
    internal sealed class KvsHttp : IDisposable
    {
        readonly HttpClient _client;
        readonly AWSCredentials _credentials;
        readonly string _region;

        public KvsHttp(string endpoint, AWSCredentials credentials, string region)
        {
            _client = new HttpClient { BaseAddress = new Uri(endpoint) };
            _credentials = credentials;
            _region = region;
        }

        public async Task<JsonElement> PostAsync(string path, object body, CancellationToken cancellationToken)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = new StringContent(JsonSerializer.Serialize(body), System.Text.Encoding.UTF8, "application/json") };
            var credentials = _credentials?.GetCredentials();
            if (credentials != null)
            {
                request.Headers.TryAddWithoutValidation("Authorization",
                    $"AWS4-HMAC-SHA256 Credential={credentials.AccessKey}/{DateTime.UtcNow:yyyyMMdd}/{_region}/kinesisvideo/aws4_request");
                if (credentials.UseToken) request.Headers.Add("X-Amz-Security-Token", credentials.Token);
            }
            using var response = await _client.SendAsync(request, cancellationToken);
            var json = await response.Content.ReadFromJsonAsync<JsonElement>(cancellationToken);
            if (!response.IsSuccessStatusCode)
            {
                string type = json.TryGetProperty("__type", out var t) ? t.GetString() : response.StatusCode.ToString();
                throw new AmazonServiceException($"{type}: {(json.TryGetProperty("message", out var m) ? m.GetString() : "")}", ErrorType.Sender, type, "", response.StatusCode);
            }
            return json;
        }

        public void Dispose() => _client.Dispose();
    }
}

namespace Amazon.KinesisVideo.Model
{
    public class ChannelInfo { public string ChannelName { get; set; } public string ChannelARN { get; set; } }
    public class ListSignalingChannelsRequest { }
    public class ListSignalingChannelsResponse { public List<ChannelInfo> ChannelInfoList { get; set; } = new(); }
    public class SingleMasterConfiguration { public int? MessageTtlSeconds { get; set; } }
    public class CreateSignalingChannelRequest
    {
        public string ChannelName { get; set; }
        public ChannelType ChannelType { get; set; }
        public SingleMasterConfiguration SingleMasterConfiguration { get; set; }
    }
    public class CreateSignalingChannelResponse { public string ChannelARN { get; set; } }
    public class SingleMasterChannelEndpointConfiguration
    {
        public List<string> Protocols { get; set; }
        public ChannelRole Role { get; set; }
    }
    public class GetSignalingChannelEndpointRequest
    {
        public string ChannelARN { get; set; }
        public SingleMasterChannelEndpointConfiguration SingleMasterChannelEndpointConfiguration { get; set; }
    }
    public class ResourceEndpointListItem { public ChannelProtocol Protocol { get; set; } public string ResourceEndpoint { get; set; } }
    public class GetSignalingChannelEndpointResponse { public List<ResourceEndpointListItem> ResourceEndpointList { get; set; } = new(); }
}

namespace Amazon.KinesisVideoSignalingChannels
{
    using Amazon.KinesisVideo;
    using Amazon.KinesisVideoSignalingChannels.Model;

    public class AmazonKinesisVideoSignalingChannelsConfig { public string ServiceURL { get; set; } }

    public class AmazonKinesisVideoSignalingChannelsClient : IDisposable
    {
        readonly KvsHttp _http;

        public AmazonKinesisVideoSignalingChannelsClient(AmazonKinesisVideoSignalingChannelsConfig config) : this(null, config) { }

        public AmazonKinesisVideoSignalingChannelsClient(AWSCredentials credentials, AmazonKinesisVideoSignalingChannelsConfig config)
        {
            _http = new KvsHttp(config.ServiceURL, credentials, "");
        }

        public async Task<GetIceServerConfigResponse> GetIceServerConfigAsync(GetIceServerConfigRequest request, CancellationToken cancellationToken = default)
        {
            var json = await _http.PostAsync("/v1/get-ice-server-config", new { request.ChannelARN }, cancellationToken);
            return new GetIceServerConfigResponse
            {
                IceServerList = json.GetProperty("IceServerList").EnumerateArray().Select(s => new IceServer
                {
                    Uris = s.GetProperty("Uris").EnumerateArray().Select(u => u.GetString()).ToList(),
                    Username = s.GetProperty("Username").GetString(),
                    Password = s.GetProperty("Password").GetString(),
                    Ttl = s.GetProperty("Ttl").GetInt32()
                }).ToList()
            };
        }

        public void Dispose() => _http.Dispose();
    }
}

namespace Amazon.KinesisVideoSignalingChannels.Model
{
    public class GetIceServerConfigRequest { public string ChannelARN { get; set; } }
    public class IceServer
    {
        public List<string> Uris { get; set; } = new();
        public string Username { get; set; }
        public string Password { get; set; }
        public int Ttl { get; set; }
    }
    public class GetIceServerConfigResponse { public List<IceServer> IceServerList { get; set; } = new(); }
}
