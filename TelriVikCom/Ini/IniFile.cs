using System.Collections.Generic;
using System.IO;

namespace TelriVikCom.Ini
{
    /// <summary>
    /// Reads an ini file's key=value lines (sections and comments are passed over).
    /// </summary>
    public static class IniFile
    {
        public static Dictionary<string, string> Read(string path)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith(";"))
                {
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return values;
        }
    }
}
