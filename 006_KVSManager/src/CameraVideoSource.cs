using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using OpenCvSharp;
using SIPSorceryMedia.Abstractions;

namespace KVSManager
{
    /// <summary>
    /// Camera video source using OpenCvSharp.
    /// Implements SIPSorceryMedia.Abstractions.IVideoSource for use with RTCPeerConnection.
    /// </summary>
    public class CameraVideoSource : IVideoSource, IDisposable
    {
        /// <summary>
        /// Owned by this instance; null means capture is not started, which is how StartVideo
        /// detects a second call and returns early.
        /// </summary>
        private OpenCvSharp.VideoCapture _capture;
        private CancellationTokenSource _cts;
        private Task _captureTask;
        private bool _isPaused;
        private bool _isDisposed;
        private int _cameraIndex;
        private readonly int _targetWidth;
        private readonly int _targetHeight;
        private readonly int _targetFps;

        // Selected video format
        private VideoFormat _selectedFormat;

        // Cameras detected at startup
        private static List<int> _cachedCameras;
        /// <summary>
        /// MinValue makes the first GetAvailableCameras call probe the devices even before the null
        /// check.
        /// </summary>
        private static DateTime _cacheTime = DateTime.MinValue;
        private static readonly TimeSpan CacheExpiry = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Event: encoded sample ready (using external H264 encoding)
        /// </summary>
        public event EncodedSampleDelegate OnVideoSourceEncodedSample;

        /// <summary>
        /// Event: raw video sample ready
        /// </summary>
        public event RawVideoSampleDelegate OnVideoSourceRawSample;

        /// <summary>
        /// Event: raw video sample ready (faster version)
        /// </summary>
        public event RawVideoSampleFasterDelegate OnVideoSourceRawSampleFaster;

        /// <summary>
        /// Event: video source read error
        /// </summary>
        public event SourceErrorDelegate OnVideoSourceError;

        /// <summary>
        /// Event: frame captured (RGB24 raw data)
        /// </summary>
        public event EventHandler<byte[]> OnFrameCaptured;

        /// <summary>
        /// Get video format width
        /// </summary>
        public int Width => _targetWidth;

        /// <summary>
        /// Get video format height
        /// </summary>
        public int Height => _targetHeight;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cameraIndex">Camera index (0 = default camera)</param>
        /// <param name="width">Target resolution width</param>
        /// <param name="height">Target resolution height</param>
        /// <param name="fps">Frame rate</param>
        public CameraVideoSource(int cameraIndex = 0, int width = 720, int height = 480, int fps = 30)
        {
            // The index is passed to both the DirectShow and the fallback backend, so the same
            // number must identify the device under either.
            _cameraIndex = cameraIndex;
            _targetWidth = width;
            _targetHeight = height;
            _targetFps = fps;
            // Defaults to H264 payload type 96 at the 90 kHz RTP video clock; SetVideoSourceFormat
            // may replace it.
            _selectedFormat = new VideoFormat(VideoCodecsEnum.H264, 96, 90000, null);
        }

        /// <summary>
        /// Return available video source formats (H264 for encoded, VP8 for raw)
        /// </summary>
        public List<VideoFormat> GetVideoSourceFormats()
        {
            // A new list on every call, so callers can change it without affecting this source.
            // Payload types 96 and 102 are in the dynamic RTP range.
            return new List<VideoFormat> {
                new VideoFormat(VideoCodecsEnum.H264, 96, 90000, null),
                new VideoFormat(VideoCodecsEnum.VP8, 102, 90000, null)
            };
        }

        /// <summary>
        /// Set video format
        /// </summary>
        public void SetVideoSourceFormat(VideoFormat videoFormat)
        {
            // Only stored; the capture loop always emits RGB raw samples whatever format is
            // selected here.
            _selectedFormat = videoFormat;
        }

        /// <summary>
        /// Restrict video formats to filter criteria
        /// </summary>
        public void RestrictFormats(Func<VideoFormat, bool> filter)
        {
            // No format restriction needed in current implementation
        }

