using System.Collections.Generic;

using TelriVik.AppWebcInfoNotify;

namespace TelriVik.SerialPrinterInfo
{
    /// <summary>
    /// A printer and its ink, as the web service's profile search takes them; IsUpdate marks the ones whose
    /// profiles are looked for.
    /// </summary>
    public class DataMachineInfo
    {
        public string MachineCode { get; set; }
        public string MachineSubCode { get; set; }
        public string MachineInCode { get; set; }
        public string MachineName { get; set; }
        public string InkCode { get; set; }
        public string InkName { get; set; }
        public bool IsUpdate { get; set; }
    }

    /// <summary>
    /// The printers and inks set up in the RIP. The RIP is not in this project: this stand-in answers the
    /// printers of the profile setting file, each of them (the flag of the RIP's search is not used).
    /// </summary>
    public static class SearchPrinterInk
    {
        public static List<DataMachineInfo> GetInfo(bool flag)
        {
            return SettingFile.LoadProfileSetting();
        }
    }
}
