using System;
using System.Collections.Generic;

namespace WelsaTia
{
    public static class CommonConstans
    {
        public const string AppName = "WelsaTia";
        /// <summary>
        /// This folder under GaltenexProducts holds every product's JSON file.
        /// </summary>
        public const string RalteniaHubName = "RALTENIAHub";

        // Always-required arguments
        public static List<string> AlwaysRequired = new()
        {
            Arguments.ProductKey,
            Arguments.Mode
        };

        // Arguments specific to Create mode
        public static List<string> CreateModeRequired = new()
        {
            Arguments.UninstallDirectory,
            Arguments.ExecuteFile
        };

        public static class Arguments
        {
            // Separator
            public const string ArgumentSeparator = ":";

            // Products
            public const string ProductKey = "-p";           // Product Key
            /// <summary>
            /// Compared after lower-casing, so -m:C and -m:c act the same.
            /// </summary>
            public const string Mode = "-m";                  // (c)Create / (u)Update / (d)Delete
            /// <summary>
            /// A flag without a value; -lf, -ld and -lds are ignored unless it is present.
            /// </summary>
            public const string License = "-l";              // With License
            public const string ProductCode = "-c";          // Product Code
            public const string Version = "-v";              // Version
            public const string InstallDirectory = "-i";     // Install Directory
            public const string UninstallDirectory = "-u";   // Uninstall Directory
            public const string ExecuteFile = "-e";          // Execute File (Shortcut File)
            public const string LicenseFile = "-lf";         // License File
            public const string LicenseDirectory = "-ld";    // License Directory
            public const string LicenseSubDirectory = "-lds";// License Subdirectory
            public const string FolderFileProductName = "-fn"; // Folder/File Product Name
            /// <summary>
            /// Suppresses message boxes only; the exit code is still -1 on error.
            /// </summary>
            public const string Quiet = "-q"; // Display Message
        }

        public static class Mode
        {
            public const string Create = "c";
            public const string Update = "u";
            public const string Delete = "d";
        }

        public static class GaltenexProducts
        {
            public const string FolderName = "GaltenexProducts";
            /// <summary>
            /// These are file names read from the product folder, each holding one trimmed value.
            /// </summary>
            public const string ProductCode = "ProductCode";
            public const string Version = "Version";
            public const string InstallDirectory = "InstallDir";
            public const string ProductName = "ProductName";
            public const string BinDirectory = "BinDir";
        }

        public static class LicenseFilePath
        {
            /// <summary>
            /// Resolved against the system drive root, for example C:\ProgramData\...
            /// </summary>
            public const string RasterLink7 = @"ProgramData\Galtenex\RasterLink7\MiwsEnv_RL07.ini";
            /// <summary>
            /// Resolved inside the GaltenexProducts folder, not the drive root.
            /// </summary>
            public const string CAMLINK2 = @"MiwsEnv_CAMLINK2.ini";
        }

        public static class ProductCode
        {
            /// <summary>
            /// Compared as text against the product code, so leading zeros such as "0005" matter.
            /// </summary>
            public const string RasterLink7 = "3101";
            public const string CAMLINK2 = "0005";
        }

        public static class JSON
        {
            public const string DataTimeFormat = "yyyy-MM-dd HH:mm:ss";
        }
    }
}
