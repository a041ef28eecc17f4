namespace TelriVik.AppWebcInfoNotify
{
    /// <summary>
    /// The application's information sent to the web service, each value in the service's coding (CodeCtrl).
    /// </summary>
    public class DataAppInformation
    {
        public string LocaleId { get; set; }
        public string PcId { get; set; }
        public string ProductNo { get; set; }
        public string RipVersionDot { get; set; }
        public string RipVersion { get; set; }
        public string SerialKey { get; set; }
    }

    /// <summary>
    /// A profile the web service offers: where it is downloaded from and its version.
    /// </summary>
    public class DataNewProfileInfo
    {
        public string InfoUrl { get; set; }
        public string Version { get; set; }
    }
}
