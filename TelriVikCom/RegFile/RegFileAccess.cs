using System;
using System.IO;
using System.Security.Principal;
using System.Text;

namespace TelriVikCom.RegFile
{
    /// <summary>
    /// The product information files (one value on one line, e.g. GaltenexProducts\&lt;product&gt;\BinDir)
    /// and the user's rights.
    /// </summary>
    public class RegFileAccess
    {
        /// <summary>
        /// Reads the first line of the file, trimmed; value is null and the result false when it cannot be read.
        /// </summary>
        public bool Read1Line(string path, Encoding encoding, out string value)
        {
            value = null;
            try
            {
                using (StreamReader reader = new StreamReader(path, encoding))
                {
                    value = (reader.ReadLine() ?? "").Trim();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsAdmin()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
