/*
 * Keeps one CameraSession per camera in a process-wide singleton, keyed by the camera's position
 * in the DirectShow device list. GetCamerasAsync enumerates DirectShow video inputs, attaches a
 * ContainerId from Windows device enumeration and caches the list. StartAllCamerasRecording finds
 * a camera by ContainerId, retrying while it is absent, then gets or creates its session, starts
 * capture and starts recording. Session identity is the ContainerId: GetOrCreateSession disposes a
 * session whose index now belongs to another container and moves a matching session to its new
 * index. SaveErrorSetForCameraAsync reads only the cached list, so it finds no camera until an
 * enumeration has run.
 */
using DirectShowLib;
using System.Collections.Concurrent;
using log4net.Repository.Hierarchy;
using Windows.Devices.Enumeration;

namespace MainCtrl.Streaming
{
    public class CameraInfo
    {
        public int Index { get; set; }
        public string DeviceName { get; set; } = "";
        public Guid? ContainerId { get; set; }
    }

    public sealed class CameraManager : IDisposable
    {
        /// <summary>
        /// Lazy builds the single instance on first access to Instance, and the private constructor
        /// prevents any other instance.
        /// </summary>
        private static readonly Lazy<CameraManager> _instance =
            new(() => new CameraManager());

        public static CameraManager Instance => _instance.Value;

        private readonly ConcurrentDictionary<int, CameraSession> _sessions = new();

        private readonly object _lock = new();


        private CameraManager()
        {
        }

        /// <summary>
        /// Set by GetCamerasAsync and null until the first enumeration; each call replaces it.
        /// </summary>
        private List<CameraInfo> _cachedCameraList;

        /// <summary>
        /// Index is the position in the DirectShow list, so the same camera can get a different
        /// index after devices change. ContainerId comes from the first VideoCapture device whose
        /// name matches case-insensitively, so two cameras with the same name both get the first
        /// match's id.
        /// </summary>
        public async Task<List<CameraInfo>> GetCamerasAsync()
        {
            List<CameraInfo> list = new();
            DsDevice[] DsDeviceList = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);

            string[] properties = new[]
            {
                "System.Devices.ContainerId",
                "System.Devices.DeviceInstanceId"
            };

            var allDevices = await DeviceInformation.FindAllAsync(
                DeviceInformation.GetAqsFilterFromDeviceClass(DeviceClass.VideoCapture),
                properties);

            int idx = 0;

            foreach (var ds in DsDeviceList)
            {
                var info = new CameraInfo
                {
                    Index = idx++,
                    DeviceName = ds.Name
                };

                DeviceInformation match = null;
                foreach (var d in allDevices)
                {
                    if (d.Name.Equals(ds.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        match = d;
                        break;
                    }
                }

                // ContainerId stays null when no name matches or the property is missing or is not
                // a Guid.
                if (match != null &&
                    match.Properties.TryGetValue("System.Devices.ContainerId", out object val) &&
                    val is Guid g)
                {
                    info.ContainerId = g;
                }

                list.Add(info);
            }

            _cachedCameraList = list;

            SystemLogger.Info(LogEventType.COMM, $"EnumerateCameras found {list.Count} camera(s)");

            return list;
        }

        /// <summary>
        /// Example: index 0 holds container A and the call passes index 0 with container B, so A's
        /// session is disposed; if B's session sits at index 1 it is moved to key 0 and told its
        /// new index. When both ids are null the existing session is kept.
        /// </summary>
        public CameraSession GetOrCreateSession(int cameraIndex, string deviceName, Guid? containerId, string serial)
        {
            if (_sessions.TryGetValue(cameraIndex, out var existing))
            {
                if (existing.ContainerId != containerId)
                {
                    SystemLogger.Info(LogEventType.COMM, $"Replacing stale session at index={cameraIndex} (old={existing.ContainerId}, new={containerId})");

                    if (_sessions.TryRemove(cameraIndex, out var stale))
                        stale.Dispose();
                }
            }

            // Looks for an existing session for the same physical camera and moves it to the new
            // index rather than opening a second one. A null containerId never matches another
            // session.
            var matched = _sessions.Values.FirstOrDefault(x =>
            containerId != null && x.ContainerId == containerId);

            if (matched != null)
            {
                // Finds the key that currently holds the matched session by comparing references.
                var oldKey = _sessions.FirstOrDefault(kv => kv.Value == matched).Key;
                if (oldKey != cameraIndex)
                {
                    _sessions.TryRemove(oldKey, out _);
                    _sessions[cameraIndex] = matched;
                }
                matched.UpdateCameraIndex(cameraIndex);
                return matched;
            }

            // Only reached when no session shares this container, so a fresh session is created at
            // this index.
            return _sessions.GetOrAdd(cameraIndex, idx =>
            {
                var name = deviceName;
                SystemLogger.Info(LogEventType.COMM, $"Creating new session for camera index={idx} name='{name}'");

                return new CameraSession(idx, name, containerId, serial);
            });
        }

        public CameraSession GetSession(int cameraIndex)
        {
            return _sessions.TryGetValue(cameraIndex, out var s) ? s : null;
        }

