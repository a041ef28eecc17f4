using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace MainCtrl.Streaming
{
    /// <summary>
    /// One camera (by its index in the DirectShow video input list) shared by preview, streaming and recording.
    /// Capture delivers each frame to FrameAvailable as a Bitmap; recording writes segments of the given length
    /// (uncompressed AVI) to the video folder and a still image (BMP) every ImageInterval seconds to the image folder,
    /// each folder kept to its LimitVideoCount / LimitImageCount newest files; an error set copies the newest finished
    /// segment and the current frame to the error folders.
    /// </summary>
    public sealed class CameraSession : ISampleGrabberCB, IDisposable
    {
        private readonly object _lock = new();
        private readonly string _deviceName;
        private readonly string _serial;
        private CaptureGraph _graph;
        private int _width, _height, _fps;
        private byte[] _lastFrame;
        private TaskCompletionSource<bool> _firstFrame;
        private bool _bitmapFailureLogged;

        private string _videoDir, _imageDir;
        private int _segmentSeconds;
        private AviWriter _segment;
        private string _lastFinishedSegment;
        private DateTime _segmentStart, _lastImage;

        public Guid? ContainerId { get; }
        public int CameraIndex { get; private set; }
        public bool IsCapturing => _graph != null;
        public bool IsRecording { get; private set; }

        public event Action<Bitmap> FrameAvailable;

        public CameraSession(int index, string deviceName, Guid? containerId, string serial)
        {
            CameraIndex = index;
            _deviceName = deviceName;
            ContainerId = containerId;
            _serial = serial;
        }

        public void UpdateCameraIndex(int index)
        {
            CameraIndex = index;
        }

        /// <summary>
        /// Opens the device at CameraIndex with the size and rate; true once its first frame has arrived (within 5 s).
        /// </summary>
        public async Task<bool> StartCapture(int width, int height, int fps)
        {
            lock (_lock)
            {
                if (_graph != null)
                {
                    return true;
                }
                var devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
                if (CameraIndex < 0 || CameraIndex >= devices.Length)
                {
                    SystemLogger.Error(LogEventType.CameraManagement, $"Camera index {CameraIndex} ('{_deviceName}') not found");
                    return false;
                }
                try
                {
                    _width = width; _height = height; _fps = fps;
                    _firstFrame = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                    _graph = new CaptureGraph(devices[CameraIndex], width, height, fps);
                    _graph.Run(this);
                }
                catch (Exception ex)
                {
                    SystemLogger.Error(LogEventType.CameraManagement, $"Camera {CameraIndex} could not be opened: {ex.Message}");
                    _graph = null;
                    return false;
                }
            }
            bool started = await Task.WhenAny(_firstFrame.Task, Task.Delay(5000)) == _firstFrame.Task;
            if (!started)
            {
                SystemLogger.Error(LogEventType.CameraManagement, $"Camera {CameraIndex} gave no frame");
                StopCapture();
            }
            SystemLogger.Info(LogEventType.CameraManagement, $"Camera {CameraIndex} '{_deviceName}' capture {(started ? "started" : "failed")}: {width}x{height} @ {fps}fps");
            return started;
        }

        private void StopCapture()
        {
            lock (_lock)
            {
                _graph?.Dispose();
                _graph = null;
            }
        }

        /// <summary>One frame from the device: 24-bit BGR rows, top-down.</summary>
        public int BufferCB(double sampleTime, IntPtr buffer, int bufferLength)
        {
            var frame = new byte[bufferLength];
            Marshal.Copy(buffer, frame, 0, bufferLength);
            lock (_lock)
            {
                _lastFrame = frame;
                if (IsRecording)
                {
                    Record(frame);
                }
            }
            _firstFrame?.TrySetResult(true);

            var handlers = FrameAvailable;
            if (handlers != null)
            {
                try
                {
                    using var bitmap = new Bitmap(_width, _height, PixelFormat.Format24bppRgb);
                    var data = bitmap.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                    for (int y = 0; y < _height; y++)
                    {
                        Marshal.Copy(frame, y * _width * 3, data.Scan0 + y * data.Stride, _width * 3);
                    }
                    bitmap.UnlockBits(data);
                    handlers(bitmap);
                }
                catch (Exception ex)
                {
                    // System.Drawing needs GDI+ (Windows); without it every frame would fail the same way.
                    if (!_bitmapFailureLogged)
                    {
                        _bitmapFailureLogged = true;
                        SystemLogger.Error(LogEventType.CameraManagement, $"Camera {CameraIndex} frame could not be delivered: {ex.Message}");
                    }
                }
            }
            return 0;
        }

        public void StartRecording(string videoOutputDirectory, string imageOutputDirectory, int segmentSeconds)
        {
            lock (_lock)
            {
                Directory.CreateDirectory(videoOutputDirectory);
                Directory.CreateDirectory(imageOutputDirectory);
                _videoDir = videoOutputDirectory;
                _imageDir = imageOutputDirectory;
                _segmentSeconds = Math.Max(1, segmentSeconds);
                _lastImage = DateTime.MinValue;
                IsRecording = true;
            }
            SystemLogger.Info(LogEventType.CameraManagement, $"Camera {CameraIndex} recording to {videoOutputDirectory} ({segmentSeconds}s segments) and {imageOutputDirectory}");
        }

        public void StopRecording()
        {
            lock (_lock)
            {
                IsRecording = false;
                CloseSegment();
            }
        }

        private void Record(byte[] frame)
        {
            DateTime now = DateTime.Now;
            if (_segment != null && now - _segmentStart >= TimeSpan.FromSeconds(_segmentSeconds))
            {
                CloseSegment();
            }
            if (_segment == null)
            {
                _segmentStart = now;
                _segment = new AviWriter(Path.Combine(_videoDir, now.ToString("yyyyMMddHHmmssfff") + ".avi"), _width, _height, _fps);
            }
            _segment.AddFrame(frame);
            if (now - _lastImage >= TimeSpan.FromSeconds(CameraSettingCtrl.GetImageInterval()))
            {
                _lastImage = now;
                WriteBmp(Path.Combine(_imageDir, now.ToString("yyyyMMddHHmmssfff") + ".bmp"), frame, _width, _height);
                KeepNewest(_imageDir, "*.bmp", CameraSettingCtrl.GetLimitImageCount());
            }
        }

        private void CloseSegment()
        {
            if (_segment == null)
            {
                return;
            }
            _segment.Dispose();
            _lastFinishedSegment = _segment.Path;
            _segment = null;
            KeepNewest(_videoDir, "*.avi", CameraSettingCtrl.GetLimitVideoCount());
        }

        /// <summary>
        /// Copies the newest finished segment and/or the current frame to the error folders, named by the error time
        /// and codes.
        /// </summary>
        public Task SaveErrorSetAsync(bool saveVideo, bool saveImage, List<string> errorCodes, DateTime errorAt)
        {
            return Task.Run(() =>
            {
                string name = errorAt.ToString("yyyyMMddHHmmss") + "_" + _serial + "_" + string.Join("-", errorCodes ?? new List<string>());
                string segment;
                byte[] frame;
                lock (_lock)
                {
                    segment = _lastFinishedSegment;
                    frame = _lastFrame;
                }
                if (saveVideo && segment != null && File.Exists(segment))
                {
                    string folder = CameraSettingCtrl.GetErrorVideoSaveFolder();
                    Directory.CreateDirectory(folder);
                    File.Copy(segment, Path.Combine(folder, name + ".avi"), true);
                    KeepNewest(folder, "*.avi", CameraSettingCtrl.GetErrorLimitVideoCount());
                }
                if (saveImage && frame != null)
                {
                    string folder = CameraSettingCtrl.GetErrorImageSaveFolder();
                    Directory.CreateDirectory(folder);
                    WriteBmp(Path.Combine(folder, name + ".bmp"), frame, _width, _height);
                    KeepNewest(folder, "*.bmp", CameraSettingCtrl.GetErrorLimitImageCount());
                }
                SystemLogger.Info(LogEventType.CameraManagement, $"Camera {CameraIndex} error set {name} (video={saveVideo && segment != null}, image={saveImage && frame != null})");
            });
        }

        /// <summary>
        /// After the PC resumes the device has to be opened again; capture and recording go on as before.
        /// </summary>
        public async Task RestartAfterResumeAsync()
        {
            if (!IsCapturing)
            {
                return;
            }
            bool recording = IsRecording;
            StopRecording();
            StopCapture();
            if (await StartCapture(_width, _height, _fps) && recording)
            {
                StartRecording(_videoDir, _imageDir, _segmentSeconds);
            }
        }

        public void Dispose()
        {
            StopRecording();
            StopCapture();
        }

        /// <summary>Keeps the newest files (0: all).</summary>
        private static void KeepNewest(string folder, string pattern, int limit)
        {
            if (limit <= 0)
            {
                return;
            }
            foreach (var old in new DirectoryInfo(folder).GetFiles(pattern).OrderByDescending(f => f.Name).Skip(limit))
            {
                old.Delete();
            }
        }

        /// <summary>24-bit BMP (rows bottom-up, padded to 4 bytes).</summary>
        private static void WriteBmp(string path, byte[] frame, int width, int height)
        {
            int stride = (width * 3 + 3) & ~3;
            using var writer = new BinaryWriter(File.Create(path));
            writer.Write((ushort)0x4D42); writer.Write(54 + stride * height); writer.Write(0); writer.Write(54);
            WriteBitmapInfoHeader(writer, width, height, stride * height);
            var padding = new byte[stride - width * 3];
            for (int y = height - 1; y >= 0; y--)
            {
                writer.Write(frame, y * width * 3, width * 3);
                writer.Write(padding);
            }
        }

        private static void WriteBitmapInfoHeader(BinaryWriter writer, int width, int height, int imageSize)
        {
            writer.Write(40); writer.Write(width); writer.Write(height); writer.Write((ushort)1); writer.Write((ushort)24);
            writer.Write(0); writer.Write(imageSize); writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
        }

        /// <summary>Uncompressed AVI (RIFF, 'DIB ' frames, idx1); sizes and counts are written on Dispose.</summary>
        private sealed class AviWriter : IDisposable
        {
            private readonly BinaryWriter _writer;
            private readonly int _width, _height, _frameSize;
            private readonly List<long> _offsets = new();
            public string Path { get; }

            public AviWriter(string path, int width, int height, int fps)
            {
                Path = path;
                _width = width; _height = height;
                _frameSize = ((width * 3 + 3) & ~3) * height;
                _writer = new BinaryWriter(File.Create(path));
                var w = _writer;
                w.Write("RIFF"u8); w.Write(0); w.Write("AVI "u8);
                w.Write("LIST"u8); w.Write(192); w.Write("hdrl"u8);
                w.Write("avih"u8); w.Write(56); w.Write(1000000 / fps); w.Write(_frameSize * fps); w.Write(0); w.Write(0x10);
                w.Write(0); w.Write(0); w.Write(1); w.Write(_frameSize); w.Write(width); w.Write(height); w.Write(new byte[16]);
                w.Write("LIST"u8); w.Write(116); w.Write("strl"u8);
                w.Write("strh"u8); w.Write(56); w.Write("vids"u8); w.Write("DIB "u8); w.Write(0); w.Write(0); w.Write(0);
                w.Write(1); w.Write(fps); w.Write(0); w.Write(0); w.Write(_frameSize); w.Write(-1); w.Write(0);
                w.Write((short)0); w.Write((short)0); w.Write((short)width); w.Write((short)height);
                w.Write("strf"u8); w.Write(40);
                WriteBitmapInfoHeader(w, width, height, _frameSize);
                w.Write("LIST"u8); w.Write(0); w.Write("movi"u8);
            }

            public void AddFrame(byte[] frame)
            {
                _offsets.Add(_writer.BaseStream.Position - 220);
                _writer.Write("00db"u8); _writer.Write(_frameSize);
                var padding = new byte[_frameSize / _height - _width * 3];
                for (int y = _height - 1; y >= 0; y--)
                {
                    _writer.Write(frame, y * _width * 3, _width * 3);
                    _writer.Write(padding);
                }
            }

            public void Dispose()
            {
                var w = _writer;
                long moviEnd = w.BaseStream.Position;
                w.Write("idx1"u8); w.Write(_offsets.Count * 16);
                foreach (long offset in _offsets)
                {
                    w.Write("00db"u8); w.Write(0x10); w.Write((int)offset); w.Write(_frameSize);
                }
                long end = w.BaseStream.Position;
                w.Seek(4, SeekOrigin.Begin); w.Write((int)(end - 8));
                w.Seek(48, SeekOrigin.Begin); w.Write(_offsets.Count);
                w.Seek(140, SeekOrigin.Begin); w.Write(_offsets.Count);
                w.Seek(216, SeekOrigin.Begin); w.Write((int)(moviEnd - 220));
                w.Dispose();
            }
        }
    }
}
