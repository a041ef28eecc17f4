using Amazon.Runtime;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MainCtrl.Streaming;

namespace KVSManager
{
    /// <summary>
    /// Exception thrown when camera capture cannot be started on the requested device index.
    /// </summary>
    public sealed class CameraCaptureStartException : InvalidOperationException
    {
        /// <summary>
        /// The index goes into the message so logs show which device failed.
        /// </summary>
        public CameraCaptureStartException(int cameraIndex)
            : base($"Camera capture could not be started at index {cameraIndex}.")
        {
        }
    }

    /// <summary>
    /// KVS storage streaming service.
    /// Integrates Controller functionality.
    /// </summary>
    public class KvsStreamingService : IDisposable
    {
        /// <summary>
        /// Null whenever streaming is stopped; the Wait* methods and the status properties check
        /// for null.
        /// </summary>
        private KvsWebRtcMaster _master;
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isStreaming;
        private bool _isDisposed;
        /// <summary>
        /// Set nowhere in this class.
        /// </summary>
        private bool _isReconnecting;
        private CameraSession _currentSession;

        // Configuration
        private readonly string _channelName;
        private readonly string _region;
        private readonly int _cameraIndex;
        private readonly Guid? _containerId;
        private readonly int _videoWidth;
        private readonly int _videoHeight;
        private readonly int _fps;
        private readonly string _deviceName;
        private readonly string _cameraSerialNumber;
        /// <summary>
        /// Passed to every master created, including the ones built during reconnection.
        /// </summary>
        private IceServerMode _iceServerMode;
        private bool _forceTurnOnFailure;

        // Holds AWS Credentials
        private AWSCredentials _awsCredentials;

        // Unique streaming ID (8 random characters) for stop indicator tracking
        private readonly string _streamingId;

        // Viewer connection tracking
        private int _viewerCount = 0;

        // Live streaming observer (set via SetIndicator() from ServiceManager)
        private static IStreamingIndicator? _indicator;

        // Reconnection settings
        private const int ReconnectDelayMs = 1000;
        /// <summary>
        /// The retry loop uses a 1 s delay between attempts, so the worst case is about 5 × (1 s +
        /// 30 s connection wait) plus setup time.
        /// </summary>
        private const int MaxReconnectAttempts = 5;

        // Suppress LIVE indicator (used during recovery reconnection)
        private bool _suppressIndicator = false;

        // Events
        public event EventHandler<Exception> OnError;
        /// <summary>
        /// Raised false on stop, on connection loss and when reconnection gives up, and true when
        /// start or reconnection succeeds.
        /// </summary>
        public event EventHandler<bool> OnStreamingStateChanged;
        public event EventHandler<string> OnViewerConnected;
        public event EventHandler<string> OnViewerDisconnected;

        // ICE connection failed flag (set when ICE connection fails due to TURN server mismatch)
        private volatile bool _iceConnectionFailed = false;

        /// <summary>
        /// Get streaming state
        /// </summary>
        public bool IsStreaming => _isStreaming;

        /// <summary>
        /// Unique streaming ID (8 random characters). Persists across reconnections.
        /// </summary>
        public string StreamingId => _streamingId;

        /// <summary>
        /// KVS channel name
        /// </summary>
        public string ChannelName => _channelName;

        /// <summary>
        /// Camera name (for indicator display)
        /// </summary>
        public string CameraName => _deviceName;


        /// <summary>
        /// Constructor
        /// </summary>
        public KvsStreamingService(
            string channelName,
            string region,
            int cameraIndex,
            int width,
            int height,
            int fps,
            string deviceName,
            Guid? containerId,
            string cameraSerialNumber,
            string? streamingId = null,
            IceServerMode iceServerMode = IceServerMode.StunOnly,
            bool forceTurnOnFailure = false)
        {
            // Settings are fixed for the life of the object, so every restart or reconnection uses
            // the same camera and video size.
            _channelName = channelName;
            _region = region;
            _cameraIndex = cameraIndex;
            _videoWidth = width;
            _videoHeight = height;
            _fps = fps;
            _deviceName = deviceName;
            _containerId = containerId;
            _cameraSerialNumber = cameraSerialNumber;
            _iceServerMode = iceServerMode;
            _forceTurnOnFailure = forceTurnOnFailure;

            // Generate or use provided streaming ID (8 random hex characters)
            _streamingId = string.IsNullOrWhiteSpace(streamingId)
                ? Guid.NewGuid().ToString("N").Substring(0, 8)
                : streamingId;
        }

