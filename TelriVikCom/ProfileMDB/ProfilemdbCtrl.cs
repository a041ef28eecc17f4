using System;
using System.Collections.Generic;
using System.IO;

using TelriVikCom.Initialize;

namespace TelriVikCom.ProfileMDB
{
    /// <summary>
    /// The profiles installed in the RIP (-regrip), which the profile manager records. Its database is kept here in
    /// its plainest form: the file InstalledProfiles in the RIP's product information folder
    /// (GaltenexProducts\&lt;RIP key&gt;), one profile file name a line; no file, no profile installed.
    /// </summary>
    public class ProfilemdbCtrl
    {
        public const string PROFILE_LIST_FILE = "InstalledProfiles";

        private HashSet<string> installed;

        public void ConnectDB()
        {
            string path = Path.Combine(InitData.Instance.GaltenexProductsPath, InitData.Instance.RegRLP ?? "", PROFILE_LIST_FILE);
            installed = new HashSet<string>(File.Exists(path) ? File.ReadAllLines(path) : new string[0], StringComparer.OrdinalIgnoreCase);
        }

        public void DisConnectDB()
        {
            installed = null;
        }

        /// <summary>Whether the profile (its file name) is installed; ConnectDB first.</summary>
        public bool IsInstalled(string name)
        {
            return installed.Contains(name);
        }
    }
}
