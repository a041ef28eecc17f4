/*
 * Models the system configuration XML, which has connection, communication, log and toast
 * sections, and XmlQuery loads it and the camera and AWS IoT Core settings files through
 * SerializeHelper. Every setting is nullable, so an absent element stays null and the code that
 * reads it picks any default.
 */
using System.Xml.Serialization;
using VelmeVik;

namespace MainCtrl
{
    [Serializable]
    [XmlRoot("Configuration")]
    public class XmlSystemConfig
    {
        /// <summary>
        /// Each section is created in advance, so an absent section element leaves an empty object
        /// with null values rather than a null section.
        /// </summary>
        [XmlElement("ConnectionSettings")]
        public ConnectionSettings Connection { get; set; } = new ConnectionSettings();

        [XmlElement("CommunicateSettings")]
        public CommunicateSettings Communicate { get; set; } = new CommunicateSettings();

        [XmlElement("LogSettings")]
        public LogSettings Log { get; set; } = new LogSettings();

        [XmlElement("ToastSettings")]
        public ToastConfig ToastSettings { get; set; } = new ToastConfig();

        /// <summary>
        /// The element names differ from the property names, as ConnectionSettings binds to
        /// Connection, so files must use the XmlElement names.
        /// </summary>
        public class ConnectionSettings
        {
            [XmlElement("RALTENIAUpIpAddress")]
            public string? RALTENIAUpIpAddress { get; set; }

            [XmlElement("RALTENIAUpPort")]
            public int? RALTENIAUpPort { get; set; }

            [XmlElement("RALTENIAUpStatusPort")]
            public int? RALTENIAUpStatusPort { get; set; }

            [XmlElement("MDCIpAddress")]
            public string? MDCIpAddress { get; set; }

            [XmlElement("MDCPort")]
            public int? MDCPort { get; set; }

            [XmlElement("ConnectTimeout")]
            public int? ConnectTimeout { get; set; }
        }

        public class CommunicateSettings
        {
            [XmlElement("RetryCount")]
            public int? RetryCount { get; set; }

            [XmlElement("RetryInterval")]
            public int? RetryInterval { get; set; }

            [XmlElement("AckTimeout")]
            public int? AckTimeout { get; set; }

            [XmlElement("ResponseTimeout")]
            public int? ResponseTimeout { get; set; }

            [XmlElement("MDCResponseTimeout")]
            public int? MDCResponseTimeout { get; set; }

            [XmlElement("StatusNoResponseTimeout")]
            public int? StatusNoResponseTimeout { get; set; }
        }

        public class LogSettings
        {
            [XmlElement("Path")]
            public string? Path { get; set; }

            [XmlElement("MaxFileSize")]
            public long? MaxFileSize { get; set; }

            [XmlElement("MaxSizeBackups")]
            public int? MaxSizeBackups { get; set; }

            [XmlElement("Level")]
            public string? Level { get; set; }
        }

        public class ToastConfig
        {
            [XmlElement("EnableToast")]
            public bool? EnableToast { get; set; }
        }
    }

    public class XmlQuery
    {
        /// <summary>
        /// Whenever SerializeHelper returns null, a default config with empty sections is returned,
        /// so callers never receive null.
        /// </summary>
        public static XmlSystemConfig ReadXmlSystemConfig(string file)
        {
            return SerializeHelper.XmlDeserialize<XmlSystemConfig>(file)
                   ?? new XmlSystemConfig();
        }

        public static XmlCameraSettingConfig ReadXmlCameraSettingConfig(string file)
        {
            return SerializeHelper.XmlDeserialize<XmlCameraSettingConfig>(file)
                   ?? new XmlCameraSettingConfig();
        }

        public static XmlAWSIoTCoreSettingConfig ReadXmlAWSIoTCoreSettingConfig(string file)
        {
            return SerializeHelper.XmlDeserialize<XmlAWSIoTCoreSettingConfig>(file)
                   ?? new XmlAWSIoTCoreSettingConfig();
        }
    }
}
