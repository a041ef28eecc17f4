// Stand-in for the printers on the LAN: the printers are read from a JSON file, printers.json in the
// program's folder or the file named by the environment variable LAN_PRINTERS_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using prtDBDataCreator;

namespace LanPrinters
{
    /// <summary>One simulated printer: address, model, serial, machine state, error history and job records.</summary>
    public class SimulatedPrinter
    {
        public string Ip { get; set; }
        public string Model { get; set; }
        public string ModelFullName { get; set; }
        public string Serial { get; set; }
        public int State { get; set; }
        public List<DashBoardStatus.ErrorHistory> Errors { get; set; } = new List<DashBoardStatus.ErrorHistory>();
        public List<JsonJobData> Jobs { get; set; } = new List<JsonJobData>();
    }

    public static class SimulatedPrinters
    {
        public static string FilePath =>
            Environment.GetEnvironmentVariable("LAN_PRINTERS_FILE")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printers.json");

        /// <summary>The printer answering at the address, or null (the file is read on each call).</summary>
        public static SimulatedPrinter Find(string ip)
        {
            return All().FirstOrDefault(p => p.Ip == ip);
        }

        public static List<SimulatedPrinter> All()
        {
            return JsonConvert.DeserializeObject<List<SimulatedPrinter>>(File.ReadAllText(FilePath)) ?? new List<SimulatedPrinter>();
        }
    }
}
