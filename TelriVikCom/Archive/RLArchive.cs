using System;
using System.IO.Compression;

namespace TelriVikCom.Archive
{
    /// <summary>
    /// Update packages (*.rlarp): a zip archive of the updater and its files.
    /// </summary>
    public static class RLArchive
    {
        /// <summary>
        /// Unpacks the package into dir (made when missing); false when it cannot be read or written.
        /// </summary>
        public static bool UnCompress_rlarp(string file, string dir)
        {
            try
            {
                ZipFile.ExtractToDirectory(file, dir);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