        /// <summary>
        /// Set streaming indicator (called from ServiceManager)
        /// </summary>
        public static void SetIndicator(IStreamingIndicator indicator)
        {
            // Static: one indicator is shared by every streaming service instance.
            _indicator = indicator;
        }

        /// <summary>
        /// Wait for WebRTC connection established (up to specified duration)
        /// </summary>
        /// <param name="timeout">Timeout duration</param>
        /// <returns>Result of the master's connection wait, false if master is null</returns>
        public async Task<bool> WaitForConnectionAsync(TimeSpan timeout)
        {
            // Returns false instead of throwing when called before StartStreamingAsync or after a
            // stop.
            if (_master == null)
            {
                MainCtrl.MQTTLogger.Warn(MainCtrl.LogEventType.System, "[KvsStreamingService] Master not initialized");
                return false;
            }

            return await _master.WaitForConnectionAsync(timeout);
        }

        /// <summary>
        /// Wait for at least one cached frame to be encoded and stored in _master.
        /// Used after WebRTC connection is established but before StartVideoTransmissionAsync().
        /// </summary>
        /// <param name="timeout">Timeout duration</param>
        /// <returns>true if a frame was successfully encoded and cached within timeout</returns>
        public async Task<bool> WaitForFirstFrameReadyAsync(TimeSpan timeout)
        {
            if (_master == null)
            {
                MainCtrl.MQTTLogger.Warn(MainCtrl.LogEventType.System, "[KvsStreamingService] Master not initialized");
                return false;
            }

            return await _master.WaitForFirstFrameReadyAsync(timeout);
        }

        /// <summary>
        /// Wait for the first RTP frame actually sent over the network.
        /// </summary>
        public async Task<bool> WaitForFirstFrameSentAsync(TimeSpan timeout)
        {
            if (_master == null)
            {
                MainCtrl.MQTTLogger.Warn(MainCtrl.LogEventType.System, "[KvsStreamingService] Master not initialized");
                return false;
            }

            return await _master.WaitForFirstFrameSentAsync(timeout);
        }

        /// <summary>
        /// Get whether WebRTC connection is established
        /// </summary>
        public bool IsWebRtcConnected => _master?.IsWebRtcConnected ?? false;

        /// <summary>
        /// Get whether signaling channel is connected
        /// </summary>
        public bool IsSignalingConnected => _master?.IsSignalingConnected ?? false;

