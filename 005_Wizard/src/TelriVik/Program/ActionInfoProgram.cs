using System;
using System.Collections.Generic;
using System.IO;

using TelriVikCom.ComConst;
using TelriVikCom.Initialize;

namespace TelriVik.Program
{
    /// <summary>
    /// What the wizard's pages hand on to each other: the action mode, the search's result (the newer
    /// programs and its status), the programs chosen and where they are downloaded.
    /// </summary>
    public sealed class ActionInfoProgram
    {
        public const int ACTION_MODE_NW_GET = 0;
        public const int ACTION_MODE_OPTION = 1;

        public const int DW_DATA_STATUS_NONE = 0;
        public const int DW_DATA_STATUS_EXIST = 1;
        public const int DW_DATA_STATUS_ERROR = -1;

        public static ActionInfoProgram Instance { get; } = new ActionInfoProgram();

        public int ActionMode { get; set; }
        public int DownloadInforStatus { get; set; }
        /// <summary>Why the search or the download failed (for the end page).</summary>
        public string ErrorMessage { get; set; }

        /// <summary>The newer programs the web service offers, and those chosen on the list page.</summary>
        public List<DownloadProgram> Programs { get; } = new List<DownloadProgram>();
        public List<DownloadProgram> SelectedPrograms { get; } = new List<DownloadProgram>();
        /// <summary>The files written by the transfer page.</summary>
        public List<string> DownloadedFiles { get; } = new List<string>();

        /// <summary>
        /// The web client's folder: the launchers start this program from its Bin folder
        /// (AppProgramExe: client folder + \Bin\AppWebcProgram.exe).
        /// </summary>
        public string ClientPath { get; set; } = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));

        /// <summary>
        /// Where the launchers look for the RIP's update packages: client folder\Download\Program\&lt;-regrip&gt;.
        /// </summary>
        public string DownloadDir
        {
            get
            {
                string folder = ClientPath + AbComConst.DOWNLOAD_FOLDER_PROGRAM + "\\" + InitData.Instance.ArgRegRLP;
                return folder.Replace('\\', Path.DirectorySeparatorChar);
            }
        }
    }

    /// <summary>One newer program version the web service offers (getSoftware).</summary>
    public class DownloadProgram
    {
        public string Version { get; set; }
        public string RequireVersion { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public string InfoUrl { get; set; }
        public string Size { get; set; }
    }
}
