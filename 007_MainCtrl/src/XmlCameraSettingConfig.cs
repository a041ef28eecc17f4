/*
 * Models the camera settings XML read by XmlQuery.ReadXmlCameraSettingConfig. Normal and error
 * output each have their own video and image folders and count limits, alongside capture size,
 * frame rate, retry, image interval and stream stop values. Every value is nullable, so an absent
 * element stays null.
 */
using VelmeVik;
using System.Xml.Serialization;

namespace MainCtrl
{
    [Serializable]
    [XmlRoot("CameraSetting")]
    public class XmlCameraSettingConfig
    {
        [XmlElement("ParamVersion")]
        public string? ParamVersion { get; set; }

        [XmlElement("VideoSaveTime")]
        public int? VideoSaveTime { get; set; }

        [XmlElement("VideoSaveFolder")]
        public string? VideoSaveFolder { get; set; }

        [XmlElement("LimitVideoCount")]
        public int? LimitVideoCount { get; set; }

        [XmlElement("FrameRate")]
        public int? FrameRate { get; set; }

        /// <summary>
        /// Width and length give the two capture dimensions.
        /// </summary>
        [XmlElement("WidthResolution")]
        public int? WidthResolution { get; set; }

        [XmlElement("LengthResolution")]
        public int? LengthResolution { get; set; }

        [XmlElement("ErrorVideoSaveFolder")]
        public string? ErrorVideoSaveFolder { get; set; }

        [XmlElement("ErrorLimitVideoCount")]
        public int? ErrorLimitVideoCount { get; set; }

        [XmlElement("RetryInterval")]
        public int? RetryInterval { get; set; }

        [XmlElement("RetryLimit")]
        public int? RetryLimit { get; set; }

        /// <summary>
        /// These are nullable bools, so a missing element stays distinct from false.
        /// </summary>
        [XmlElement("ErrorVideoRecord")]
        public bool? ErrorVideoRecord { get; set; }

        [XmlElement("ErrorImageRecord")]
        public bool? ErrorImageRecord { get; set; }

        [XmlElement("ImageSaveFolder")]
        public string? ImageSaveFolder { get; set; }

        [XmlElement("LimitImageCount")]
        public int? LimitImageCount { get; set; }

        [XmlElement("ErrorImageSaveFolder")]
        public string? ErrorImageSaveFolder { get; set; }

        [XmlElement("ErrorLimitImageCount")]
        public int? ErrorLimitImageCount { get; set; }

        [XmlElement("ImageInterval")]
        public int? ImageInterval { get; set; }

        /// <summary>
        /// The unit is given in the name as seconds.
        /// </summary>
        [XmlElement("StreamAutoStopSeconds")]
        public int? StreamAutoStopSeconds { get; set; }
    }
}