        /// <summary>
        /// Removes the first session whose ContainerId equals the argument; a null argument matches
        /// a session with a null ContainerId. With no match, FirstOrDefault yields a default pair
        /// whose Value is null.
        /// </summary>
        public void RemoveSession(Guid? containerId)
        {
            var target = _sessions.FirstOrDefault(kv =>
                kv.Value.ContainerId == containerId
            );

            if (target.Value == null)
            {
                SystemLogger.Info(LogEventType.COMM, $"No session found for containerId={containerId}");
                return;
            }

            if (_sessions.TryRemove(target.Key, out var session))
            {
                SystemLogger.Info(LogEventType.COMM, $"Removing session for camera index={target.Key}");
                session.Dispose();
            }
        }

        /// <summary>
        /// Each Dispose exception is swallowed so that one failing session does not stop the rest
        /// from being disposed before the clear.
        /// </summary>
        public void ClearAllSessions()
        {
            SystemLogger.Info(LogEventType.COMM, $"Clearing all sessions");
            foreach (var kv in _sessions)
            {
                try { kv.Value.Dispose(); } catch { }
            }
            _sessions.Clear();
        }

        /// <summary>
        /// Copies the sessions first so the dictionary can change during the awaits. Restarts run
        /// one at a time, and a failure is logged and the loop moves on.
        /// </summary>
        public async Task RestartAllSessionsAsync()
        {
            var sessions = _sessions.Values.ToArray();

            foreach (var session in sessions)
            {
                try
                {
                    await session.RestartAfterResumeAsync();
                }
                catch (Exception ex)
                {
                    SystemLogger.Error(LogEventType.COMM, $"Failed to restart camera session after resume. camera={session.CameraIndex}: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Being async void, it gives callers no task to await, and control returns to them at the
        /// first await that does not complete at once.
        /// </summary>
        public async void StartAllCamerasRecording(string serial, Guid? containerId, string videoOutputDirectory, string imageOutputDirectory, int segmentSeconds)
        {

            CameraInfo cameraTarget = (await GetCamerasAsync()).FirstOrDefault(c => c.ContainerId == containerId);

            if (cameraTarget == null)
            {
                int i = 0;
                int intMax = CameraSettingCtrl.GetRetryLimit();
                int intWait = CameraSettingCtrl.GetRetryInterval();
                // The counter advances by the interval, so the limit works as a total in seconds.
                // Example: a limit of 30 and an interval of 5 give up to 6 checks, each after a
                // blocking 5 second sleep.
                while (i < intMax)
                {
                    SystemLogger.Warn(LogEventType.COMM, $"Capture lost. Retrying... ({i}/{intMax})");
                    Thread.Sleep(intWait * 1000);
                    i += intWait;

                    cameraTarget = GetCamerasAsync().Result.FirstOrDefault(c => c.ContainerId == containerId);

                    if (cameraTarget != null)
                    {
                        SystemLogger.Info(LogEventType.COMM, $"Camera is now connected.");
                        break;
                    }
                    SystemLogger.Warn(LogEventType.COMM, $"Camera not detected currently. Waiting... ({i})");

                }
            }

            if (cameraTarget == null)
            {
                SystemLogger.Warn(LogEventType.COMM, $"Camera reconnect failed.");
                return;
            }

            // The enumeration index is passed in and GetOrCreateSession reconciles it with the
            // container id.
            var session = GetOrCreateSession(
                cameraTarget.Index,
                cameraTarget.DeviceName,
                cameraTarget.ContainerId,
                serial);

            await session.StartCapture(
                    CameraSettingCtrl.GetWidthResolution(),
                    CameraSettingCtrl.GetLengthResolution(),
                    CameraSettingCtrl.GetFrameRate()
            );

            // Recording starts only if it is not already running, so a repeated call does not
            // restart it.
            if (!session.IsRecording)
            {
                session.StartRecording(
                    videoOutputDirectory,
                    imageOutputDirectory,
                    segmentSeconds);
            }
        }

        /// <summary>
        /// Returns without action when no list has been cached, when no cached camera has this
        /// container, or when its index has no session.
        /// </summary>
        public async Task SaveErrorSetForCameraAsync(
            string serial,
            Guid containerId,
            bool saveVideo,
            bool saveImage,
            List<string> errorCodes,
            DateTime errorAt)
        {
            var cameraTarget = _cachedCameraList
                ?.FirstOrDefault(c => c.ContainerId == containerId);

            if (cameraTarget == null)
                return;

            var session = GetSession(cameraTarget.Index);
            if (session == null)
                return;

            await session.SaveErrorSetAsync(
                saveVideo,
                saveImage,
                errorCodes,
                errorAt);
        }

        /// <summary>
        /// Each stop failure is logged with the camera's key, and the loop goes on to the rest.
        /// </summary>
        public void StopAllCamerasRecording()
        {
            foreach (var kv in _sessions)
            {
                try
                {
                    kv.Value.StopRecording();
                }
                catch (Exception ex)
                {
                    SystemLogger.Error(LogEventType.COMM, $"Failed to stop recording for camera={kv.Key}: {ex.Message}");
                }
            }
        }

        public void Dispose()
        {
            ClearAllSessions();
        }
    }
}
