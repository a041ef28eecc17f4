using System;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Galtenex.UI
{
    /// <summary>
    /// Win32 calls of the windows. Where the DLL is absent (Mono on Linux) the call is skipped.
    /// </summary>
    public static class NativeFunctions
    {
        [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
        private static extern int DwmSetWindowAttributeNative(IntPtr hwnd, int attribute, int[] value, int size);

        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedStateNative(out int flags, int reserved);

        /// <summary>Sets a window attribute; 0 on success, and when there is no window manager DLL to ask.</summary>
        public static int DwmSetWindowAttribute(IntPtr hwnd, int attribute, int[] value, int size)
        {
            try
            {
                return DwmSetWindowAttributeNative(hwnd, attribute, value, size);
            }
            catch (DllNotFoundException)
            {
                return 0;
            }
        }

        /// <summary>Whether the machine is connected; without wininet, whether a network is up.</summary>
        public static bool InternetGetConnectedState(out int flags, int reserved)
        {
            try
            {
                return InternetGetConnectedStateNative(out flags, reserved);
            }
            catch (DllNotFoundException)
            {
                flags = 0;
                return NetworkInterface.GetIsNetworkAvailable();
            }
        }
    }
}
