using System.Linq;
using System.Net;
using System.Text;
using Galtenex.Data.Settings;
using prtStatusPortMgr.SearchPrinter;

namespace MainCtrl
{
    /// <summary>
    /// The printers on the LAN as RALTENIA Up's window asks about them. prtMainCtrl's classes that need 014's registered
    /// printers or 017's hub server stand here, as 014 and 017 build on 007 MainCtrl.
    /// </summary>
    public class SearchModelFunctions
    {
        private static readonly SearchModelFunctions _instance = new SearchModelFunctions();

        public static SearchModelFunctions GetInstance() => _instance;

        /// <summary>
        /// Whether the printer at the address answers with its dashboard status; modelName is its full model name (ASCII).
        /// </summary>
        public bool IsSupportDashBoard(IPAddress address, out byte[] modelName)
        {
            modelName = null;
            var info = new SearchPrinter.ConnectionInfo();
            if (!Answers(address) || !new SearchPrinter().TrySearch(address.ToString(), info, out _))
            {
                return false;
            }
            modelName = Encoding.ASCII.GetBytes(info.modelFullName);
            return true;
        }

        /// <summary>
        /// Whether the printer at the address is the one of that serial number and answers with its dashboard status.
        /// </summary>
        public bool IsSupportDashBoard(IPAddress address, string serial)
        {
            return Answers(address) && new SearchPrinter().TrySearch(address.ToString(), new SearchPrinter.ConnectionInfo { serialNo = serial }, out _);
        }

        /// <summary>
        /// The address the printer of that serial number answers on: its registered one, when the printer there is still it.
        /// </summary>
        public string GetCurrentIpAddress(string serial)
        {
            Galtenex.Data.Settings.Device device = RegdDeviceInfo.Instance.GetDeviceBySerial(serial);
            return device != null && IPAddress.TryParse(device.Address, out IPAddress address) && IsSupportDashBoard(address, serial) ? device.Address : string.Empty;
        }

        private static bool Answers(IPAddress address)
        {
            using (var manager = new prtDBStatPortMgr.PrinterDashboardStatusManager(address))
            {
                return manager.AskDashBoardStatus(out _);
            }
        }
    }
}
