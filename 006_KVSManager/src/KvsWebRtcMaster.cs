/*
 * Runs the master side of a Kinesis Video Streams WebRTC session: it finds or creates a
 * single-master signaling channel, fetches its endpoints, builds ICE servers for the chosen mode
 * and creates a SIPSorcery peer connection. Callers run InitializeAsync first, because
 * AddExternalVideoTrackAsync and ConnectSignalingAsync depend on state it sets. When a Viewer's
 * SDP offer arrives through the signaling client, the Viewer is marked ready, the offer is
 * answered with the gathered candidates, and queued local candidates are then sent. Camera bitmaps
 * are converted to RGB, VP8-encoded under one lock and sent once the peer connection is connecting
 * or connected. TaskCompletionSource gates let callers await each of these milestones.
 */
using Amazon;
using Amazon.KinesisVideo;
using Amazon.KinesisVideo.Model;
using Amazon.Runtime;
using Amazon.KinesisVideoSignalingChannels;
using Amazon.KinesisVideoSignalingChannels.Model;
using SIPSorcery.Net;
using SIPSorceryMedia.Abstractions;
using SIPSorceryMedia.Encoders;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using MainCtrl;
using MainCtrl.Streaming;

namespace KVSManager;

/// <summary>
/// AWS KVS WebRTC Master Client
/// </summary>
public class KvsWebRtcMaster
{
    private readonly string _channelName;
    private readonly string _region;
    private readonly AmazonKinesisVideoClient _kvsClient;
    /// <summary>
    /// Null when the first constructor is used. GetIceServerConfigAsync then builds its client
    /// without credentials, and the value is passed as it stands to the signaling client.
    /// </summary>
    private readonly AWSCredentials? _awsCredentials;
    
    /// <summary>
    /// Set by InitializeAsync. ConnectSignalingAsync refuses to run while this or the WSS endpoint
    /// is null or empty.
    /// </summary>
    private string? _channelArn;
    private string? _wssEndpoint;
    
    /// <summary>
    /// Created by CreatePeerConnection during InitializeAsync. Every handler and sender in the
    /// class returns early while it is null.
    /// </summary>
    private RTCPeerConnection? _peerConnection;
    private KvsWebRtcSignalingClient? _signalingClient;
    private CameraVideoSource? _cameraSource;

    /// <summary>
    /// Kept together with the handler delegate so that CleanupAsync can unsubscribe exactly the
    /// delegate that AddExternalVideoTrackAsync attached.
    /// </summary>
    private MainCtrl.Streaming.CameraSession? _externalCameraSession;
    private Action<System.Drawing.Bitmap>? _frameHandler;
    private MediaStreamTrack? _videoTrack;
    private VpxVideoEncoder? _videoEncoder;
    /// <summary>
    /// Serialises VP8 encoding, ForceKeyFrame requests and encoder disposal. It is needed because
    /// frames, RTCP reports, signaling and cleanup arrive on different threads.
    /// </summary>
    private readonly object _encoderLock = new object();

    private readonly IceServerMode _iceServerMode;
    private readonly bool _forceTurnOnFailure;

    // 중지 상태 추적
    private volatile bool _isStopping;
    private volatile bool _isSignalingConnected;

    // Failure diagnosis: Viewer ICE candidate tracking
    private int _viewerHostCandidates;
    private int _viewerSrflxCandidates;
    private int _viewerRelayCandidates;
    private int _viewerPrflxCandidates;
    private int _viewerMdnsCandidates;
    private readonly List<string> _viewerHostAddresses = new();      // IP addresses of host candidates
    private readonly object _viewerHostAddressesLock = new object();

    // TURN Diagnostic: Master and Viewer relay IP tracking
    private readonly HashSet<string> _viewerRelayAddresses = new(); // Viewer's TURN server IPs
    private readonly object _viewerRelayAddressesLock = new object();
    private readonly HashSet<string> _masterRelayAddresses = new(); // Master's TURN server IPs
    private readonly object _masterRelayAddressesLock = new object();
    /// <summary>
    /// Filled only by GetIceServerConfigAsync. It stays empty in StunOnly mode because
    /// InitializeAsync skips that call.
    /// </summary>
    private readonly List<string> _configuredTurnServers = new(); // Configured TURN server addresses

    // Viewer Ready 핸드셰이크 (KVS 웹 뷰어 클라이언트 준비 확인용)
    private string? _currentViewerClientId;
    private volatile bool _isViewerReady;
    /// <summary>
    /// One of four single-waiter gates. Each Wait method installs a fresh source under its lock,
    /// and the event side completes whichever source is current through a null-conditional call.
    /// </summary>
    private TaskCompletionSource<bool>? _viewerReadyTcs;
    private readonly object _viewerReadyTcsLock = new object();

    // WebRTC 연결 완료 대기 ('connected' ICE 상태 확인용)
    private TaskCompletionSource<bool>? _connectionTcs;
    private readonly object _connectionTcsLock = new object();

    // 비디오 인코딩 준비 대기 (첫 번째 프레임 인코딩 성공 확인용)
    private TaskCompletionSource<bool>? _frameReadyTcs;
    private readonly object _frameReadyTcsLock = new object();
    private volatile bool _isFirstFrameProcessed;  // 첫 프레임 처리 여부

    // 첫 프레임 전송 완료 대기 (실제 전송 확인용)
    private TaskCompletionSource<bool>? _firstFrameSentTcs;
    private readonly object _firstFrameSentTcsLock = new object();
    private volatile bool _isFirstFrameSent;  // 첫 프레임 전송 완료 여부

    /// <summary>
    /// Master가 첫 번째 프레임을 KVS로 전송 완료할 때까지 대기합니다 (실제 전송 확인).
    /// </summary>
    public async Task<bool> WaitForFirstFrameSentAsync(TimeSpan timeout)
    {
        // A fast path without the lock. The flag is set by the frame handler before it completes
        // the source.
        if (_isFirstFrameSent)
        {
            MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] First frame already sent");
            return true;
        }

        TaskCompletionSource<bool> tcs;
        lock (_firstFrameSentTcsLock)
        {
            // This replaces any source left by a concurrent caller, and only the newest one is
            // completed by the frame handler. RunContinuationsAsynchronously keeps the waiter's
            // continuation from running inline on the camera thread while that thread holds
            // _encoderLock.
            _firstFrameSentTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            tcs = _firstFrameSentTcs;
        }

        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Waiting for first frame to be sent (timeout: {timeout.TotalSeconds}s)...");

