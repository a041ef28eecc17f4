using System.Net;
using System.Net.Sockets;
using KVSManager;
using SIPSorcery.Net;
using Stubs;
using Xunit;

namespace Tests.Net10;

/// <summary>
/// KvsStreamingService as CommandManager drives it on VIDEO_START/STOP_REQUEST, against the Kinesis Video signalling
/// stand-in on a free loopback port, the WebRTC stand-in and the stand-in camera; a viewer is played on the stand-in.
/// </summary>
public sealed class KvsStreamingTests : IDisposable
{
    sealed class Indicator : IStreamingIndicator
    {
        public readonly List<string> Calls = new();
        public void ShowLiveIndicator(string streamingId) => Calls.Add("LIVE " + streamingId);
        public void ShowStoppedAndAutoClose(string streamingId) => Calls.Add("STOPPED " + streamingId);
    }

    readonly HttpListener _listener = new();
    readonly string _endpoint;
    readonly Indicator _indicator = new();

    public KvsStreamingTests()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        _endpoint = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
        probe.Stop();
        _listener.Prefixes.Add(_endpoint + "/");
        _listener.Start();
        _ = new KinesisVideoServer().ServeAsync(_listener);
        Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_KINESIS_VIDEO", _endpoint);
        KvsStreamingService.SetIndicator(_indicator);
    }

    public void Dispose() => _listener.Close();

    static KvsStreamingService Service(string channel, IceServerMode mode = IceServerMode.StunOnly, int cameraIndex = 0, Guid? containerId = null) =>
        new(channel, "ap-northeast-1", cameraIndex, 64, 48, 10, "Camera stand-in", containerId, "SN1", "stream01", mode);

    async Task<List<string>> PlayViewerAsync(string channel, string clientId)
    {
        using var kvs = new Amazon.KinesisVideo.AmazonKinesisVideoClient(new Amazon.Runtime.BasicAWSCredentials("AKIDVIEWER", "secret"), Amazon.RegionEndpoint.APNortheast1);
        var channels = await kvs.ListSignalingChannelsAsync(new());
        string arn = channels.ChannelInfoList.Single(c => c.ChannelName == channel).ChannelARN;
        return await KinesisVideoServer.PlayViewerAsync(_endpoint.Replace("http", "ws"), arn, clientId, TimeSpan.FromSeconds(3));
    }

    [Fact]
    public async Task StartAnswersTheViewersOfferAndStopShowsStopped()
    {
        using var service = Service("printer-start");
        var states = new List<bool>();
        service.OnStreamingStateChanged += (_, on) => states.Add(on);

        await service.StartStreamingAsync("AKIDTEST", "secret", "token");
        Assert.True(service.IsStreaming);
        Assert.True(service.IsSignalingConnected);
        Assert.Equal(new[] { "LIVE stream01" }, _indicator.Calls);

        var received = await PlayViewerAsync("printer-start", "viewer-7");
        string answer = Assert.Single(received, m => m.StartsWith("SDP_ANSWER "));
        Assert.Contains("m=video 9 UDP/TLS/RTP/SAVPF 96", answer);
        Assert.Contains("a=rtcp-fb:96 nack pli", answer);
        Assert.Contains(received, m => m.StartsWith("ICE_CANDIDATE ") && m.Contains("typ host"));

        await service.StopStreamingAsync();
        Assert.False(service.IsStreaming);
        Assert.False(service.IsSignalingConnected);
        Assert.Equal(new[] { "LIVE stream01", "STOPPED stream01" }, _indicator.Calls);
        Assert.Equal(new[] { true, false }, states);
    }

    [Fact]
    public async Task EmptyKeysAreRejectedBeforeAnythingStarts()
    {
        using var service = Service("printer-nokeys");
        var ex = await Assert.ThrowsAsync<InvalidOperationException>(() => service.StartStreamingAsync("", ""));
        Assert.Contains("awsAccessKeyId=", ex.Message);
        Assert.False(service.IsStreaming);
        Assert.Empty(_indicator.Calls);
    }

    [Fact]
    public async Task MissingCameraStopsTheStartWithItsIndex()
    {
        using var service = Service("printer-nocamera", cameraIndex: 5, containerId: Guid.NewGuid());
        var ex = await Assert.ThrowsAsync<CameraCaptureStartException>(() => service.StartStreamingAsync("AKIDTEST", "secret", "token"));
        Assert.Contains("index 5", ex.Message);
        Assert.False(service.IsStreaming);
        Assert.Empty(_indicator.Calls);
    }

    [Fact]
    public async Task TurnOnlyTakesRelayServersFromTheChannelAndGathersNoHostCandidates()
    {
        using var service = Service("printer-turn", IceServerMode.TurnOnly);
        await service.StartStreamingAsync("AKIDTEST", "secret", "token");

        var received = await PlayViewerAsync("printer-turn", "viewer-8");
        Assert.Contains(received, m => m.StartsWith("SDP_ANSWER "));
        Assert.DoesNotContain(received, m => m.Contains("typ host"));
        await service.StopStreamingAsync();
    }

    [Fact]
    public void TurnServersAreOrderedTlsOverTcpFirstAndTurnsOverUdpLeftOut()
    {
        var servers = new[] { "turns:a:443?transport=udp", "turn:a:443?transport=udp", "turns:a:443?transport=tcp", "stun:a:443" }
            .Select(u => new RTCIceServer { urls = u }).ToList();
        var chosen = servers.Where(KvsWebRtcMaster.IsTurnOrTurnsTcp).OrderBy(KvsWebRtcMaster.GetTurnPriority).Select(s => s.urls);
        Assert.Equal(new[] { "turns:a:443?transport=tcp", "turn:a:443?transport=udp" }, chosen);
    }
}
