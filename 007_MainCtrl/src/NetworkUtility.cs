/*
 * Static helpers that identify this machine: the first host address that looks like non-loopback
 * IPv4, a device code read from the database, and the MAC address of a physical network adapter.
 * When nothing suitable is found they return null or an empty string. GetDeviceCodeFromDB logs and
 * swallows any exception, GetClientDeviceMACAddress catches only WMI errors and missing-platform
 * support, and GetOwnIpAddress catches none. The MAC lookup asks WMI first and uses the .NET
 * interface list only when WMI is not available.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace MainCtrl
{
    public static class NetworkUtility
    {
        #region Get own ip v4 address
        /// <summary>
        /// Gets own ip v4 address
        /// </summary>
        /// <returns></returns>
        public static IPAddress GetOwnIpAddress()
        {
            // Resolves the host's own name through DNS; the order of the returned addresses
            // decides which one wins.
            IPAddress[] ipaddesses = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress ipaddess in ipaddesses)
            {
                string ipString = ipaddess.ToString();
                if (ipString.IndexOf(".") > 0 && !ipString.StartsWith("127."))
                {
                    return ipaddess;
                }
            }
            // null when only loopback or IPv6 addresses were found.
            return null;
        }
        #endregion

        /// <summary>
        /// PICTプログラムの識別に使用する設置場所の固有コードをDBから取得する。
        /// この関数はPICTフォルダをアンインストールして再インストールすると変更されます。
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceCodeFromDB()
        {
            string device_code = string.Empty;

            try
            {
                //MACアドレスをDB「管理情報」の「PICTにおいて管理するID」から確定を試みる
                if (!ReadDatabaseUtility.RetrieveMACAddressRecord(out device_code))
                    return device_code;

                // A failed read returns early without logging; an empty code from a successful
                // read is logged as an error but still returned.
                if (string.IsNullOrEmpty(device_code))
                    SystemLogger.Error(LogEventType.READ, $"Device code is not found in DB.");

            }
            catch (Exception ex)
            {
                SystemLogger.Info(LogEventType.READ, ex.ToString());
            }

            return device_code;
        }

        public static string GetClientDeviceMACAddress()
        {
            try
            {
                var ret = string.Empty;

                // Only adapters that WMI reports as physical are listed.
                using (var mcWmi = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter WHERE PhysicalAdapter = true"))
                {
                    foreach (System.Management.ManagementObject networkAdapter in mcWmi.Get())
                    {
                        var pnpdi = networkAdapter["PNPDeviceID"] as string;
                        // PNP IDs starting with ROOT\ belong to software-enumerated devices and
                        // are skipped.
                        if (!string.IsNullOrEmpty(pnpdi) && !pnpdi.StartsWith(@"ROOT\", StringComparison.Ordinal))
                        {
                            // The first adapter whose MAC is 12 characters after ':' and '-' are
                            // removed wins; '00:1A:2B:3C:4D:5E' becomes '001A2B3C4D5E'.
                            ret = networkAdapter["MACAddress"] as string;
                            if (!string.IsNullOrEmpty(ret))
                            {
                                // 念の為、ハイフン等の文字を除く編集処理を行う
                                ret = ret.Replace(":", "").Replace("-", "");
                                // 正規のMACアドレスは12バイトであるため、念の為、サイズチェックを行う
                                if (ret.Length == 12)
                                    return ret;
                            }
                        }
                    }
                }
            }
            catch (System.Management.ManagementException ex)
            {
                // A WMI error is logged and the method returns empty; the interface-list fallback
                // is not tried in this case.
                SystemLogger.Info(LogEventType.COMM, ex.ToString());
            }
            catch (Exception ex) when (ex is NotImplementedException || ex is PlatformNotSupportedException)
            {
                // No WMI (Mono, .NET on Linux): the first adapter that is up, from the network interfaces.
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // PhysicalAddress.ToString gives hex digits without separators, so an Ethernet
                    // address is 12 characters and the length test drops other kinds.
                    string mac = adapter.GetPhysicalAddress().ToString();
                    if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && adapter.OperationalStatus == OperationalStatus.Up && mac.Length == 12)
                        return mac;
                }
            }

            // Reached when no adapter qualifies or a caught exception ended the search.
            return string.Empty;
        }
    }
}
