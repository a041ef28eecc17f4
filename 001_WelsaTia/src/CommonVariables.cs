using System;
using System.Windows.Forms;
using System.IO;
using static WelsaTia.CommonConstans;

namespace WelsaTia
{
    // Class for holding and managing common variables used throughout the application
    public class CommonVariables
    {
        /// <summary>
        /// Every path property here is filled by CommonFilePathSetting, which must run before any
        /// other method reads it.
        /// </summary>
        public string FolderPath { get; set; } // Folder path
        public string FilePath { get; set; } // File path
        public string ProductCodeFilePath { get; set; } // Product code file path
        public string CodeValue { get; set; } // Product code value
        public string VersionFilePath { get; set; } // Version file path
        public string VersionValue { get; set; } // Version value
        public string ProductInstallDir { get; set; } // Product installation directory path
        public string InstallDirValue { get; set; } // Installation directory value
        public string ProductBinDir { get; set; } // Product bin directory path
        public string BinDirValue { get; set; } // Bin directory value
        public string Mode { get; set; } // Current mode
        public string ProductName { get; set; } // Product name
        public string ProductNamePath { get; set; } // Product name file path
        public string ProductKey { get; set; } // Product key
        public string LicenseFile { get; set; } // License file
        public string LicenseSubDirectory { get; set; } // License subdirectory
        public bool IsLicenseTarget { get; set; } // Indicates if the license is the target
        public string UninstallFolder { get; set; } // Path to the uninstall folder
        public string ShortcutFile { get; set; } // Path to the shortcut file
        public string ProductPath { get; set; } = string.Empty; // Product directory path
        public string SystemDrive { get; set; } // System drive value
        public string SystemDriveGaltenexProduct { get; set; } // System drive GaltenexProduct
        public string FolderFileProductName { get; set; } = string.Empty; // Folder/File Product Name
        public bool IsDisplayMessage { get; set; } = true; // Indicates if MessageBox is displayed


        // Determines the installation destination directory
        public void CommonFilePathSetting()
        {
            // Any failure here shows E004 (unless quiet) and ends the process with -1; no partial
            // path state is ever used.
            try
            {
                // Get the root directory of the system (e.g., C:\ ); the WELSATIA_SYSTEM_ROOT setting gives it where there is no system folder
                SystemDrive = Environment.GetEnvironmentVariable("WELSATIA_SYSTEM_ROOT") ?? Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));

                // Get the GaltenexProduct directory
                SystemDriveGaltenexProduct = Path.Combine(SystemDrive, GaltenexProducts.FolderName);

                // Determine whether FolderFileProductName is specified
                if (!string.IsNullOrEmpty(FolderFileProductName))
                {
                    // If specified, use FolderFileProductName as the folder name
                    FolderPath = Path.Combine(SystemDriveGaltenexProduct, RalteniaHubName, FolderFileProductName);
                    FilePath = Path.Combine(FolderPath, FolderFileProductName + ".json");
                    // The product's info files are read from this folder, not from the RALTENIAHub
                    // folder.
                    ProductPath = Path.Combine(SystemDriveGaltenexProduct, FolderFileProductName);
                }

                // FolderFileProductName was not specified
                else
                {
                    // If not specified, use the product key as the folder name
                    FolderPath = Path.Combine(SystemDriveGaltenexProduct, RalteniaHubName, ProductKey);
                    // With neither -fn nor -p set, ProductKey is null and the paths end in the
                    // RALTENIAHub folder itself; -p is a required argument, so parsing normally stops
                    // first.
                    FilePath = Path.Combine(FolderPath, ProductKey + ".json");
                    ProductPath = Path.Combine(SystemDriveGaltenexProduct, ProductKey);
                }
            }
            catch (Exception ex)
            {
                if (IsDisplayMessage)
                    MessageBox.Show("E004: An error occurred: " + ex.Message, "GaltenexProduct File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                Environment.Exit(-1);
            }
        }

        // Set paths for GaltenexProduct files
        public void GaltenexProductsFilePathSetting()
        {
            try
            {
                // Set paths for product information files
                ProductCodeFilePath = Path.Combine(ProductPath, GaltenexProducts.ProductCode);
                // A ProductCode file in the product folder overrides the -c argument; the argument
                // is used only when the file is absent.
                CodeValue = File.Exists(ProductCodeFilePath) ? File.ReadAllText(ProductCodeFilePath).Trim() : CodeValue;
                VersionFilePath = Path.Combine(ProductPath, GaltenexProducts.Version);
                VersionValue = File.Exists(VersionFilePath) ? File.ReadAllText(VersionFilePath).Trim() : VersionValue;
                ProductInstallDir = Path.Combine(ProductPath, GaltenexProducts.InstallDirectory);
                InstallDirValue = File.Exists(ProductInstallDir) ? File.ReadAllText(ProductInstallDir).Trim() : InstallDirValue;
                ProductNamePath = Path.Combine(ProductPath, GaltenexProducts.ProductName);
                // Unlike the other values, a missing ProductName file falls back to the product
                // key, so the name is never empty once -p is given.
                ProductName = File.Exists(ProductNamePath) ? File.ReadAllText(ProductNamePath).Trim() : ProductKey;

                // Initialize BinDirValue based on whether IsLicenseTarget is true
                string binDirPath = Path.Combine(ProductPath, GaltenexProducts.BinDirectory);
                // For license targets, an existing BinDir info file takes priority over the -ld
                // path; otherwise this is always null.
                ProductBinDir = IsLicenseTarget ? (File.Exists(binDirPath) ? binDirPath : ProductBinDir) : null;
                // If ProductBinDir names an existing file its trimmed content is used, otherwise
                // the path string itself becomes the license folder value.
                BinDirValue = IsLicenseTarget && File.Exists(ProductBinDir) ? File.ReadAllText(ProductBinDir).Trim() : ProductBinDir;

                // Set LicenseFile only if IsLicenseTarget is true
                if (IsLicenseTarget)
                {
                    // Returning here also skips the required-content check below when -lf was
                    // given.
                    if (!string.IsNullOrEmpty(LicenseFile)) return; // If explicitly specified in args, return

                    // Initialize licenseFile based on codeValue
                    LicenseFile = CodeValue == ProductCode.RasterLink7
                        ? Path.Combine(SystemDrive, LicenseFilePath.RasterLink7)
                        : CodeValue == ProductCode.CAMLINK2
                        ? Path.Combine(SystemDriveGaltenexProduct, LicenseFilePath.CAMLINK2)
                        : null;
                }
                else
                {
                    // Clearing this keeps license data out of the JSON for products without -l.
                    LicenseFile = null;
                }

                // If any required file content is missing, raise an exception
                if ((IsLicenseTarget && string.IsNullOrEmpty(BinDirValue)) ||
                    string.IsNullOrEmpty(CodeValue) || string.IsNullOrEmpty(VersionValue) ||
                    string.IsNullOrEmpty(InstallDirValue) || string.IsNullOrEmpty(ProductName))
                {
                    // The bin directory value is required only for license targets; code, version,
                    // install folder and name are always required.
                    if (IsDisplayMessage)
                        MessageBox.Show(string.Format(MessageConstants.GaltenexProductsFile), "GaltenexProduct File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    Environment.Exit(-1);
                }
            }
            catch (Exception ex)
            {
                if (IsDisplayMessage)
                    MessageBox.Show("E004: An error occurred: " + ex.Message, "GaltenexProduct File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                Environment.Exit(-1);
            }
        }
    }
}
