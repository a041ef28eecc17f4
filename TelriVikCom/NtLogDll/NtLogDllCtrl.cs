using System;

namespace TelriVikCom.NtLogDll
{
    /// <summary>
    /// Stands for the native log library, whose log here is the console output (ConsoleSetting).
    /// </summary>
    public static class NtLogDllCtrl
    {
        public static void NtWebClientLog_Finalize()
        {
            Console.Out.Flush();
        }
    }
}
