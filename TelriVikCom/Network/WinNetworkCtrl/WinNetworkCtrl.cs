using System.Net.NetworkInformation;

namespace TelriVikCom.Network.WinNetworkCtrl
{
    public static class WinNetworkCtrl
    {
        /// <summary>
        /// True when a network connection other than the loopback is up.
        /// </summary>
        public static bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
