// Stand-in for the printer's dashboard status port: the status is the simulated printer's entry as JSON, the job
// records are its records that ended after the date asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using LanPrinters;
using Newtonsoft.Json;
using prtDBStatPortMgr.DashBoardStatus.ConvertImp;

namespace prtDBStatPortMgr
{
    public class PrinterDashboardStatusManager : IDisposable
    {
        private readonly IPAddress _address;

        public PrinterDashboardStatusManager(IPAddress address)
        {
            _address = address;
        }

        /// <summary>false when no printer answers at the address.</summary>
        public bool AskDashBoardStatus(out byte[] status)
        {
            var printer = SimulatedPrinters.Find(_address.ToString());
            status = printer == null ? null : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(printer));
            return status != null;
        }

        /// <summary>The printer's job records that ended after since; false when no printer answers at the address.</summary>
        public bool AskJobData(DateTime since, out List<prtDBDataCreator.JsonJobData> jobs)
        {
            jobs = SimulatedPrinters.Find(_address.ToString())?.Jobs.Where(job =>
                DateTimeOffset.TryParse(job.PrintEndTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTimeOffset end) && end > since).ToList();
            return jobs != null;
        }

        public void Dispose()
        {
        }
    }

    public class DashBoardStatusCreator
    {
        public bool Create(byte[] statusBinary, out prtDBDataCreator.DashBoardStatus status)
        {
            return StatusConverter.TryConvert(statusBinary, out status);
        }
    }
}

namespace prtDBStatPortMgr.DashBoardStatus.ConvertImp
{
    /// <summary>Reads the status answer of a simulated printer.</summary>
    public static class StatusConverter
    {
        public static bool TryConvert(byte[] statusBinary, out prtDBDataCreator.DashBoardStatus status)
        {
            status = null;
            try
            {
                var printer = JsonConvert.DeserializeObject<SimulatedPrinter>(Encoding.UTF8.GetString(statusBinary));
                if (printer == null)
                {
                    return false;
                }
                status = new prtDBDataCreator.DashBoardStatus { MachineState = printer.State, ErrorHistories = printer.Errors };
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