        /// <summary>
        /// Start video capture
        /// </summary>
        public Task StartVideo()
        {
            // Already started
            if (_capture != null)
            {
                // Repeated calls do not reopen the device while a capture object exists.
                return Task.CompletedTask;
            }

            // Opening the camera can block, so it runs on the thread pool; exceptions surface
            // through the returned task.
            return Task.Run(() =>
            {
                try
                {
                    // Open camera with DirectShow backend for better compatibility
                    _capture = new OpenCvSharp.VideoCapture(_cameraIndex, VideoCaptureAPIs.DSHOW);

                    // Fallback to default backend if DirectShow fails
                    if (!_capture.IsOpened())
                    {
                        // The failed DirectShow handle is released before the fallback replaces
                        // it, so the native device handle is not leaked.
                        _capture?.Dispose();
                        _capture = new OpenCvSharp.VideoCapture(_cameraIndex, VideoCaptureAPIs.ANY);
                    }

                    // Both backends failed; the error event fires before the throw so subscribers
                    // hear of it even if the task is never awaited.
                    if (!_capture.IsOpened())
                    {
                        OnVideoSourceError?.Invoke($"Failed to open camera at index {_cameraIndex}");
                        _capture.Dispose();
                        _capture = null;
                        throw new InvalidOperationException($"Failed to open camera at index {_cameraIndex}");
                    }

                    // Set capture settings
                    _capture.Set(VideoCaptureProperties.FrameWidth, _targetWidth);
                    // The driver may not honour these sizes; the loop reads the real Mat size per
                    // frame rather than trusting the targets.
                    _capture.Set(VideoCaptureProperties.FrameHeight, _targetHeight);
                    _capture.Set(VideoCaptureProperties.Fps, _targetFps);
                    // A buffer of one keeps reads near live instead of draining stale queued
                    // frames.
                    _capture.Set(VideoCaptureProperties.BufferSize, 1);

                    Console.WriteLine($"Camera opened: {_targetWidth}x{_targetHeight} @ {_targetFps}fps");

                    // Start capture loop
                    _cts = new CancellationTokenSource();
                    // The token is captured when the loop starts, so a later CloseVideo cancels
                    // this loop.
                    _captureTask = Task.Run(() => CaptureLoop(_cts.Token));
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Camera initialization error: {ex.Message}");
                    // Rethrowing faults the StartVideo task so callers see the failure after it is
                    // logged.
                    throw;
                }
            });
        }

