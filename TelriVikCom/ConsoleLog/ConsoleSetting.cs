using System;
using System.IO;

namespace TelriVikCom.ConsoleLog
{
    /// <summary>
    /// Sends the program's console output, which carries its log, to the file &lt;temp folder&gt;/&lt;name&gt;.log.
    /// </summary>
    public class ConsoleSetting
    {
        public bool SetLogFile(string name)
        {
            try
            {
                StreamWriter writer = new StreamWriter(Path.Combine(Path.GetTempPath(), name + ".log"), true);
                writer.AutoFlush = true;
                Console.SetOut(writer);
                Console.SetError(writer);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
