/*
 * Describes the XmlSerializer shape of the device register list: a root element with a parameter
 * version and a Devices wrapper holding repeated Device entries.
 */
using VelmeVik;
using System.Xml.Serialization;

namespace MainCtrl
{
    internal class DeviceRegisterListParamVersions
    {
        public const string V1 = "1.00";
        /// <summary>
        /// New lists are written with this version unless the file sets another.
        /// </summary>
        public const string Current = V1;
    }

    [Serializable]
    [XmlRoot("DeviceRegisterList")]
    public class XmlDeviceRegisterList
    {
        [XmlElement("ParamVersion")]
        public string ParamVersion { get; set; } = DeviceRegisterListParamVersions.Current;

        [XmlElement("Devices")]
        public Devices Devices { get; set; } = new Devices();
    }

    public class Devices
    {
        /// <summary>
        /// XmlElement on a list writes each item as a Device element directly inside Devices, with
        /// no extra wrapper.
        /// </summary>
        [XmlElement("Device")]
        public List<Device> DeviceList { get; set; } = new List<Device>();
    }

    public class Device
    {
        [XmlElement("PrinterName")]
        public string? PrinterName { get; set; }

        [XmlElement("Model")]
        public string? Model { get; set; }

        [XmlElement("ModelFullName")]
        public string? ModelFullName { get; set; }

        [XmlElement("Serial")]
        public string? Serial { get; set; }

        [XmlElement("Address")]
        public string? Address { get; set; }

        [XmlElement("DisplayOrder")]
        public int? DisplayOrder { get; set; }

        [XmlElement("ContainerId")]
        public Guid? ContainerId { get; set; }

        /// <summary>
        /// XmlSerializer calls this by naming convention and leaves the ContainerId element out
        /// when it is null.
        /// </summary>
        public bool ShouldSerializeContainerId() => ContainerId.HasValue;
    }
}
