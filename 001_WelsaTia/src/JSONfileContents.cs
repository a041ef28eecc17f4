/*
 * Builds the ProductConfig written to a product's JSON file by merging this run's values from
 * CommonVariables with, in update mode, the values already stored in that file. Creation stamps
 * both dates with the current time. Updates keep the stored creation date, name and code, and
 * refresh the update date and version. Path fields take a non-empty current value and otherwise
 * fall back to the stored one, and the license fields stay null unless the license flag is set.
 */
using System;
using System.IO;
using static WelsaTia.JSONDataSettings;
using static WelsaTia.CommonConstans;
using System.Globalization;

namespace WelsaTia
{
    public class JSONfileContents
    {
        // Contains contents that are commonly applied regardless of mode.
        public ProductConfig JSONFileSubstance(bool isUpdate, CommonVariables commonVariables)
        {
            // A 24-hour timestamp in the JSON.DataTimeFormat pattern, used for both dates on
            // create and only for UpdateDate on update.
            string currentDateTime = DateTime.Now.ToString(JSON.DataTimeFormat, CultureInfo.CurrentCulture);

            // Stays null in create mode, so every fallback to stored data below yields null there.
            ProductConfig? existingDataRefClass = null;

            // If it's an update, load the existing data
            if (isUpdate)
            {
                // Callers reach update mode only when the file exists. A file whose JSON is the
                // literal null deserializes to null and is replaced by an empty ProductConfig, so
                // the ?. chains below then give null for every stored field.
                string jsonDataResource = File.ReadAllText(commonVariables.FilePath);

                // Assign the deserialized data directly to existingDataRefClass
                existingDataRefClass = Newtonsoft.Json.JsonConvert.DeserializeObject<ProductConfig>(jsonDataResource) ?? new ProductConfig();
            }

            // Update example: with a stored UnInstallFolder of D:\Old and an argument of
            // -u:D:\New, D:\Old is kept, because UnInstallFolder takes the argument only in create
            // mode. InstallFolder, LaunchFile and the license fields, by contrast, prefer a
            // non-empty current value over the stored one.
            ProductConfig jsonData = new()
            {
                CommonInfo = new CommonInfo()
                {
                    CreateDate = !isUpdate? string.IsNullOrEmpty(currentDateTime) ? null : currentDateTime : existingDataRefClass?.CommonInfo?.CreateDate ?? null,
                    UpdateDate = string.IsNullOrEmpty(currentDateTime) ? null : currentDateTime
                },
                ProductInfo = new ProductInfo()
                {
                    Name = !isUpdate? string.IsNullOrEmpty(commonVariables.ProductName) ? null : commonVariables.ProductName : !string.IsNullOrEmpty(existingDataRefClass?.ProductInfo?.Name) ? existingDataRefClass?.ProductInfo?.Name : null,
                    Code = !isUpdate? string.IsNullOrEmpty(commonVariables.CodeValue) ? null : commonVariables.CodeValue : !string.IsNullOrEmpty(existingDataRefClass?.ProductInfo?.Code) ? existingDataRefClass?.ProductInfo?.Code : null,
                    Version = string.IsNullOrEmpty(commonVariables.VersionValue) ? null : commonVariables.VersionValue
                },
                PathInfo = new PathInfo()
                {
                    InstallFolder = !string.IsNullOrEmpty(commonVariables.InstallDirValue) ? commonVariables.InstallDirValue : !string.IsNullOrEmpty(existingDataRefClass?.PathInfo?.InstallFolder) ? existingDataRefClass?.PathInfo?.InstallFolder : null,
                    UnInstallFolder = !isUpdate? (!string.IsNullOrEmpty(commonVariables.UninstallFolder) ? commonVariables.UninstallFolder : !string.IsNullOrEmpty(existingDataRefClass?.PathInfo?.UnInstallFolder) ? existingDataRefClass?.PathInfo?.UnInstallFolder : null) : (string.IsNullOrEmpty(existingDataRefClass?.PathInfo?.UnInstallFolder) ? null : existingDataRefClass.PathInfo.UnInstallFolder),
                    LaunchFile = !string.IsNullOrEmpty(commonVariables.ShortcutFile) ? commonVariables.ShortcutFile : !string.IsNullOrEmpty(existingDataRefClass?.PathInfo?.LaunchFile) ? existingDataRefClass?.PathInfo?.LaunchFile : null,
                    LicenseFile = !commonVariables.IsLicenseTarget ? null : !string.IsNullOrEmpty(commonVariables.LicenseFile) ? commonVariables.LicenseFile : !string.IsNullOrEmpty(existingDataRefClass?.PathInfo?.LicenseFile) ? existingDataRefClass?.PathInfo?.LicenseFile : null,
                    LicenseFolder = !commonVariables.IsLicenseTarget ? null : !string.IsNullOrEmpty(commonVariables.BinDirValue) ? commonVariables.BinDirValue : !string.IsNullOrEmpty(existingDataRefClass?.PathInfo?.LicenseFolder) ? existingDataRefClass?.PathInfo?.LicenseFolder : null,
                    LicenseSubFolder = !commonVariables.IsLicenseTarget ? null : !string.IsNullOrEmpty(commonVariables.LicenseSubDirectory) ? commonVariables.LicenseSubDirectory : !string.IsNullOrEmpty(existingDataRefClass?.PathInfo?.LicenseSubFolder) ? existingDataRefClass?.PathInfo?.LicenseSubFolder : null
                }
            };

            // JsonFileHandler serializes this object and then adjusts section braces and
            // backslashes before writing it.
            return jsonData;
        }
    }
}