        /// <summary>
        /// Start streaming
        /// </summary>
        /// <param name="awsAccessKeyId">AWS Access Key ID</param>
        /// <param name="awsSecretAccessKey">AWS Secret Access Key</param>
        /// <param name="awsSessionToken">AWS Session Token (temporary credentials)</param>
        /// <param name="suppressIndicator">Suppress LIVE indicator (used during recovery reconnection)</param>
        public async Task StartStreamingAsync(
            string awsAccessKeyId,
            string awsSecretAccessKey,
            string awsSessionToken = "",
            bool suppressIndicator = false)
        {
            // A second start while streaming is ignored, not treated as an error.
            if (_isStreaming)
            {
                MainCtrl.MQTTLogger.Warn(MainCtrl.LogEventType.General, "Streaming is already running");
                return;
            }

            // Stored before the credential check, so the setting stays in effect even if start
            // fails.
            _suppressIndicator = suppressIndicator;

            // Rejected only when both key parts are empty; a single empty part is passed on to the
            // credentials object.
            if (string.IsNullOrEmpty(awsAccessKeyId) && string.IsNullOrEmpty(awsSecretAccessKey))
            {
                // The message contains the key values given.
                throw new InvalidOperationException($"{nameof(awsAccessKeyId)}={awsAccessKeyId}, {nameof(awsSecretAccessKey)}={awsSecretAccessKey}");
            }
            // An empty session token is allowed by the default parameter value.
            _awsCredentials = new SessionAWSCredentials(awsAccessKeyId, awsSecretAccessKey, awsSessionToken);

            try
            {
                MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.General, "=== Starting KVS Streaming ===");

                // Created for each start; the maintenance loop below is bound to this source and
                // ends when a stop cancels it.
                _cancellationTokenSource = new CancellationTokenSource();

                // Get camera session from Manager (shared session)
                var cameraManager = CameraManager.Instance;
                // Sessions are shared through CameraManager, so another user of this camera may
                // already be capturing.
                var session = cameraManager.GetOrCreateSession(_cameraIndex, _deviceName, _containerId, _cameraSerialNumber);

                // Start camera capture if the session is not capturing yet
                Task<bool>? cameraPrepareTask = null;
                // Capture is started only when the session is idle, so a running capture keeps its
                // original resolution.
                if (!session.IsCapturing)
                {
                    cameraPrepareTask = Task.Run(async () =>
                    {
                        bool cameraStarted = await session.StartCapture(_videoWidth, _videoHeight, _fps);
                        if (!cameraStarted)
                        {
                            MainCtrl.MQTTLogger.Error(MainCtrl.LogEventType.System, $"[KvsStreamingService] Failed to start camera capture at index {_cameraIndex}");
                        }
                        else
                        {
                            MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, $"[KvsStreamingService] Camera capture started: {_videoWidth}x{_videoHeight} @ {_fps}fps");
                        }
                        return cameraStarted;
                    });
                }

                if (cameraPrepareTask is not null)
                {
                    // A failed camera start aborts before any signaling resources are created.
                    bool cameraStarted = await cameraPrepareTask;
                    if (!cameraStarted)
                    {
                        throw new CameraCaptureStartException(_cameraIndex);
                    }
                }

                // Verify AWS credentials are set
                if (_awsCredentials == null)
                {
                    throw new InvalidOperationException("AWS credentials are not set");
                }

                // Release a master left over from a lost connection before creating a new one
                await ReleaseMasterAsync();

                // Initialize KVS-WebRTC Master
                _master = new KvsWebRtcMaster(
                    _channelName,
                    _region,
                    _awsCredentials,
                    _iceServerMode,
                    _forceTurnOnFailure
                );
                // Handlers attach before InitializeAsync so events raised during setup are not
                // missed.
                _master.OnConnectionLost += OnMasterConnectionLost;
                _master.OnViewerConnected += OnMasterViewerConnected;
                _master.OnViewerDisconnected += OnMasterViewerDisconnected;
                // The peer connection is initialized before the track is added and signaling is
                // connected; this order is needed for the offer to carry video.
                await _master.InitializeAsync();
                MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "[KvsStreamingService] PeerConnection initialized (signaling not connected yet)");

