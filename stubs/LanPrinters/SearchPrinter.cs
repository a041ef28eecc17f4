// Stand-in for the printer search on the LAN: looks the address up in the simulated printers.
using System;
using System.Collections.Generic;
using System.Net;
using LanPrinters;

namespace prtStatusPortMgr.SearchPrinter
{
    public class SearchPrinter
    {
        public class ConnectionInfo
        {
            public string modelName;
            public string modelFullName;
            public string serialNo;
            public string ipAddress;
        }

        public enum SearchResult
        {
            Success,
            NotExistPrinter,
            InvalidIpAddress,
            NotExistSerialNo,
            NotExistModelName,
            NoMachineInfo,
            Error,
        }

        /// <summary>
        /// Checks that the printer at ip is the one cInfo names (an empty serial or model is not
        /// compared) and fills in its full model name.
        /// </summary>
        public bool TrySearch(string ip, ConnectionInfo cInfo, out SearchResult result)
        {
            try
            {
                if (!IPAddress.TryParse(ip, out _))
                {
                    result = SearchResult.InvalidIpAddress;
                    return false;
                }
                if (cInfo == null)
                {
                    result = SearchResult.NoMachineInfo;
                    return false;
                }

                var printer = SimulatedPrinters.Find(ip);
                if (printer == null)
                {
                    result = SearchResult.NotExistPrinter;
                    return false;
                }
                if (!string.IsNullOrEmpty(cInfo.serialNo) && cInfo.serialNo != printer.Serial)
                {
                    result = SearchResult.NotExistSerialNo;
                    return false;
                }
                if (!string.IsNullOrEmpty(cInfo.modelName) && cInfo.modelName != printer.Model)
                {
                    result = SearchResult.NotExistModelName;
                    return false;
                }

                cInfo.modelFullName = printer.ModelFullName;
                result = SearchResult.Success;
                return true;
            }
            catch (Exception)
            {
                result = SearchResult.Error;
                return false;
            }
        }

        /// <summary>Adds the printer found at ip to the list; at the broadcast address, every printer answers.</summary>
        public void Search(string ip, List<ConnectionInfo> connectionInfos)
        {
            if (ip == IPAddress.Broadcast.ToString())
            {
                SimulatedPrinters.All().ForEach(printer => Search(printer.Ip, connectionInfos));
                return;
            }
            var cInfo = new ConnectionInfo { ipAddress = ip };
            if (TrySearch(ip, cInfo, out _))
            {
                var printer = SimulatedPrinters.Find(ip);
                cInfo.modelName = printer.Model;
                cInfo.serialNo = printer.Serial;
                connectionInfos.Add(cInfo);
            }
        }
    }
}
