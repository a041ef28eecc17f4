/*
 * Models the AWS IoT Core settings XML, with endpoint, port, certificate and key names, and
 * reconnect and health check timing, read by XmlQuery.ReadXmlAWSIoTCoreSettingConfig. Every value
 * is nullable, so a missing element stays null.
 */
using VelmeVik;
using System.Xml.Serialization;

namespace MainCtrl
{
    [Serializable]
    [XmlRoot("AWSIoTCoreSetting")]
    public class XmlAWSIoTCoreSettingConfig
    {
        [XmlElement("ParamVersion")]
        public string? ParamVersion { get; set; }

        [XmlElement("Endpoint")]
        public string? Endpoint { get; set; }

        [XmlElement("BrokerPort")]
        public int? BrokerPort { get; set; }

        [XmlElement("DeviceCAName")]
        public string? DeviceCAName { get; set; }

        [XmlElement("DeviceSecurityCertificate")]
        public string? DeviceSecurityCertificate { get; set; }

        [XmlElement("DevicePrivateKey")]
        public string? DevicePrivateKey { get; set; }

        /// <summary>
        /// The interval settings state their unit in their names, seconds.
        /// </summary>
        [XmlElement("MaxReconnectAttempts")]
        public int? MaxReconnectAttempts { get; set; }

        [XmlElement("ReconnectIntervalSeconds")]
        public int? ReconnectIntervalSeconds { get; set; }

        [XmlElement("HealthCheckIntervalSeconds")]
        public int? HealthCheckIntervalSeconds { get; set; }
    }
}