        try
        {
            using var cts = new CancellationTokenSource(timeout);
            // When the timeout fires, the result is false. TrySetResult lets the timeout and the
            // real completion race harmlessly, because whichever comes first wins.
            cts.Token.Register(() => tcs.TrySetResult(false));
            
            var result = await tcs.Task;
            if (result)
            {
                MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] First frame sent successfully - streaming started");
            }
            else
            {
                MQTTLogger.Warn(LogEventType.Video, "[KvsWebRtcMaster] First frame send timeout - WebRTC connection may not be established");
            }
            return result;
        }
        catch (Exception ex)
        {
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] WaitForFirstFrameSentAsync error: {ex.Message}");
            return false;
        }
        finally
        {
            lock (_firstFrameSentTcsLock)
            {
                // Clearing the field under the lock turns later completions from the frame handler
                // into no-ops instead of touching a finished source.
                _firstFrameSentTcs = null;
            }
        }
    }

    // ICE 후보 버퍼 (signaling 채널 연결 前까지 수집, Viewer Ready 후 전송)
    private readonly List<RTCIceCandidate> _pendingIceCandidates = new();
    private readonly object _iceCandidateLock = new object();

    public event EventHandler? OnConnectionLost;
    public event EventHandler? OnViewerConnected;
    public event EventHandler? OnViewerDisconnected;

    public bool IsWebRtcConnected => _peerConnection?.connectionState == RTCPeerConnectionState.connected;
    public bool IsSignalingConnected => _signalingClient?.IsConnected ?? false;
    public bool IsViewerReady => _isViewerReady;

    /// <summary>
    /// WebRTC 연결 완료를 대기합니다 ('connected' ICE 상태 확인).
    /// </summary>
    public async Task<bool> WaitForConnectionAsync(TimeSpan timeout)
    {
        // Reads the live connection state. A connection that finished earlier returns at once
        // without creating a source.
        if (IsWebRtcConnected)
        {
            MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Already connected");
            return true;
        }

        TaskCompletionSource<bool> tcs;
        lock (_connectionTcsLock)
        {
            // OnConnectionStateChange completes this with true on connected and false on failed.
            // Disconnected and closed leave it pending until the timeout.
            _connectionTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            tcs = _connectionTcs;
        }

        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Waiting for WebRTC connection (timeout: {timeout.TotalSeconds}s)...");

        try
        {
            using var cts = new CancellationTokenSource(timeout);
            cts.Token.Register(() => tcs.TrySetResult(false));
            
            var result = await tcs.Task;
            if (result)
            {
                MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] WebRTC connection established successfully");
            }
            else
            {
                MQTTLogger.Warn(LogEventType.Video, "[KvsWebRtcMaster] WebRTC connection timeout or failed");
            }
            return result;
        }
        catch (Exception ex)
        {
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] WaitForConnectionAsync error: {ex.Message}");
            return false;
        }
        finally
        {
            lock (_connectionTcsLock)
            {
                _connectionTcs = null;
            }
        }
    }

    /// <summary>
    /// Viewer Ready 확인을 대기합니다.
    /// Viewer가 SDP Offer를 보내면 핸드셰이크가 완료된 것으로 간주합니다.
    /// </summary>
    public async Task<bool> WaitForViewerReadyAsync(TimeSpan timeout)
    {
        if (_isViewerReady)
        {
            MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Viewer already ready");
            return true;
        }

        TaskCompletionSource<bool> tcs;
        lock (_viewerReadyTcsLock)
        {
            // Checked again under the same lock that HandleOfferAsync takes to complete the
            // source. Without this check, an offer landing between the first check and the lock
            // would leave the caller waiting for the full timeout.
            if (_isViewerReady) 
            { 
                MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Viewer already ready (after lock)");
                return true; 
            }
            _viewerReadyTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            tcs = _viewerReadyTcs;
        }

        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Waiting for Viewer Ready (timeout: {timeout.TotalSeconds}s)...");

        try
        {
            using var cts = new CancellationTokenSource(timeout);
            cts.Token.Register(() => tcs.TrySetResult(false));
            
            var result = await tcs.Task;
            if (result)
            {
                MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Viewer Ready confirmed - SDP Offer received");
            }
            else
            {
                MQTTLogger.Warn(LogEventType.Video, "[KvsWebRtcMaster] Viewer Ready timeout - no SDP Offer received");
            }
            return result;
        }
        catch (Exception ex)
        {
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] WaitForViewerReadyAsync error: {ex.Message}");
            return false;
        }
        finally
        {
            lock (_viewerReadyTcsLock)
            {
                _viewerReadyTcs = null;
            }
        }
    }

    /// <summary>
    /// 첫 번째 비디오 프레임이 성공적으로 인코딩될 때까지 대기합니다.
    /// 카메라 프레임이 WebRTC로 전송 준비가 되었는지 확인합니다.
    /// </summary>
    public async Task<bool> WaitForFirstFrameReadyAsync(TimeSpan timeout)
    {
        if (_isFirstFrameProcessed)
        {
            MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] First frame already processed");
            return true;
        }

        TaskCompletionSource<bool> tcs;
        lock (_frameReadyTcsLock)
        {
            // Same double check as the Viewer gate. The frame handler sets the flag and then
            // completes the source under this lock.
            if (_isFirstFrameProcessed)
            {
                MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] First frame already processed (after lock)");
                return true;
            }
            _frameReadyTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            tcs = _frameReadyTcs;
        }

        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Waiting for first frame ready (timeout: {timeout.TotalSeconds}s)...");

        try
        {
            using var cts = new CancellationTokenSource(timeout);
            cts.Token.Register(() => tcs.TrySetResult(false));
            
            var result = await tcs.Task;
            if (result)
            {
                MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] First frame ready - video encoding confirmed");
            }
            else
            {
                MQTTLogger.Warn(LogEventType.Video, "[KvsWebRtcMaster] First frame timeout - camera may not be providing frames");
            }
            return result;
        }
        catch (Exception ex)
        {
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] WaitForFirstFrameReadyAsync error: {ex.Message}");
            return false;
        }
        finally
        {
            lock (_frameReadyTcsLock)
            {
                _frameReadyTcs = null;
            }
        }
    }

    /// <summary>
    /// Constructor with optional AWS credentials.
    /// If credentials are not provided, uses the default credential chain (IAM role, instance profile, environment variables, etc.)
    /// </summary>
    public KvsWebRtcMaster(string channelName, string region, IceServerMode iceServerMode = IceServerMode.StunOnly, bool forceTurnOnFailure = false)
    {
        _channelName = channelName;
        _region = region;
        _iceServerMode = iceServerMode;
        _forceTurnOnFailure = forceTurnOnFailure;

        _awsCredentials = null;

        // The region string is a system name such as us-east-1. With no credentials given, the
        // SDK's own credential resolution applies.
        _kvsClient = new AmazonKinesisVideoClient(RegionEndpoint.GetBySystemName(region));
    }

    /// <summary>
    /// Constructor with explicit AWS credentials.
    /// </summary>
    public KvsWebRtcMaster(string channelName, string region, AWSCredentials? awsCredentials, IceServerMode iceServerMode = IceServerMode.StunOnly, bool forceTurnOnFailure = false)
    {
        _channelName = channelName;
        _region = region;
        _iceServerMode = iceServerMode;
        _forceTurnOnFailure = forceTurnOnFailure;

        _awsCredentials = awsCredentials;
        
        _kvsClient = new AmazonKinesisVideoClient(_awsCredentials, RegionEndpoint.GetBySystemName(region));
    }

    /// <summary>
    /// Initialize KVS WebRTC Master
    /// This method ONLY initializes the PeerConnection.
    /// Signaling channel connection happens separately via ConnectSignalingAsync().
    /// </summary>
    public async Task InitializeAsync()
    {
        MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] === KVS WebRTC Master Initialization ===");

        // 1. Get or create signaling channel
        _channelArn = await CreateOrGetSignalingChannelAsync();
        // The steps below must run in order. The endpoint request needs the ARN, and ICE
        // configuration in the TURN modes needs both the ARN and the HTTPS endpoint.
        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Channel ARN: {_channelArn}");

        // 2. Get signaling channel endpoint
        var endpointList = await GetSignalingChannelEndpointAsync();
        // First throws InvalidOperationException if the service returns no WSS entry, and
        // InitializeAsync then fails before any peer connection exists.
        _wssEndpoint = endpointList.First(e => e.Protocol == ChannelProtocol.WSS).ResourceEndpoint;
        string httpsEndpoint = endpointList.First(e => e.Protocol == ChannelProtocol.HTTPS).ResourceEndpoint;
        
        MQTTLogger.Debug(LogEventType.Video, $" WSS Endpoint: {_wssEndpoint}");
        MQTTLogger.Debug(LogEventType.Video, $" HTTPS Endpoint: {httpsEndpoint}");

        // 3. Get ICE server configuration (STUN/TURN)
        List<RTCIceServer> iceServers;
        // StunOnly never calls GetIceServerConfig. For region us-east-1 the list is just
        // stun:stun.kinesisvideo.us-east-1.amazonaws.com:443, and GetIceServerConfigAsync's own
        // StunOnly branch is therefore not reached from here.
        if (_iceServerMode == IceServerMode.StunOnly)
        {
            iceServers = new List<RTCIceServer>
            {
                new RTCIceServer { urls = $"stun:stun.kinesisvideo.{_region}.amazonaws.com:443" }
            };
            MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] StunOnly mode - skipped GetIceServerConfig API call, using: {iceServers[0].urls}");
        }
        else
        {
            iceServers = await GetIceServerConfigAsync(httpsEndpoint);
            MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] ICE Servers: {iceServers.Count} configured");
        }

        // 4. Create PeerConnection
        CreatePeerConnection(iceServers);

        // NOTE: Do NOT connect signaling channel here - it will be connected later
        // after Viewer Ready handshake to prevent AWS MESSAGE_DELETED_INVALID_STATUS error

        // ── Reset all session state ──────────────────────────────────────────
        _isSignalingConnected = false;
        // Resets the handshake so that repeated initialisation on one instance starts with an
        // empty candidate queue, no Viewer and zeroed diagnostics.
        _isViewerReady        = false;
        _currentViewerClientId = null;
        
        lock (_iceCandidateLock) { _pendingIceCandidates.Clear(); }
        lock (_masterRelayAddressesLock) { _masterRelayAddresses.Clear(); }
        lock (_viewerRelayAddressesLock) { _viewerRelayAddresses.Clear(); }
        _viewerHostCandidates      = 0;
        _viewerSrflxCandidates     = 0;
        _viewerRelayCandidates     = 0;
        _viewerPrflxCandidates     = 0;
        _viewerMdnsCandidates      = 0;
        lock (_viewerHostAddressesLock) { _viewerHostAddresses.Clear(); }

        MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] === PeerConnection Ready (signaling not connected yet) ===");
    }

    /// <summary>
    /// Connect to signaling channel.
    /// This should be called AFTER InitializeAsync() and BEFORE Viewer starts.
    /// </summary>
    public async Task ConnectSignalingAsync()
    {
        if (string.IsNullOrEmpty(_channelArn) || string.IsNullOrEmpty(_wssEndpoint))
        {
            throw new InvalidOperationException("InitializeAsync must be called before ConnectSignalingAsync");
        }

        MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Connecting to signaling channel...");
        
        // The client id is master-client- followed by the first 8 of the 32 hex digits that the N
        // format yields, for example master-client-3f2a9c1b.
        _signalingClient = new KvsWebRtcSignalingClient(
            _channelArn,
            $"master-client-{Guid.NewGuid().ToString("N").Substring(0, 8)}",
            _wssEndpoint,
            "MASTER",
            _awsCredentials);

        _signalingClient.MessageReceived += OnSignalingMessageReceived;
        // The Connected and Disconnected events keep the flag in step with the socket. The flag
        // controls whether new local candidates are queued or sent.
        _signalingClient.Connected += (s, e) => 
        {
            _isSignalingConnected = true;
            MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Signaling channel connected");
        };
        _signalingClient.Disconnected += (s, e) => 
        {
            _isSignalingConnected = false;
            MQTTLogger.Warn(LogEventType.Video, "[KvsWebRtcMaster] Signaling channel disconnected");
        };
        _signalingClient.ErrorOccurred += (s, e) => 
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Signaling error: {e.Message}");

        await _signalingClient.ConnectAsync();
        // Set explicitly after ConnectAsync returns, so candidate routing does not depend on
        // whether the Connected event fired first.
        _isSignalingConnected = true;
        MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] === Signaling Connected ===");
        
        MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Waiting for Viewer Ready (SDP Offer)...");
    }

    private async Task<string> CreateOrGetSignalingChannelAsync()
    {
        try
        {
            // Try to find existing channel
            var listResponse = await _kvsClient.ListSignalingChannelsAsync(new ListSignalingChannelsRequest());
            // Only the first page of the list response is searched by exact channel name.
            // NextToken is not followed.
            var existingChannel = listResponse.ChannelInfoList.FirstOrDefault(c => c.ChannelName == _channelName);

            if (existingChannel != null)
            {
                MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Using existing channel: {_channelName}");
                return existingChannel.ChannelARN;
            }

            // Create new channel
            MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Creating new signaling channel: {_channelName}");
            // New channels are single-master. MessageTtlSeconds sets how long the service keeps
            // undelivered signaling messages.
            var createResponse = await _kvsClient.CreateSignalingChannelAsync(new CreateSignalingChannelRequest
            {
                ChannelName = _channelName,
                ChannelType = ChannelType.SINGLE_MASTER,
                SingleMasterConfiguration = new SingleMasterConfiguration
                {
                    MessageTtlSeconds = 60
                }
            });

            return createResponse.ChannelARN;
        }
        catch (Exception ex)
        {
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Error creating/getting channel: {ex.Message}");
            // Rethrown after logging, so InitializeAsync fails and no endpoint or peer connection
            // is created.
            throw;
        }
    }

    private async Task<List<ResourceEndpointListItem>> GetSignalingChannelEndpointAsync()
    {
        // Requests both WSS and HTTPS for the MASTER role. InitializeAsync picks one of each with
        // First.
        var request = new GetSignalingChannelEndpointRequest
        {
            ChannelARN = _channelArn,
            SingleMasterChannelEndpointConfiguration = new SingleMasterChannelEndpointConfiguration
            {
                Protocols = new List<string> { "WSS", "HTTPS" },
                Role = ChannelRole.MASTER
            }
        };

        var response = await _kvsClient.GetSignalingChannelEndpointAsync(request);
        return response.ResourceEndpointList;
    }

    private async Task<List<RTCIceServer>> GetIceServerConfigAsync(string httpsEndpoint)
    {
        var config = new AmazonKinesisVideoSignalingChannelsConfig();
        // Points the signaling-channels client at the channel's own HTTPS endpoint, where
        // GetIceServerConfig must be called.
        config.ServiceURL = httpsEndpoint;
        
        // Create signaling channels client for GetIceServerConfig
        AmazonKinesisVideoSignalingChannelsClient? signalingClient = _awsCredentials != null
            ? new AmazonKinesisVideoSignalingChannelsClient(_awsCredentials, config)
            : new AmazonKinesisVideoSignalingChannelsClient(config);
        
        try
        {
            var response = await signalingClient.GetIceServerConfigAsync(new GetIceServerConfigRequest
            {
                ChannelARN = _channelArn
            });
            
            var iceServers = new List<RTCIceServer>();

            // Built like the StunOnly server in InitializeAsync, and only used by the StunOnly and
            // StunAndTurn branches.
            var stunServer = new RTCIceServer { urls = $"stun:stun.kinesisvideo.{_region}.amazonaws.com:443" };

            MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] KVS returned {response.IceServerList.Count} ICE server configurations");

            // Extract TURN server addresses from AWS KVS configuration for diagnostics
            _configuredTurnServers.Clear();
            foreach (var iceServer in response.IceServerList)
            {
                MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] ICE Server has {iceServer.Uris.Count} URIs, TTL={iceServer.Ttl}s");
                // Each returned entry carries several URIs that share one username, password and
                // TTL. Every URI becomes its own RTCIceServer with those credentials.
                foreach (var uri in iceServer.Uris)
                {
                    // Skip TURNS URIs over UDP
                    if (uri.StartsWith("turns:") && uri.Contains("transport=udp"))
                    {
                        continue;
                    }

                    // Extract TURN server IP/address for diagnostic comparison
                    var address = ExtractTurnServerAddress(uri);
                    // Unparseable URIs give an empty string and are not counted.
                    if (!string.IsNullOrEmpty(address))
                    {
                        _configuredTurnServers.Add(address);
                    }

                    var rtcServer = new RTCIceServer 
                    { 
                        urls = uri,
                        username = iceServer.Username,
                        credential = iceServer.Password,
                        credentialType = RTCIceCredentialType.password
                    };
                    iceServers.Add(rtcServer);
                }
            }

            // Logs at most 8 distinct addresses, while count is the total, duplicates included.
            MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Configured TURN server addresses: [{string.Join(", ", _configuredTurnServers.Distinct().Take(8))}{(_configuredTurnServers.Count > 8 ? ", ..." : "")}] (count={_configuredTurnServers.Count})");

            switch (_iceServerMode)
            {
                case IceServerMode.StunOnly:
                    var stunOnlyList = new List<RTCIceServer> { stunServer };
                    MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Using STUN only: {stunServer.urls}");
                    return stunOnlyList;

                case IceServerMode.TurnOnly:
                    // Keeps every turn: URI and only TCP turns: URIs, then sorts by
                    // GetTurnPriority. OrderBy is stable, so equal priorities keep the service's
                    // order. CreatePeerConnection pairs this mode with the relay-only transport
                    // policy.
                    var turnOnlyList = iceServers
                        .Where(s => IsTurnOrTurnsTcp(s))
                        .OrderBy(s => GetTurnPriority(s))
                        .ToList();
                    MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Using TURN only: {turnOnlyList.Count} servers (TCP/443 prioritized)");
                    foreach (var server in turnOnlyList)
                    {
                        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] TURN server: {server.urls}");
                    }
                    return turnOnlyList;

                case IceServerMode.StunAndTurn:
                default:
                    // Sort TURN servers by priority: TCP/TLS > UDP
                    var sortedServers = new List<RTCIceServer> { stunServer };
                    sortedServers.AddRange(iceServers
                        .Where(s => IsTurnOrTurnsTcp(s))
                        .OrderBy(s => GetTurnPriority(s)));
                    
                    MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Using STUN + TURN: 1 STUN + {sortedServers.Count - 1} TURN servers (TCP/443 prioritized)");
                    MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Configured ICE servers: {string.Join(", ", sortedServers.Select(s => s.urls).Take(8))}{(sortedServers.Count > 8 ? ", ..." : "")}");
                    return sortedServers;
            }
        }
        finally
        {
            // Runs even when the API call throws. The exception still propagates to
            // InitializeAsync.
            signalingClient?.Dispose();
        }
    }

    private void CreatePeerConnection(List<RTCIceServer> iceServers)
    {
        var config = new RTCConfiguration
        {
            iceServers = iceServers,
            iceTransportPolicy = _iceServerMode == IceServerMode.TurnOnly 
                ? RTCIceTransportPolicy.relay 
                : RTCIceTransportPolicy.all
        };

        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] ICE Transport Policy: {config.iceTransportPolicy}");

        _peerConnection = new RTCPeerConnection(config);

        // ICE candidate 처리 - Viewer Ready 전까지 버퍼에 저장 후 전송
        _peerConnection.onicecandidate += async (candidate) =>
        {
            // Null candidates carry nothing to send or track, so they are ignored.
            if (candidate == null) return;

            MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] ICE candidate generated: type={candidate.type.ToString()}, protocol={candidate.protocol}, address={candidate.address}, port={candidate.port}");

            // Track Master's relay addresses for TURN diagnostics (always track regardless of buffer state)
            if (candidate.type == RTCIceCandidateType.relay && !string.IsNullOrEmpty(candidate.address))
            {
                lock (_masterRelayAddressesLock)
                {
                    _masterRelayAddresses.Add(candidate.address);
                }
                MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Master RELAY address added: {candidate.address} (total: {_masterRelayAddresses.Count})");
            }
            
            // Viewer Ready 전이거나 Signaling 연결 전이면 버퍼에 저장
            if (!_isSignalingConnected || _signalingClient == null || !_isViewerReady)
            {
                lock (_iceCandidateLock)
                {
                    _pendingIceCandidates.Add(candidate);
                    // Reports the first failing condition. "client null" can only appear when the
                    // first two conditions hold.
                    var reason = !_isSignalingConnected ? "signaling not connected" : 
                                !_isViewerReady ? "viewer not ready" : "client null";
                    MQTTLogger.Debug(LogEventType.Video, $" ICE candidate queued ({reason}, pending: {_pendingIceCandidates.Count})");
                }
            }
            else
            {
                // Viewer Ready + Signaling 연결 완료 → 즉시 전송
                await SendIceCandidateAsync(candidate);
            }
        };

        // Connection state change 이벤트 처리
        _peerConnection.onconnectionstatechange += OnConnectionStateChange;

        // Surface Viewer RTCP feedback so a stalled receiver can request a fresh VP8 key frame.
        _peerConnection.OnReceiveReport += (_, mediaType, report) =>
        {
            // PLI and FIR are the RTCP requests a receiver sends for a new key frame. Only video
            // reports of those two kinds reach the encoder.
            var packetType = report.Feedback?.Header.PayloadFeedbackMessageType;
            if (mediaType == SDPMediaTypesEnum.video &&
                (packetType == PSFBFeedbackTypesEnum.PLI || packetType == PSFBFeedbackTypesEnum.FIR))
            {
                RequestVp8KeyFrame($"RTCP {packetType}");
            }
        };

        // ICE connection state 추가 로깅
        _peerConnection.oniceconnectionstatechange += (RTCIceConnectionState state) =>
        {
            MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] ICE connection state: {state}");
            
            // This branch only logs. It changes no state, and recovery is left to whoever handles
            // OnConnectionLost.
            if (state == RTCIceConnectionState.failed)
            {
                MQTTLogger.Error(LogEventType.Video, "[KvsWebRtcMaster] ICE connection FAILED");
                MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Viewer ICE candidates received: host={_viewerHostCandidates} (mDNS={_viewerMdnsCandidates}), srflx={_viewerSrflxCandidates}, relay={_viewerRelayCandidates}, prflx={_viewerPrflxCandidates}");
                
                // === COMPREHENSIVE FAILURE DIAGNOSIS ===
                MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] === ICE FAILURE DIAGNOSIS (mode={_iceServerMode}) ===");
                
                // Diagnosis 1: mDNS candidates (Master cannot resolve .local hostnames)
                if (_viewerMdnsCandidates > 0)
                {
                    List<string> localMdnsAddrs;
                    lock (_viewerHostAddressesLock) 
                    { 
                        localMdnsAddrs = _viewerHostAddresses.Where(a => a.EndsWith(".local", StringComparison.OrdinalIgnoreCase)).ToList(); 
                    }
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] PROBLEM: Viewer sent {_viewerMdnsCandidates} mDNS host candidates: [{string.Join(", ", localMdnsAddrs)}]");
                    MQTTLogger.Error(LogEventType.Video, "[KvsWebRtcMaster] mDNS candidates (.local) cannot be resolved by SIPSorcery. This means host-to-host ICE connectivity is impossible.");
                    MQTTLogger.Error(LogEventType.Video, "[KvsWebRtcMaster] FIX: Disable mDNS in Viewer browser - Chrome: chrome://flags/#enable-webrtc-hide-local-ips-with-mdns → Disabled, Edge: edge://flags/#enable-webrtc-hide-local-ips-with-mdns → Disabled");
                    
                    // If ALL host candidates are mDNS, there are no usable host candidates at all
                    if (_viewerHostCandidates == _viewerMdnsCandidates)
                    {
                        MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] ALL Viewer host candidates are mDNS - no usable host candidates exist!");
                    }
                }
                else if (_viewerHostCandidates > 0)
                {
                    List<string> hostAddrs;
                    lock (_viewerHostAddressesLock) { hostAddrs = _viewerHostAddresses.ToList(); }
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Viewer host addresses (IP): [{string.Join(", ", hostAddrs)}]");
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] POSSIBLE PROBLEM: Master and Viewer may be on different subnets/VLANs with firewall blocking direct UDP communication.");
                }
                else
                {
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] PROBLEM: Viewer sent NO host candidates at all!");
                }

                // Diagnosis 2: srflx-to-srflx P2P pairing potential
                if (_viewerSrflxCandidates > 0)
                {
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] srflx candidates exist but ICE still failed - likely cause: Symmetric NAT (port mapping changes per destination).");
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] With Symmetric NAT, STUN-discovered external port is different for each peer, making srflx-to-srflx connectivity impossible.");
                }

                // Diagnosis 3: STUN-only mode limitation
                if (_iceServerMode == IceServerMode.StunOnly && _viewerRelayCandidates > 0)
                {
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] NOTE: Viewer sent {_viewerRelayCandidates} relay candidates, but Master has NO relay candidates (StunOnly mode). Relay-to-relay pairing is impossible.");
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] FIX OPTIONS for StunOnly mode:");
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster]   1. Disable mDNS in Viewer browser (if mDNS is the issue)");
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster]   2. Ensure Master and Viewer are on the same subnet with no UDP firewall");
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster]   3. Ensure NAT is not Symmetric (Full Cone / Restricted Cone required)");
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster]   4. Switch to StunAndTurn mode for guaranteed connectivity via TURN relay");
                }

                // Diagnosis 4: TURN server overlap comparison
                lock (_masterRelayAddressesLock)
                {
                    lock (_viewerRelayAddressesLock)
                    {
                        var masterList = string.Join(", ", _masterRelayAddresses);
                        var viewerList = string.Join(", ", _viewerRelayAddresses);
                        var overlapTurn = _masterRelayAddresses.Intersect(_viewerRelayAddresses).ToList();
                        
                        if (_masterRelayAddresses.Count > 0 || _viewerRelayAddresses.Count > 0)
                        {
                            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] TURN servers - Master: [{masterList}], Viewer: [{viewerList}]");
                            
                            if (overlapTurn.Count > 0)
                            {
                                MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Overlapping TURN servers: [{string.Join(", ", overlapTurn)}]");
                            }
                            else if (_masterRelayAddresses.Count > 0 && _viewerRelayAddresses.Count > 0)
                            {
                                MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] *** NO TURN SERVER OVERLAP! Relay pairing impossible. ***");
                            }
                        }
                    }
                }

                // Diagnosis 5: SDP candidate comparison (Local vs Remote)
                if (_peerConnection?.localDescription != null)
                {
                    // These are substring checks on the whole SDP text. The count is of
                    // a=candidate: lines, not media sections.
                    var localSdp = _peerConnection.localDescription.sdp?.ToString() ?? "";
                    var hasRelayInLocal = localSdp.Contains("typ relay");
                    var hasSrflxInLocal = localSdp.Contains("typ srflx");
                    var hasHostInLocal = localSdp.Contains("typ host");
                    var localMediaLines = localSdp.Split('\n').Count(line => line.Contains("a=candidate:"));
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Local SDP: {localMediaLines} candidates (host={hasHostInLocal}, srflx={hasSrflxInLocal}, relay={hasRelayInLocal})");
                }
                
                if (_peerConnection?.remoteDescription != null)
                {
                    var remoteSdp = _peerConnection.remoteDescription.sdp?.ToString() ?? "";
                    var remoteMediaLines = remoteSdp.Split('\n').Count(line => line.Contains("a=candidate:"));
                    MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Remote SDP: {remoteMediaLines} candidates");
                }

                MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] === END ICE FAILURE DIAGNOSIS ===");
            }
            else if (state == RTCIceConnectionState.checking)
            {
                MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] ICE connectivity check in progress...");
            }
            else if (state == RTCIceConnectionState.connected)
            {
                MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] ICE connection established successfully!");
                MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Viewer ICE candidates used: host={_viewerHostCandidates}, srflx={_viewerSrflxCandidates}, relay={_viewerRelayCandidates}");
            }
        };

        // ICE gathering state 변경 로깅
        _peerConnection.onicegatheringstatechange += (state) =>
        {
            MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] ICE gathering state: {state}");
            MQTTLogger.Debug(LogEventType.Video, $" ICE gathering state: {state}");
        };

        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] PeerConnection created");
    }

    private async Task SendIceCandidateAsync(RTCIceCandidate candidate)
    {
        // Candidates are dropped silently before ConnectSignalingAsync has created a client.
        if (_signalingClient == null) return;

        try
        {
            // Uses the same candidate, sdpMLineIndex and sdpMid keys that IceCandidateMessage
            // reads from the Viewer.
            var candidateMessage = new
            {
                candidate = candidate.candidate,
                sdpMLineIndex = candidate.sdpMLineIndex,
                sdpMid = candidate.sdpMid
            };

            var messageJson = JsonSerializer.Serialize(candidateMessage);
            // An empty recipient is used while no offer has been accepted.
            var recipientId = _currentViewerClientId ?? "";
            
            await _signalingClient.SendIceCandidateAsync(messageJson, recipientId);
        }
        catch (InvalidOperationException ex)
        {
            MQTTLogger.Warn(LogEventType.Video, "[KvsWebRtcMaster] Failed to send ICE candidate: " + ex.Message);
        }
    }

    /// <summary>
    /// 버퍼된 ICE 후보를 전송합니다 (Viewer Ready 후 호출)
    /// </summary>
    private async Task FlushPendingIceCandidatesAsync()
    {
        List<RTCIceCandidate> candidatesToSend;
        
        lock (_iceCandidateLock)
        {
            // The queue is copied and cleared under the lock, and the sends run outside it, so
            // awaits never hold _iceCandidateLock. Candidates raised meanwhile take the direct
            // path because the Viewer is already ready.
            if (_pendingIceCandidates.Count == 0) return;
            candidatesToSend = new List<RTCIceCandidate>(_pendingIceCandidates);
            _pendingIceCandidates.Clear();
        }

        foreach (var candidate in candidatesToSend)
        {
            await SendIceCandidateAsync(candidate);
        }
    }

    /// <summary>
    /// Add video track from an external CameraSession.
    /// This automatically subscribes to camera frames and encodes them for WebRTC.
    /// </summary>
    public Task AddExternalVideoTrackAsync(CameraSession cameraSession, int width = 640, int height = 480, int fps = 30)
    {
        if (_peerConnection == null)
        {
            // Needs InitializeAsync to have created the peer connection.
            throw new InvalidOperationException("PeerConnection not initialized");
        }

        _externalCameraSession = cameraSession;

        // Create video encoder
        _videoEncoder = new VpxVideoEncoder();

        // Create video format (VP8)
        var videoFormats = new List<VideoFormat> 
        { 
            new VideoFormat(VideoCodecsEnum.VP8, 96, 90000) 
        };
        
        // Captured by the handler closure, so it counts frames actually sent for this track only.
        // Dropped and unconnected frames leave it unchanged.
        int frameCount = 0;
        // At 30 fps this is about 33.3 ms. The width and height arguments are only logged, and the
        // encoder uses each bitmap's own size.
        var frameInterval = TimeSpan.FromMilliseconds(1000.0 / fps);
        
        // Reset the first frame flag
        _isFirstFrameProcessed = false;
        _isFirstFrameSent = false;
        
        // Frame handler (subscribe to camera frames)
        _frameHandler = (System.Drawing.Bitmap bmp) =>
        {
            if (_isStopping)
            {
                return;  // Skip encoding during cleanup
            }
            
            // _videoTrack is assigned after the handler is subscribed, so frames that arrive
            // before addTrack are dropped here.
            if (_peerConnection == null || _videoTrack == null || _videoEncoder == null)
            {
                return;
            }
            
            try
            {
                lock (_encoderLock)
                {
                    // Checked again under the lock because CleanupAsync disposes and nulls the
                    // encoder under the same lock. An encode in progress finishes before disposal
                    // starts.
                    if (_isStopping || _videoEncoder == null || _peerConnection == null)
                    {
                        return;
                    }
                    
                    // Returns tightly packed RGB with the bitmap's real dimensions. For example,
                    // 640x480 gives 921600 bytes.
                    byte[] rgbData = BitmapToRgbBytes(bmp, out int bmpWidth, out int bmpHeight);
                    
                    byte[] encodedFrame = _videoEncoder.EncodeVideo(
                        bmpWidth, bmpHeight, rgbData,
                        VideoPixelFormatsEnum.Rgb,
                        VideoCodecsEnum.VP8);
                    
                    if (encodedFrame != null && encodedFrame.Length > 0)
                    {
                        // 첫 프레임 처리 완료 신호 (인코딩 성공)
                        if (!_isFirstFrameProcessed)
                        {
                            _isFirstFrameProcessed = true;
                            MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] First frame encoded successfully (size: {encodedFrame.Length} bytes)");
                            
                            lock (_frameReadyTcsLock)
                            {
                                _frameReadyTcs?.TrySetResult(true);
                            }
                        }

                        // 연결 상태 확인: connecting, connected 상태만 전송
                        var state = _peerConnection.connectionState;
                        // Frames are encoded but not sent while the state is new, disconnected,
                        // failed or closed.
                        if (state == RTCPeerConnectionState.connected || state == RTCPeerConnectionState.connecting)
                        {
                            // Before the first VP8 key frame, libvpx may emit non-decodable P-frames.
                            // Skip them and force a key frame.
                            if (frameCount == 0 && !IsVp8KeyFrame(encodedFrame))
                            {
                                MQTTLogger.Warn(LogEventType.Video, "[KvsWebRtcMaster] First VP8 frame is not a key frame; requesting another key frame");
                                _videoEncoder.ForceKeyFrame();
                                return;
                            }

                            ((RTPSession)_peerConnection).SendVideo((uint)(frameInterval.TotalSeconds * 90000), encodedFrame);
                            frameCount++;

                            // 첫 번째 비디오 프레임 전송 완료 신호
                            if (frameCount == 1)
                            {
                                _isFirstFrameSent = true;
                                MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] First video frame sent successfully (size: {encodedFrame.Length} bytes, state: {state})");
                                
                                lock (_firstFrameSentTcsLock)
                                {
                                    _firstFrameSentTcs?.TrySetResult(true);
                                }
                            }

                            // Progress is logged every 1000 sent frames, about every 33 seconds at
                            // 30 fps.
                            if (frameCount % 1000 == 0)
                            {
                                MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Sent {frameCount} video frames (state: {state})");
                            }
                        }
                    }
                    else if (frameCount < 5)
                    {
                        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Warning: Encoded frame is null or empty (attempt {frameCount})");
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // Encoder was disposed during cleanup - safe to ignore
                MQTTLogger.Debug(LogEventType.Video, "[KvsWebRtcMaster] Encoder already disposed, skipping frame");
            }
            catch (Exception ex)
            {
                MQTTLogger.Error(LogEventType.Video, "[KvsWebRtcMaster] Video encoding error: " + ex.Message);
            }
        };
        
        // Subscribe to camera frame events
        cameraSession.FrameAvailable += _frameHandler;
        
        // Add video track to peer connection
        _videoTrack = new MediaStreamTrack(videoFormats, MediaStreamStatusEnum.SendOnly);
        _peerConnection.addTrack(_videoTrack);
        
        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Added external video track (SendOnly) from CameraManager");

        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] External video track ready: {width}x{height} @ {fps}fps");
        return Task.CompletedTask;
    }

    private void RequestVp8KeyFrame(string reason)
    {
        // Holding the encoder lock keeps the request from interleaving with an encode or with
        // disposal. Before a track is added, or after cleanup, the call does nothing.
        lock (_encoderLock)
        {
            if (_isStopping || _videoEncoder == null)
            {
                return;
            }

            _videoEncoder.ForceKeyFrame();
            MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] VP8 key frame requested by {reason}");
        }
    }

    private static bool IsVp8KeyFrame(byte[] frame)
    {
        // In the VP8 frame tag, bit 0 of the first byte is 0 for key frames, and key frames carry
        // the start code 9D 01 2A in bytes 3 to 5. Frames shorter than 6 bytes count as non-key.
        return frame.Length >= 6 &&
               (frame[0] & 0x01) == 0 &&
               frame[3] == 0x9D &&
               frame[4] == 0x01 &&
               frame[5] == 0x2A;
    }

    /// <summary>
    /// Convert Bitmap to RGB byte array
    /// </summary>
    private static byte[] BitmapToRgbBytes(System.Drawing.Bitmap bmp, out int width, out int height)
    {
        width = bmp.Width;
        height = bmp.Height;
        
        var rect = new System.Drawing.Rectangle(0, 0, width, height);
        // LockBits in Format24bppRgb gives 3 bytes per pixel, stored in memory as blue, green,
        // red.
        var bmpData = bmp.LockBits(rect, 
            System.Drawing.Imaging.ImageLockMode.ReadOnly,
            System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        
        try
        {
            int stride = bmpData.Stride;
            int bytesPerPixel = 3; // BGR
            int totalBytes = height * width * bytesPerPixel;
            // The stride can exceed width times 3 because rows are padded. Width 641 needs 1923
            // bytes per row but may occupy 1924, so the copy uses stride while the output uses
            // width times 3.
            int sourceBytes = stride * height;
            byte[] bgrData = new byte[sourceBytes];
            byte[] rgbData = new byte[totalBytes];
            
            System.Runtime.InteropServices.Marshal.Copy(bmpData.Scan0, bgrData, 0, sourceBytes);
            
            // Convert BGR to RGB in parallel (row-wise)
            int localWidth = width;
            // Rows are written to disjoint slices of rgbData, so the parallel loop needs no
            // locking.
            System.Threading.Tasks.Parallel.For(0, height, y =>
            {
                int srcRow = y * stride;
                int dstRow = y * localWidth * bytesPerPixel;
                for (int x = 0; x < localWidth; x++)
                {
                    int srcIdx = srcRow + x * 3;
                    int dstIdx = dstRow + x * 3;
                    rgbData[dstIdx]     = bgrData[srcIdx + 2]; // R
                    rgbData[dstIdx + 1] = bgrData[srcIdx + 1]; // G
                    rgbData[dstIdx + 2] = bgrData[srcIdx];     // B
                }
            });
            
            return rgbData;
        }
        finally
        {
            // Unlocked in finally so a conversion failure never leaves the bitmap locked for the
            // camera's next use.
            bmp.UnlockBits(bmpData);
        }
    }

    public async Task StopCameraAsync()
    {
        if (_cameraSource != null)
        {
            await _cameraSource.CloseVideo();
            _cameraSource.Dispose();
            _cameraSource = null;
            MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Camera stopped");
        }
    }

    private async void OnSignalingMessageReceived(object? sender, SignalingMessage message)
    {
        // This handler is async void. The catch keeps a failing offer or candidate from escaping
        // as an unobserved exception and only logs it.
        try
        {
            // The action is upper-cased before matching, so the match ignores case.
            var action = message.GetAction();
            MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] === Signaling message received: action={action}, sender={message.SenderClientId} ===");

            switch (action.ToUpperInvariant())
            {
                case "SDP_OFFER":
                    MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Processing SDP Offer from Viewer...");
                    await HandleOfferAsync(message);
                    break;
                case "SDP_ANSWER":
                    await HandleAnswerAsync(message);
                    break;
                case "ICE_CANDIDATE":
                    MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Processing ICE Candidate from Viewer...");
                    await HandleIceCandidateAsync(message);
                    break;
                default:
                    MQTTLogger.Warn(LogEventType.Video, $"[KvsWebRtcMaster] Unknown message action: {action}");
                    break;
            }
        }
        catch (Exception ex)
        {
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Error handling signaling message: {ex.Message}");
        }
    }

    private async Task HandleOfferAsync(SignalingMessage message)
    {
        if (_peerConnection == null) 
        {
            MQTTLogger.Error(LogEventType.Video, "[KvsWebRtcMaster] PeerConnection is null, cannot process Offer");
            return;
        }

        // A Viewer may resend an Offer while a previous negotiation is still active:
        // ignore it once the connection is connecting/connected, otherwise restart
        // the handshake with the latest Offer.
        if (_isViewerReady)
        {
            var currentState = _peerConnection.connectionState;
            if (currentState == RTCPeerConnectionState.connected ||
                currentState == RTCPeerConnectionState.connecting)
            {
                MQTTLogger.Info(LogEventType.Video,
                    $"[KvsWebRtcMaster] Ignoring SDP Offer - WebRTC already {currentState}");
                return;
            }

            MQTTLogger.Info(LogEventType.Video,
                "[KvsWebRtcMaster] New SDP Offer received while previous negotiation in progress - restarting with latest Offer");
            _isViewerReady = false;
        }

        _currentViewerClientId = message.SenderClientId;

        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] === Processing SDP Offer from Viewer: {_currentViewerClientId} ===");

        // Reset ICE candidate counters for this viewer session
        _viewerHostCandidates = 0;
        _viewerSrflxCandidates = 0;
        _viewerRelayCandidates = 0;
        _viewerPrflxCandidates = 0;
        _viewerMdnsCandidates = 0;
        lock (_viewerHostAddressesLock) { _viewerHostAddresses.Clear(); }

        // Viewer가 준비됨 - Offer 수신만으로 핸드셰이크 완료 처리
        _isViewerReady = true;
        MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Viewer Ready handshake completed - ICE candidates will now be sent");
        lock (_viewerReadyTcsLock)
        {
            _viewerReadyTcs?.TrySetResult(true);
        }

        // Decode SDP from payload (Base64 or JSON wrapper)
        string jsonString;
        try
        {
            // Payloads may be Base64 of a JSON wrapper or plain text. Non-Base64 input throws
            // FormatException and is used unchanged.
            var jsonBytes = Convert.FromBase64String(message.MessagePayload);
            jsonString = Encoding.UTF8.GetString(jsonBytes);
        }
        catch (FormatException)
        {
            // Base64가 아니면 원본 string 사용
            jsonString = message.MessagePayload;
        }

        string sdpString;
        try
        {
            // Parse JSON wrapper
            var sdpWrapper = JsonSerializer.Deserialize<SdpWrapper>(jsonString);
            
            if (sdpWrapper != null && !string.IsNullOrEmpty(sdpWrapper.sdp))
            {
                sdpString = sdpWrapper.sdp;
                MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] SDP extracted from JSON wrapper");
            }
            else
            {
                sdpString = jsonString;
                MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Using raw SDP (no JSON wrapper)");
            }
        }
        catch (JsonException)
        {
            sdpString = jsonString;
            MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Using raw SDP (JSON parse failed)");
        }

        // Log Viewer SDP details
        var viewerMediaLines = sdpString.Split('\n').Count(line => line.StartsWith("m="));
        var viewerHasAudio = sdpString.Contains("m=audio");
        var viewerHasVideo = sdpString.Contains("m=video");
        MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Viewer SDP: {viewerMediaLines} media lines (audio={viewerHasAudio}, video={viewerHasVideo})");

        // Set remote description with extracted SDP
        var remoteDesc = new RTCSessionDescriptionInit
        {
            type = RTCSdpType.offer,
            sdp = sdpString
        };

        var setResult = _peerConnection.setRemoteDescription(remoteDesc);
        // On failure, no answer is sent and the Viewer stays marked ready.
        if (setResult != SetDescriptionResultEnum.OK)
        {
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Failed to set remote description: {setResult}");
            return;
        }

        MQTTLogger.Debug(LogEventType.Video, "[KvsWebRtcMaster] Remote description set successfully");

        // Ensure the first VP8 frame is an I-frame.
        RequestVp8KeyFrame("accepted SDP offer");

        // Create the SDP answer first. setLocalDescription starts ICE gathering asynchronously.
        var answer = _peerConnection.createAnswer();

        await _peerConnection.setLocalDescription(answer);

        MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Waiting for ICE gathering to complete...");
        // Waits up to 5 seconds so the answer can carry candidates. On timeout the answer goes out
        // with whatever has been gathered so far.
        var gatheringComplete = await WaitForIceGatheringCompleteAsync(TimeSpan.FromSeconds(5));
        if (gatheringComplete)
        {
            MQTTLogger.Debug(LogEventType.Video, "[KvsWebRtcMaster] ICE gathering completed successfully");
        }
        else
        {
            MQTTLogger.Warn(LogEventType.Video, $"[KvsWebRtcMaster] ICE gathering timeout - sending Answer with available candidates");
        }

        // Log final relay candidate status
        var totalTurnServers = _configuredTurnServers.Count;
        int relayCandidateCount;
        lock (_masterRelayAddressesLock) { relayCandidateCount = _masterRelayAddresses.Count; }
        // Integer division applies: 8 configured servers and 3 relays gives 3 < 4 and a warning.
        // In StunOnly mode both are 0, so the first warning is always logged.
        if (relayCandidateCount == 0)
        {
            MQTTLogger.Warn(LogEventType.Video, $"[KvsWebRtcMaster] No relay candidates generated - TURN allocation may have failed or firewall is blocking UDP to TURN servers");
        }
        else if (relayCandidateCount < totalTurnServers / 2)
        {
            MQTTLogger.Warn(LogEventType.Video, $"[KvsWebRtcMaster] Limited relay candidates ({relayCandidateCount}/{totalTurnServers}) - some TURN servers may be unreachable");
        }

        // Send SDP answer (localDescription already contains ICE candidates)
        var answerSdp = _peerConnection.localDescription?.sdp?.ToString() ?? answer.sdp?.ToString() ?? "";
        // Adds PLI and FIR feedback to the answer so the Viewer may send the RTCP key-frame
        // requests handled in CreatePeerConnection.
        answerSdp = AddVp8KeyFrameFeedback(answerSdp);
        
        // Log Answer SDP details
        var answerMediaLines = answerSdp.Split('\n').Count(line => line.StartsWith("m="));
        var answerCandidateCount = answerSdp.Split('\n').Count(line => line.Contains("a=candidate:"));
        var answerHasRelay = answerSdp.Contains("typ relay");
        var answerHasSrflx = answerSdp.Contains("typ srflx");
        var answerHasHost = answerSdp.Contains("typ host");
        MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Answer SDP: {answerMediaLines} media lines, {answerCandidateCount} candidates (host={answerHasHost}, srflx={answerHasSrflx}, relay={answerHasRelay})");
        
        if (_signalingClient != null && message.SenderClientId != null)
        {
            // Wrap SDP in JSON for KVS Web Viewer compatibility.
            // KVS web viewer (and other libs) parse JSON and extract `.sdp` field;
            // sending raw SDP string makes `JSON.parse(raw)` throw a SyntaxError.
            var answerJson = JsonSerializer.Serialize(new { type = "answer", sdp = answerSdp });
            await _signalingClient.SendAnswerAsync(answerJson, message.SenderClientId);
            MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Sent SDP Answer to viewer (with ICE candidates)");

            // Answer 전송 완료 후 버퍼된 ICE 후보 전송
            await FlushPendingIceCandidatesAsync();
        }
    }

    /// <summary>
    /// Adds PLI and FIR RTCP feedback lines for the VP8 payload type to the SDP.
    /// </summary>
    private static string AddVp8KeyFrameFeedback(string sdp)
    {
        // Null or empty SDP is returned unchanged.
        if (string.IsNullOrEmpty(sdp))
        {
            return sdp;
        }

        // The output keeps the input's line ending, and CRLF is used if any CRLF is present.
        var lineBreak = sdp.Contains("\r\n", StringComparison.Ordinal) ? "\r\n" : "\n";
        var lines = sdp.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToList();
        // Only the first rtpmap line containing VP8/90000 is used. SDP without VP8 is returned
        // unchanged.
        var vp8Index = lines.FindIndex(line =>
            line.StartsWith("a=rtpmap:", StringComparison.OrdinalIgnoreCase) &&
            line.Contains(" VP8/90000", StringComparison.OrdinalIgnoreCase));

        if (vp8Index < 0)
        {
            return sdp;
        }

        var rtpMapLine = lines[vp8Index];
        var payloadEnd = rtpMapLine.IndexOf(' ', "a=rtpmap:".Length);
        if (payloadEnd < 0)
        {
            return sdp;
        }

        // For "a=rtpmap:96 VP8/90000" the first space after the 9-character prefix is at index 11,
        // so Substring(9, 2) gives 96. The result is "a=rtcp-fb:96 nack pli" and "a=rtcp-fb:96 ccm
        // fir".
        var vp8PayloadType = rtpMapLine.Substring("a=rtpmap:".Length, payloadEnd - "a=rtpmap:".Length);
        var pliLine = $"a=rtcp-fb:{vp8PayloadType} nack pli";
        var firLine = $"a=rtcp-fb:{vp8PayloadType} ccm fir";
        var nextIndex = vp8Index + 1;

        // Each line is added only if no identical line exists, compared without case, so repeated
        // calls do not duplicate it. Both lines go directly after the rtpmap line, PLI first.
        if (!lines.Contains(pliLine, StringComparer.OrdinalIgnoreCase))
        {
            // nextIndex advances only when PLI was inserted, so FIR always lands right after the
            // rtpmap line or after the new PLI line.
            lines.Insert(nextIndex++, pliLine);
        }

        if (!lines.Contains(firLine, StringComparer.OrdinalIgnoreCase))
        {
            lines.Insert(nextIndex, firLine);
        }

        // Split with None keeps empty trailing entries, so joining restores a final line break.
        return string.Join(lineBreak, lines);
    }

    /// <summary>
    /// ICE gathering 완료를 대기합니다 (Complete 상태)
    /// </summary>
    private async Task<bool> WaitForIceGatheringCompleteAsync(TimeSpan timeout)
    {
        if (_peerConnection == null) return false;

        // ICE gathering state가 이미 Complete인 경우
        if (_peerConnection.iceGatheringState == RTCIceGatheringState.complete)
        {
            return true;
        }

        var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        
        // A named local function is used so that the exact handler can be removed from the event
        // in finally.
        void OnStateChange(RTCIceGatheringState state)
        {
            if (state == RTCIceGatheringState.complete)
            {
                // Only the complete state finishes the wait. The gathering state is otherwise
                // observed, not acted on.
                tcs.TrySetResult(true);
            }
        }

        _peerConnection.onicegatheringstatechange += OnStateChange;

        try
        {
            using var cts = new CancellationTokenSource(timeout);
            cts.Token.Register(() => tcs.TrySetResult(false));
            
            return await tcs.Task;
        }
        finally
        {
            // The handler is removed on both the success and timeout paths so later gathering
            // events do not touch a finished source.
            _peerConnection.onicegatheringstatechange -= OnStateChange;
        }
    }

    private async Task HandleAnswerAsync(SignalingMessage message)
    {
        if (_peerConnection == null) return;

        MQTTLogger.Debug(LogEventType.Video, "[KvsWebRtcMaster] Received SDP Answer");

        string sdpString;
        try
        {
            var jsonBytes = Convert.FromBase64String(message.MessagePayload);
            var jsonString = Encoding.UTF8.GetString(jsonBytes);
            // Unlike HandleOfferAsync, the decoded text is used as SDP directly, without
            // unwrapping JSON.
            sdpString = jsonString; // KVS에서 raw SDP를 전송
        }
        catch (FormatException)
        {
            sdpString = message.MessagePayload;
        }

        var setResult = _peerConnection.setRemoteDescription(new RTCSessionDescriptionInit 
        { 
            type = RTCSdpType.answer, 
            sdp = sdpString 
        });

        if (setResult != SetDescriptionResultEnum.OK)
        {
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Failed to set remote description: {setResult}");
        }

        // Gives the method an await so it stays asynchronous with nothing else to wait on.
        await Task.CompletedTask;
    }

    private async Task HandleIceCandidateAsync(SignalingMessage message)
    {
        if (_peerConnection == null) return;

        try
        {
            string json;
            // 먼저 Base64 디코딩 시도, 실패 시 원본 string 사용
            try
            {
                var jsonBytes = Convert.FromBase64String(message.MessagePayload);
                json = Encoding.UTF8.GetString(jsonBytes);
            }
            catch (FormatException)
            {
                // Base64가 아니면 JSON or SDP string으로 간주
                json = message.MessagePayload;
            }
            // A JsonException here falls to the outer catch, which logs it and drops the
            // candidate.
            var candidateData = JsonSerializer.Deserialize<IceCandidateMessage>(json);
            
            if (candidateData != null)
            {
                var candidateStr = candidateData.candidate ?? "";
                var candidateType = "unknown";
                
                // Count Viewer ICE candidates for diagnosis
                if (candidateStr.Contains("typ host"))
                {
                    candidateType = "host";
                    _viewerHostCandidates++;
                    // Extract IP address: "candidate:... udp 2130706431 192.168.1.2 12345 typ host ..."
                    var parts = candidateStr.Split(' ');
                    if (parts.Length >= 5)
                    {
                        var addr = parts[4];
                        lock (_viewerHostAddressesLock) { _viewerHostAddresses.Add(addr); }
                        if (addr.EndsWith(".local", StringComparison.OrdinalIgnoreCase))
                        {
                            _viewerMdnsCandidates++;
                        }
                    }
                }
                else if (candidateStr.Contains("typ srflx"))
                {
                    candidateType = "srflx";
                    _viewerSrflxCandidates++;
                }
                else if (candidateStr.Contains("typ relay"))
                {
                    candidateType = "relay";
                    _viewerRelayCandidates++;
                    // Extract TURN server address for diagnostics
                    var parts = candidateStr.Split(' ');
                    if (parts.Length >= 5)
                    {
                        var address = parts[4];
                        var port = parts.Length >= 6 ? parts[5] : "?";
                        MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Viewer RELAY candidate details: address={address}, port={port}");
                        
                        lock (_viewerRelayAddressesLock)
                        {
                            _viewerRelayAddresses.Add(address);
                        }
                        // Compares against the master relay set as it stands right now. Master
                        // relays gathered later are not reconsidered.
                        CheckTurnServerOverlap(address);
                    }
                }
                else if (candidateStr.Contains("typ prflx"))
                {
                    candidateType = "prflx";
                    _viewerPrflxCandidates++;
                }

                var candidate = new RTCIceCandidateInit
                {
                    candidate = candidateData.candidate,
                    sdpMLineIndex = (ushort)(candidateData.sdpMLineIndex ?? 0),
                    sdpMid = candidateData.sdpMid
                };

                _peerConnection.addIceCandidate(candidate);
                MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Added remote ICE candidate: type={candidateType}");
            }
        }
        catch (Exception ex)
        {
            MQTTLogger.Error(LogEventType.Video, $"[KvsWebRtcMaster] Error processing ICE candidate: {ex.Message}");
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Compare Viewer's remote relay address with Master's relay addresses.
    /// </summary>
    private void CheckTurnServerOverlap(string viewerRelayAddress)
    {
        lock (_masterRelayAddressesLock)
        {
            // Exact string comparison, so the same server reported in different textual forms
            // counts as a mismatch.
            if (_masterRelayAddresses.Contains(viewerRelayAddress))
            {
                MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] ✓ TURN server MATCH found: {viewerRelayAddress}");
            }
            else
            {
                MQTTLogger.Warn(LogEventType.Video, $"[KvsWebRtcMaster] ✗ TURN server MISMATCH: Viewer uses {viewerRelayAddress}");
                MQTTLogger.Debug(LogEventType.Video, $"[KvsWebRtcMaster] Master relay set: [{string.Join(", ", _masterRelayAddresses)}]");
            }
        }
    }

    public async Task CleanupAsync()
    {
        // Stop 플래그 설정 (타이머 등에서 확인)
        _isStopping = true;
        _isSignalingConnected = false;
        _currentViewerClientId = null;
        MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Cleanup started, stopping flag set");
        
        // ICE 후보 버퍼 정리
        lock (_iceCandidateLock)
        {
            _pendingIceCandidates.Clear();
        }
        lock (_masterRelayAddressesLock) { _masterRelayAddresses.Clear(); }
        lock (_viewerRelayAddressesLock) { _viewerRelayAddresses.Clear(); }

        // 이벤트 구독 해제 (메모리 누수 방지)
        if (_externalCameraSession != null && _frameHandler != null)
        {
            // Unsubscribing with the same delegate instance is what removes it. Afterwards the
            // camera session no longer holds this instance through the handler.
            _externalCameraSession.FrameAvailable -= _frameHandler;
            _frameHandler = null;
            _externalCameraSession = null;
            MQTTLogger.Debug(LogEventType.Video, "[KvsWebRtcMaster] External camera session event unsubscribed");
        }
        
        // 인코더 리소스 해제
        lock (_encoderLock)
        {
            // Disposed under the encoder lock so an encode in progress completes first and later
            // frames see null.
            if (_videoEncoder != null)
            {
                _videoEncoder.Dispose();
                _videoEncoder = null;
                MQTTLogger.Debug(LogEventType.Video, "[KvsWebRtcMaster] Video encoder disposed");
            }
        }
        
        if (_cameraSource != null)
        {
            await _cameraSource.CloseVideo();
            _cameraSource.Dispose();
            _cameraSource = null;
        }

        if (_signalingClient != null)
        {
            // The signaling client is disconnected and disposed before the peer connection is
            // closed.
            await _signalingClient.DisconnectAsync();
            _signalingClient.Dispose();
        }

        // The peer connection is closed, then disposed through its RTPSession base.
        _peerConnection?.close();
        ((RTPSession?)_peerConnection)?.Dispose();

        MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] Cleanup complete");
    }

    private void OnConnectionStateChange(RTCPeerConnectionState state)
    {
        MQTTLogger.Info(LogEventType.Video, $"[KvsWebRtcMaster] Connection state changed: {state}");

        // A newly connected Viewer gets a fresh key frame request so decoding can start at once.
        if (state == RTCPeerConnectionState.connected)
        {
            MQTTLogger.Info(LogEventType.Video, "[KvsWebRtcMaster] WebRTC connection established - video streaming started");
            RequestVp8KeyFrame("newly connected viewer");

            lock (_connectionTcsLock)
            {
                _connectionTcs?.TrySetResult(true);
            }

            OnViewerConnected?.Invoke(this, EventArgs.Empty);
        }
        else if (state == RTCPeerConnectionState.failed)
        {
            MQTTLogger.Error(LogEventType.Video, "[KvsWebRtcMaster] Connection FAILED!");
            lock (_connectionTcsLock)
            {
                _connectionTcs?.TrySetResult(false);
            }
            OnConnectionLost?.Invoke(this, EventArgs.Empty);
        }
        else if (state == RTCPeerConnectionState.disconnected || state == RTCPeerConnectionState.closed)
        {
            MQTTLogger.Warn(LogEventType.Video, $"[KvsWebRtcMaster] Connection lost: {state}");
            OnViewerDisconnected?.Invoke(this, EventArgs.Empty);
            OnConnectionLost?.Invoke(this, EventArgs.Empty);
        }
    }

    // Helper class for JSON deserialization
    private class IceCandidateMessage
    {
        /// <summary>
        /// The lowercase names match the JSON keys, since System.Text.Json matches property names
        /// case-sensitively by default.
        /// </summary>
        public string? candidate { get; set; }
        public int? sdpMLineIndex { get; set; }
        public string? sdpMid { get; set; }
    }

    // Helper class for SDP JSON wrapper
    private class SdpWrapper
    {
        public string? type { get; set; }
        /// <summary>
        /// Filled from the offer wrapper. Only sdp is read.
        /// </summary>
        public string? sdp { get; set; }
    }

    /// <summary>
    /// Extract TURN server IP address from TURN URI for diagnostic comparison.
    /// TURN AWS format: turn:203-0-113-10.t-00000000.kinesisvideo.us-east-1.amazonaws.com:80?transport=udp
    /// Returns IP address format: 203.0.113.10 (from 203-0-113-10)
    /// </summary>
    private static string ExtractTurnServerAddress(string turnUri)
    {
        try
        {
            // Remove turn: or turns: prefix
            string address = turnUri;
            // For the URI in the summary, stripping the scheme, then the port at the first colon,
            // then everything from the first dot leaves 203-0-113-10, which becomes the dotted
            // address.
            if (address.StartsWith("turns:")) address = address.Substring(6);
            else if (address.StartsWith("turn:")) address = address.Substring(5);
            
            // Remove port (:80, :443, etc.)
            int portIndex = address.IndexOf(':');
            if (portIndex > 0) address = address.Substring(0, portIndex);
            
            // Extract IP portion from AWS format: 203-0-113-10 -> 203.0.113.10
            int firstDot = address.IndexOf('.');
            // A host with no dot gives an empty string, which GetIceServerConfigAsync skips.
            if (firstDot > 0)
            {
                var ipPart = address.Substring(0, firstDot).Replace('-', '.');
                return ipPart;
            }
            
            return string.Empty;
        }
        catch
        {
            return string.Empty;
        }
    }

    internal static bool IsTurnOrTurnsTcp(RTCIceServer server)
    {
        // Accepts every turn: URI and only turns: URIs that name TCP transport. The prefix checks
        // are case-sensitive.
        return server.urls.StartsWith("turn:") || (server.urls.StartsWith("turns:") && server.urls.Contains("transport=tcp"));
    }

    /// <summary>
    /// TURN 서버 우선순위 결정
    /// - TCP/TLS > UDP: TCP는 NAT filtering 회피
    /// </summary>
    internal static int GetTurnPriority(RTCIceServer server)
    {
        // TCP/TLS subs have highest priority (most reliable)
        if (server.urls.StartsWith("turns:") && server.urls.Contains("transport=tcp"))
            return 0;
        
        // UDP subs have lower priority
        if (server.urls.StartsWith("turn:") && server.urls.Contains("transport=udp"))
            return 1;
        
        // Other active TURN/TURNS URIs
        return 2;
    }
}
