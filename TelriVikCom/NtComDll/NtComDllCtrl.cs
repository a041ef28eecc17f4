using System;
using System.Text;
using Microsoft.Win32;

using TelriVikCom.ComConst;

namespace TelriVikCom.NtComDll
{
    /// <summary>
    /// Stands for the native common library: registry values are read with the managed registry; the RIP's
    /// start key is one of the maker's hidden values and is not made here.
    /// </summary>
    public static class NtComDllCtrl
    {
        private const int NT_ERROR = 2;

        /// <summary>
        /// Fills key with the RIP's start key; here it stays empty and the result is an error.
        /// </summary>
        public static int GetRlArgKey(StringBuilder key)
        {
            return NT_ERROR;
        }

        /// <summary>
        /// Reads the string value name of subKey under the hive (REG_LOCAL_MACHINE, else the current user).
        /// </summary>
        public static int GetSzEntry(int hive, string subKey, string name, StringBuilder result)
        {
            try
            {
                RegistryKey root = hive == AbComConst.REG_LOCAL_MACHINE ? Registry.LocalMachine : Registry.CurrentUser;
                using (RegistryKey key = root.OpenSubKey(subKey))
                {
                    string value = key == null ? null : key.GetValue(name) as string;
                    if (value == null)
                    {
                        return NT_ERROR;
                    }
                    result.Append(value);
                    return AbComConst.NT_SUCCESS;
                }
            }
            catch (Exception)
            {
                return NT_ERROR;
            }
        }

        /// <summary>
        /// Nothing is held open by the managed replacement.
        /// </summary>
        public static void NtWebClientCom_Finalize()
        {
        }
    }
}