                // Set external video source (shared session)
                _currentSession = session;
                await _master.AddExternalVideoTrackAsync(session, _videoWidth, _videoHeight, _fps);
                MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "[KvsStreamingService] Video track added");

                // Connect to signaling channel BEFORE starting video transmission
                // This ensures ICE candidates can be sent immediately when SDP exchange happens
                await _master.ConnectSignalingAsync();
                MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "[KvsStreamingService] Connected to signaling channel as Master");

                // Set only after signaling connects, so a failure in an earlier step leaves it
                // false.
                _isStreaming = true;

                // Show streaming indicator with Streaming ID (skip if suppressed during recovery)
                if (!_suppressIndicator)
                {
                    // Recovery reconnections skip this so an indicator that is already showing is
                    // not shown again.
                    _indicator?.ShowLiveIndicator(_streamingId);
                }

                OnStreamingStateChanged?.Invoke(this, true);

                MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.General, "Ready for Viewer connection");

                // Start connection maintenance task
                _ = Task.Run(async () =>
                {
                    // Reads the field each pass, so after a stop replaces or cancels the source
                    // the loop exits at the next check.
                    while (_cancellationTokenSource != null && !_cancellationTokenSource.Token.IsCancellationRequested)
                    {
                        try
                        {
                            // Cancelling the token ends the delay with TaskCanceledException,
                            // which breaks the loop.
                            await Task.Delay(30000, _cancellationTokenSource.Token);  // Check every 30 seconds

                            MainCtrl.MQTTLogger.Debug(MainCtrl.LogEventType.System, $"[{DateTime.Now:HH:mm:ss}] Connection maintained...");
                        }
                        catch (TaskCanceledException)
                        {
                            // OperationCanceledException that is not a TaskCanceledException would
                            // escape and fault the task with nobody watching.
                            break;
                        }
                    }
                }, _cancellationTokenSource.Token);
            }
            catch (Exception ex)
            {
                // On failure, partial setup is torn down, including the stopped indicator, before
                // the exception is rethrown to the caller.
                MainCtrl.MQTTLogger.Error(MainCtrl.LogEventType.General, $"Streaming start error: {ex.Message}");
                OnError?.Invoke(this, ex);
                // StopStreamingAsync catches its own errors, so the original exception is the one
                // rethrown.
                await StopStreamingAsync();
                throw;
            }
        }

        /// <summary>
        /// Stop streaming (with indicator update)
        /// </summary>
        public async Task StopStreamingAsync()
        {
            await StopStreamingCoreAsync(true);
        }

        /// <summary>
        /// Stop streaming internally (without changing indicator - for auto-recovery reconnection)
        /// </summary>
        public async Task StopStreamingInternalAsync()
        {
            await StopStreamingCoreAsync(false);
        }

        /// <summary>
        /// Stop streaming core implementation
        /// </summary>
        /// <param name="showStopIndicator">Whether to show "Stopped" indicator</param>
        private async Task StopStreamingCoreAsync(bool showStopIndicator)
        {
            // Does nothing only when both the flag and the master are clear; a lost connection
            // clears the flag but keeps the master, so cleanup still runs.
            if (!_isStreaming && _master == null)
            {
                return;
            }

            MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "Stopping streaming...");

            try
            {
                // Stops the maintenance loop before the master is torn down.
                _cancellationTokenSource?.Cancel();

                // Cleanup KVS Master
                await ReleaseMasterAsync();

                _currentSession = null;
                // The viewer count is reset, since detached handlers miss the final disconnects.
                _viewerCount = 0;
                _isStreaming = false;

                // Show stopped indicator with Streaming ID (only for explicit stop, not auto-recovery)
                if (showStopIndicator)
                {
                    // An auto-recovery stop passes false so the viewer does not see a stopped
                    // indicator between reconnections.
                    _indicator?.ShowStoppedAndAutoClose(_streamingId);
                }

                OnStreamingStateChanged?.Invoke(this, false);

                MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "Streaming stopped");
            }
            catch (Exception ex)
            {
                // Errors are reported but not rethrown, so a stop never fails for its callers.
                MainCtrl.MQTTLogger.Error(MainCtrl.LogEventType.System, $"Stop streaming error: {ex.Message}");
                OnError?.Invoke(this, ex);
            }
        }

        /// <summary>
        /// Show LIVE indicator manually (for use after stable connection)
        /// </summary>
        public void ShowLiveIndicatorManually()
        {
            _indicator?.ShowLiveIndicator(_streamingId);
        }

        /// <summary>
        /// Show stopped indicator manually (static method for callback)
        /// </summary>
        public static void ShowStoppedIndicatorManually(string streamingId)
        {
            _indicator?.ShowStoppedAndAutoClose(streamingId);
        }

        /// <summary>
        /// Whether ICE connection failed (TURN server mismatch or STUN timeout)
        /// </summary>
        public bool IceConnectionFailed => _iceConnectionFailed;

        /// <summary>
        /// Reset ICE connection failed flag (called when retrying with a new streaming session)
        /// </summary>
        public void ResetIceConnectionFailedFlag()
        {
            // Must be called before a retry, or the retry logic would see the earlier failure.
            _iceConnectionFailed = false;
        }

        /// <summary>
        /// WebRTC connection lost event handler
        /// </summary>
        /// <summary>
        /// Cleans up the KVS master, if any, and forgets it
        /// </summary>
        private async Task ReleaseMasterAsync()
        {
            if (_master != null)
            {
                // Handlers detach before cleanup so teardown events do not change the viewer
                // count or the failure flag.
                _master.OnConnectionLost -= OnMasterConnectionLost;
                _master.OnViewerConnected -= OnMasterViewerConnected;
                _master.OnViewerDisconnected -= OnMasterViewerDisconnected;
                await _master.CleanupAsync();
                // The camera session is dropped but not stopped, since other users may share
                // it.
                _master = null;
            }
        }

        private void OnMasterConnectionLost(object sender, EventArgs e)
        {
            // Ignored after Dispose so a late event does not raise state changes on a disposed
            // object.
            if (_isDisposed)
            {
                return;
            }

            // Mark ICE connection as failed so VIDEO_START_REQUEST retry logic can detect it
            _iceConnectionFailed = true;

            // Only the flag is cleared; the master and its resources remain until a stop is
            // called.
            _isStreaming = false;

            MainCtrl.MQTTLogger.Warn(MainCtrl.LogEventType.System,
                "[KvsStreamingService] ICE connection failed - flagged for retry. Streaming will be stopped by VIDEO_START_REQUEST retry logic.");

            OnStreamingStateChanged?.Invoke(this, false);
        }

        /// <summary>
        /// Reconnection
        /// </summary>
        private async Task ReconnectAsync()
        {
            // Counting starts at 1 and the loop runs while attempt is at most
            // MaxReconnectAttempts, so there are at most five attempts.
            int attempt = 1;

            // Not called anywhere in this class.
            while (attempt <= MaxReconnectAttempts)
            {
                if (_isDisposed)
                {
                    MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "Disposed, stopping reconnection");
                    return;
                }

                MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, $"Reconnection attempt {attempt}/{MaxReconnectAttempts}...");

                try
                {
                    // Clean up old connection
                    if (_master != null)
                    {
                        // Only the connection-lost handler is removed here; the viewer handlers of
                        // the old master stay attached.
                        _master.OnConnectionLost -= OnMasterConnectionLost;
                        await _master.CleanupAsync();
                        _master = null;
                    }

                    // Wait fixed time before reconnection
                    await Task.Delay(ReconnectDelayMs);

                    // Recreate KVS Master with existing AWS credentials
                    _master = _awsCredentials != null
                        ? new KvsWebRtcMaster(_channelName, _region, _awsCredentials, _iceServerMode, _forceTurnOnFailure)
                        : new KvsWebRtcMaster(_channelName, _region, _iceServerMode, _forceTurnOnFailure);
                    // The viewer handlers are attached anew for each master, so they must be
                    // detached on every cleanup or events would count twice.
                    _master.OnConnectionLost += OnMasterConnectionLost;
                    _master.OnViewerConnected += OnMasterViewerConnected;
                    _master.OnViewerDisconnected += OnMasterViewerDisconnected;
                    await _master.InitializeAsync();
                    MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "[KvsStreamingService] PeerConnection initialized");

                    // Reuse existing camera session
                    if (_currentSession != null && _currentSession.IsCapturing)
                    {
                        await _master.AddExternalVideoTrackAsync(_currentSession, _videoWidth, _videoHeight, _fps);
                        MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "[KvsStreamingService] Reconnection successful - ready for viewer");
                    }
                    else
                    {
                        // Get session if none exists
                        var cameraManager = CameraManager.Instance;
                        // The session may be a new one, which replaces the stored one.
                        _currentSession = cameraManager.GetOrCreateSession(_cameraIndex, _deviceName, _containerId, _cameraSerialNumber);

                        if (!_currentSession.IsCapturing)
                        {
                            // Not awaited: the camera is given a fixed 300 ms to start, and a
                            // failed start is not detected here.
                            _currentSession.StartCapture(_videoWidth, _videoHeight, _fps);
                            await Task.Delay(300);
                        }

                        await _master.AddExternalVideoTrackAsync(_currentSession, _videoWidth, _videoHeight, _fps);
                        MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "[KvsStreamingService] Video track added with new camera session");
                    }

                    // Connect to signaling channel BEFORE ICE gathering
                    // This ensures ICE candidates are sent immediately instead of being queued
                    await _master.ConnectSignalingAsync();
                    MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "[KvsStreamingService] Reconnection: connected to signaling channel");

                    // Wait for viewer to connect and establish WebRTC (up to 30 seconds)
                    // WebRTC connection happens when viewer receives SDP Offer and sends SDP Answer
                    MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "[KvsStreamingService] Waiting for Viewer to connect and WebRTC to establish...");

                    // The wait lasts as long as no viewer completes the connection; a viewer that
                    // never joins counts as a failed attempt.
                    bool connected = await _master.WaitForConnectionAsync(TimeSpan.FromSeconds(30));

                    if (!connected)
                    {
                        MainCtrl.MQTTLogger.Warn(MainCtrl.LogEventType.System,
                            $"[KvsStreamingService] Reconnection attempt {attempt}: WebRTC connection failed (TURN server mismatch likely)");

                        // Clean up the current failed attempt and retry
                        await ReleaseMasterAsync();

                        // On the last attempt the throw happens inside the try, so the catch below
                        // logs it a second time, raises state changed again and rethrows.
                        if (attempt >= MaxReconnectAttempts)
                        {
                            MainCtrl.MQTTLogger.Error(MainCtrl.LogEventType.System, "[KvsStreamingService] Max reconnection attempts reached, giving up");
                            _isStreaming = false;
                            OnStreamingStateChanged?.Invoke(this, false);
                            throw new InvalidOperationException("WebRTC connection failed after max reconnection attempts - likely TURN server mismatch");
                        }

                        // Retry with clean state
                        attempt++;
                        // Skips the increment at the loop's end, so a connection timeout counts as
                        // one attempt.
                        continue;
                    }

                    MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, "[KvsStreamingService] Reconnection successful - WebRTC connection established");
                    // The indicator is not shown here; callers use ShowLiveIndicatorManually when
                    // that is wanted.
                    _isStreaming = true;
                    OnStreamingStateChanged?.Invoke(this, true);
                    break;  // Reconnection successful
                }
                catch (Exception ex)
                {
                    MainCtrl.MQTTLogger.Error(MainCtrl.LogEventType.System, $"Reconnection attempt {attempt} failed: {ex.Message}");

                    if (attempt >= MaxReconnectAttempts)
                    {
                        MainCtrl.MQTTLogger.Error(MainCtrl.LogEventType.System, "Max reconnection attempts reached, giving up");
                        _isStreaming = false;
                        OnStreamingStateChanged?.Invoke(this, false);
                        throw;
                    }

                    // Wait fixed time between retries
                    await Task.Delay(ReconnectDelayMs);
                }

                // Reached only after a caught exception; the connection-timeout path increments
                // and continues on its own.
                attempt++;
            }
        }

        // ========================================
        // Viewer Connection Handlers
        // ========================================

        /// <summary>
        /// Master viewer connected event handler
        /// </summary>
        private void OnMasterViewerConnected(object sender, EventArgs e)
        {
            // Not synchronized; connect and disconnect events are assumed not to arrive at the
            // same time.
            _viewerCount++;
            MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, $"Viewer connected (count: {_viewerCount})");
            OnViewerConnected?.Invoke(this, _streamingId);
        }

        /// <summary>
        /// Master viewer disconnected event handler
        /// </summary>
        private void OnMasterViewerDisconnected(object sender, EventArgs e)
        {
            // Clamped so a disconnect event with no matching connect cannot make the count
            // negative.
            _viewerCount = Math.Max(0, _viewerCount - 1);
            MainCtrl.MQTTLogger.Info(MainCtrl.LogEventType.System, $"Viewer disconnected (count: {_viewerCount})");

            // Fires only when the last viewer leaves, not on every disconnect.
            if (_viewerCount == 0)
            {
                // All viewers disconnected - notify ServiceManager
                OnViewerDisconnected?.Invoke(this, _streamingId);
            }
        }

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            // Set before stopping so handlers firing during teardown return early.
            if (_isDisposed) return;
            _isDisposed = true;

            try
            {
                // Blocks for at most 5 s; the stop may still be running when the token source is
                // disposed below.
                StopStreamingAsync().Wait(5000);
            }
            catch
            {
                // Intentionally ignored: best-effort streaming stop on shutdown
            }

            // Disposing it ends the maintenance loop, which then finds the token canceled.
            _cancellationTokenSource?.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