        /// <summary>
        /// Capture loop (OpenCV Mat → RGB24 → OnVideoSourceRawSample)
        /// </summary>
        private void CaptureLoop(CancellationToken token)
        {
            // At 30 fps: 1000/30 = 33.33 ms per frame. An fps of zero would make this infinite.
            var frameInterval = TimeSpan.FromMilliseconds(1000.0 / _targetFps);
            // Truncated to whole milliseconds, 33 at 30 fps, as reported in each sample's
            // duration.
            var durationMs = (uint)frameInterval.TotalMilliseconds;

            // Both Mats are reused for every frame, so each frame's bytes must be copied out
            // before the next read.
            using (var frame = new Mat())  // BGR (copy from capture buffer)
            using (var bgrFrame = new Mat())
            {
                // Discard the first frame
                _capture?.Read(frame);

                // Cancellation is checked only between iterations, so stopping can take up to one
                // frame interval or one pause sleep.
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        // Pause
                        if (_isPaused)
                        {
                            // While paused, the device is not read, and the flag is polled every
                            // 100 ms.
                            Thread.Sleep(100);
                            continue;
                        }

                        // Check if capture is null or not opened
                        if (_capture == null || !_capture.IsOpened())
                        {
                            // A released or closed device ends the loop for good; it does not wait
                            // for the camera to return.
                            break;
                        }

                        // Frame read
                        if (!_capture.Read(frame) || frame.Empty())
                        {
                            // A failed or empty read is retried after a short back-off, so a
                            // missing frame does not spin the CPU.
                            Thread.Sleep(10);
                            continue;
                        }

                        // Convert BGR to RGB24, copy to raw byte[]
                        Cv2.CvtColor(frame, bgrFrame, ColorConversionCodes.BGR2RGB);

                        // Actual frame dimensions, which may differ from the requested target
                        // size.
                        int width = bgrFrame.Width;
                        int height = bgrFrame.Height;
                        // Assumes 3 bytes per pixel with no row padding, so a 720x480 frame needs
                        // 720*3*480 = 1,036,800 bytes.
                        int stride = width * 3;
                        int rawDataSize = height * stride;

                        // A fresh array per frame, because subscribers receive the array itself
                        // and may keep it after the Mat is reused.
                        byte[] rawData = new byte[rawDataSize];
                        // Copies from the Mat's native buffer; the size must not exceed the Mat's
                        // data, which holds while it is continuous RGB.
                        Marshal.Copy(bgrFrame.Data, rawData, 0, rawDataSize);

                        // Event: Frame captured (for GDI+ preview)
                        OnFrameCaptured?.Invoke(this, rawData);

                        // Event: raw sample ready (RGB24 format)
                        OnVideoSourceRawSample?.Invoke(
                            durationMs,
                            width,
                            height,
                            rawData,
                            VideoPixelFormatsEnum.Rgb
                        );

                        // Control frame rate
                        Thread.Sleep((int)frameInterval.TotalMilliseconds);
                    }
                    catch (Exception ex)
                    {
                        // Errors are reported and the loop carries on, so one bad frame does not
                        // stop capture.
                        Console.WriteLine($"Camera capture error: {ex.Message}");
                        OnVideoSourceError?.Invoke($"Camera capture error: {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Stop video capture
        /// </summary>
        public Task CloseVideo()
        {
            // Cancel first so the loop leaves before the device it reads from is released below.
            _cts?.Cancel();
            try
            {
                // Waits for the loop to finish, so the device is not released underneath it.
                _captureTask?.Wait();
            }
            catch (AggregateException)
            {
                // Ignore TaskCanceledException
            }

            // Setting the field to null lets StartVideo open the camera again later.
            _capture?.Release();
            _capture?.Dispose();
            _capture = null;

            Console.WriteLine("Camera closed");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pause video
        /// </summary>
        public Task PauseVideo()
        {
            // Only sets a flag the capture loop polls; the device stays open while paused.
            _isPaused = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Resume video
        /// </summary>
        public Task ResumeVideo()
        {
            _isPaused = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// External video capture (IVideoSource interface declaration)
        /// </summary>
        public void ExternalVideoSourceRawSample(uint durationMilliseconds, int width, int height, byte[] sample, VideoPixelFormatsEnum pixelFormat)
        {
            // Propagate external raw sample (not used in this implementation)
        }

        /// <summary>
        /// External video capture (IVideoSource faster version interface declaration)
        /// </summary>
        public void ExternalVideoSourceRawSampleFaster(uint durationMilliseconds, RawImage rawImage)
        {
            // Propagate external raw sample (not used in this implementation)
        }

        /// <summary>
        /// Check for encoded sample subscribers
        /// </summary>
        public bool HasEncodedVideoSubscribers()
        {
            // Never raised by this class, so this reports only whether someone has subscribed.
            return OnVideoSourceEncodedSample != null;
        }

        /// <summary>
        /// Check if capture is paused
        /// </summary>
        public bool IsVideoSourcePaused()
        {
            return _isPaused;
        }

        /// <summary>
        /// Force key frame (not applicable since we send raw frames)
        /// </summary>
        public void ForceKeyFrame()
        {
            // No-op since we don't encode - SIPSorcery handles encoding
        }

        /// <summary>
        /// Get available camera device IDs (cached)
        /// </summary>
        public static List<int> GetAvailableCameras()
        {
            // The scan result is reused for five minutes, so a camera plugged in meanwhile is not
            // seen until ClearCameraCache is called or the time runs out.
            if (_cachedCameras != null && DateTime.Now - _cacheTime < CacheExpiry)
            {
                return _cachedCameras;
            }

            var cameras = new List<int>();
            // Only indices 0 to 3 are probed, and each probe opens and closes the device, which
            // can be slow.
            for (int i = 0; i < 4; i++)
            {
                try
                {
                    // Probes with DirectShow only, so a camera that StartVideo could open through
                    // the fallback backend may be left out.
                    using (var capture = new OpenCvSharp.VideoCapture(i, VideoCaptureAPIs.DSHOW))
                    {
                        if (capture.IsOpened())
                        {
                            cameras.Add(i);
                        }
                    }
                }
                catch
                {
                    // Camera is not available
                }
            }

            // The cached list itself is returned to callers, so a caller that changes it changes
            // the cache.
            _cachedCameras = cameras;
            _cacheTime = DateTime.Now;
            return cameras;
        }

        /// <summary>
        /// Clear camera cache (call when camera hardware state changes)
        /// </summary>
        public static void ClearCameraCache()
        {
            // The next GetAvailableCameras call rescans, whatever the cache age.
            _cachedCameras = null;
        }

        /// <summary>
        /// Release resources
        /// </summary>
        public void Dispose()
        {
            // Makes Dispose safe to call more than once.
            if (_isDisposed) return;
            _isDisposed = true;

            // CloseVideo runs synchronously, so blocking here does not deadlock.
            CloseVideo().Wait();
            _cts?.Dispose();

            GC.SuppressFinalize(this);
        }
    }
}
