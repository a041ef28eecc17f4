// Stand-in for the package DirectShowLib (not served) and the USB camera behind it: the video input device list
// (DsDevice.GetDevicesOfCat, Name) that 007 MainCtrl calls, and for the frames a capture graph with a sample
// grabber callback (CaptureGraph, ISampleGrabberCB.BufferCB). The cameras are named in the environment variable
// CAMERA_DEVICES (names separated by ';'; without it one camera "Camera stand-in"); each gives a moving test
// pattern, 24-bit BGR rows top-down, at the size and rate it was opened with.
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public class DsDevice : IDisposable
    {
        public string Name { get; }

        DsDevice(string name) => Name = name;

        public static DsDevice[] GetDevicesOfCat(Guid filterCategory)
        {
            if (filterCategory != FilterCategory.VideoInputDevice) return Array.Empty<DsDevice>();
            string names = Environment.GetEnvironmentVariable("CAMERA_DEVICES") ?? "Camera stand-in";
            return names.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(n => new DsDevice(n)).ToArray();
        }

        public void Dispose() { }
    }

    public interface ISampleGrabberCB
    {
        int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
    }

    /// <summary>A running capture of one device: calls BufferCB with each frame until stopped.</summary>
    public sealed class CaptureGraph : IDisposable
    {
        readonly DsDevice _device;
        readonly int _width, _height, _fps;
        CancellationTokenSource _cts;

        public CaptureGraph(DsDevice device, int width, int height, int fps)
        {
            if (width <= 0 || height <= 0 || fps <= 0) throw new ArgumentException("The device has no such format.");
            _device = device; _width = width; _height = height; _fps = fps;
        }

        public int Run(ISampleGrabberCB callback)
        {
            if (_cts != null) return 1;
            _cts = new CancellationTokenSource();
            var token = _cts.Token;
            Task.Run(async () =>
            {
                int size = _width * _height * 3;
                IntPtr buffer = Marshal.AllocHGlobal(size);
                var row = new byte[_width * 3];
                try
                {
                    for (long n = 0; !token.IsCancellationRequested; n++)
                    {
                        for (int y = 0; y < _height; y++)
                        {
                            for (int x = 0; x < _width; x++)
                            {
                                row[x * 3] = (byte)(x + n * 4); row[x * 3 + 1] = (byte)(y + n * 2); row[x * 3 + 2] = (byte)(_device.Name.Length * 40);
                            }
                            Marshal.Copy(row, 0, buffer + y * row.Length, row.Length);
                        }
                        callback.BufferCB(n / (double)_fps, buffer, size);
                        await Task.Delay(1000 / _fps, token);
                    }
                }
                catch (OperationCanceledException) { }
                finally { Marshal.FreeHGlobal(buffer); }
            });
            return 0;
        }

        public int Stop()
        {
            _cts?.Cancel();
            _cts = null;
            return 0;
        }

        public void Dispose() => Stop();
    }
}
