// VIDEO_START/STOP_REQUEST through 006's KvsStreamingService.
using KVSManager;
using MainCtrl;
using MainCtrl.Streaming;
using Newtonsoft.Json.Linq;

namespace CommandManager
{
    public partial class AWSIoTCoreClient
    {
        /// <summary>One stream at a time, from the camera linked to one printer.</summary>
        private static KvsStreamingService _streaming;
        private static string _streamingSerial;

        partial void HandleVideoRequest(string type, JObject request, ref Task<JObject> answer)
        {
            answer = type == CommonConst.VideoStartRequest ? StartVideoAsync(request) : StopVideoAsync(request);
        }

        /// <summary>{"channelName", "accessKeyId", "secretAccessKey", "sessionToken"}: streams the printer's camera to that channel.</summary>
        private async Task<JObject> StartVideoAsync(JObject request)
        {
            if (_streaming?.IsStreaming == true)
            {
                return Answer(CommonConst.VideoStartRequest, request, false, CommonConst.AnotherPrinterStreaming);
            }
            Device device = DataStore.DeviceRegisterList?.Devices?.DeviceList?.FirstOrDefault(d => d.Serial == _device.Serial);
            if (device?.ContainerId == null)
            {
                return Answer(CommonConst.VideoStartRequest, request, false, CommonConst.CameraNotIntegration);
            }
            CameraInfo camera = (await CameraManager.Instance.GetCamerasAsync()).FirstOrDefault(c => c.ContainerId == device.ContainerId);
            if (camera == null)
            {
                return Answer(CommonConst.VideoStartRequest, request, false, CommonConst.CameraVideoUnavailable);
            }
            _streaming = new KvsStreamingService((string)request["channelName"], CommonConst.AWSRegion, camera.Index,
                CameraSettingCtrl.GetWidthResolution(), CameraSettingCtrl.GetLengthResolution(), CameraSettingCtrl.GetFrameRate(),
                camera.DeviceName, camera.ContainerId, device.Serial);
            _streamingSerial = device.Serial;
            try
            {
                await _streaming.StartStreamingAsync((string)request["accessKeyId"], (string)request["secretAccessKey"],
                    (string)request["sessionToken"] ?? "");
            }
            catch (Exception ex)
            {
                MQTTLogger.Error(LogEventType.Video, $"Streaming failed: {device.Serial}, {ex.Message}");
                return Answer(CommonConst.VideoStartRequest, request, false, CommonConst.StreamingFailed);
            }
            JObject answer = Answer(CommonConst.VideoStartRequest, request, _streaming.IsStreaming,
                _streaming.IsStreaming ? null : CommonConst.StreamingFailed);
            answer["streamingId"] = _streaming.StreamingId;
            return answer;
        }

        private async Task<JObject> StopVideoAsync(JObject request)
        {
            if (_streaming == null || _streamingSerial != _device.Serial)
            {
                return Answer(CommonConst.VideoStopRequest, request, false, CommonConst.StreamingPrinterNotFound);
            }
            await _streaming.StopStreamingAsync();
            _streaming.Dispose();
            _streaming = null;
            return Answer(CommonConst.VideoStopRequest, request, true, null);
        }
    }
}
