using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Newtonsoft.Json;
using static WelsaTia.JSONDataSettings;
using static WelsaTia.CommonConstans;

namespace WelsaTia
{
    public class JSONStructure
    {
        public class JsonFileHandler
        {
            // Creates the JSON file
            public void CreateJsonFile(CommonVariables commonVariables)
            {
                // Execute path settings for GaltenexProduct files
                commonVariables.GaltenexProductsFilePathSetting();

                // This runs before the try, so path-setting failures exit via their own E004
                // message rather than E003.
                ProductConfig jsonData = new JSONfileContents().JSONFileSubstance(false, commonVariables);

                // Write the JSON file
                try
                {
                    string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(jsonData, Formatting.Indented);

                    // Create the folder if it doesn't exist
                    if (!Directory.Exists(commonVariables.FolderPath))
                    {
                        // Creates the whole RALTENIAHub\<name> chain; the GaltenexProducts folder
                        // itself may not exist yet.
                        Directory.CreateDirectory(commonVariables.FolderPath);
                    }

                    // Must run after serialization because it edits the JSON text, not the object.
                    jsonString = InsertNewlinesAfterSections(jsonString);

                    // Write to the file
                    File.WriteAllText(commonVariables.FilePath, jsonString);
                }
                catch (Exception ex)
                {
                    // Display error message if writing fails
                    ShowError("E003", string.Format(MessageConstants.FileIOError, ex.Message), commonVariables.IsDisplayMessage);
                }
            }

            // Updates the JSON file
            public void UpdateJsonFile(CommonVariables commonVariables)
            {
                // If the specified file does not exist, display an error message
                if (!File.Exists(commonVariables.FilePath))
                {
                    // ShowError ends the process, so the update below never runs on a missing
                    // file.
                    ShowError("E002", string.Format(MessageConstants.JsonFileNotFound, commonVariables.FilePath), commonVariables.IsDisplayMessage);
                }

                // Update the JSON file
                try
                {
                    JSONfileContents jsonContent = new();
                    // Execute path settings for GaltenexProduct files
                    commonVariables.GaltenexProductsFilePathSetting();

                    // The existing file is read inside this call and overwritten below, so a
                    // failure between read and write leaves the old content.
                    string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(jsonContent.JSONFileSubstance(true, commonVariables), Formatting.Indented);

                    jsonString = InsertNewlinesAfterSections(jsonString);

                    // Write to the file
                    File.WriteAllText(commonVariables.FilePath, jsonString);
                }
                catch (Exception ex)
                {
                    ShowError("E003", string.Format(MessageConstants.FileIOError, ex.Message), commonVariables.IsDisplayMessage);
                }
            }

            // Deletes the JSON file
            public void DeleteJsonFile(CommonVariables commonVariables)
            {
                // If the specified file does not exist, display an error message
                if (!File.Exists(commonVariables.FilePath))
                {
                    ShowError("E002", string.Format(MessageConstants.JsonFileNotFound, commonVariables.FilePath), commonVariables.IsDisplayMessage);
                }

                // Delete the file
                try
                {
                    // File.Delete leaves the RALTENIAHub product folder in place.
                    File.Delete(commonVariables.FilePath);
                }
                catch (Exception ex)
                {
                    ShowError("E003", string.Format(MessageConstants.FileIOError, ex.Message), commonVariables.IsDisplayMessage);
                }
            }

            // Apply line breaks after the separator "{" and fix the path format
            private string InsertNewlinesAfterSections(string json)
            {
                // Replace each section's "{" with "{" followed by a line break
                json = json.Replace("\"CommonInfo\": {", "\"CommonInfo\": \n  {");
                // Text replacement relies on Newtonsoft's indented layout, where a section key and
                // its brace share a line.
                json = json.Replace("\"ProductInfo\": {", "\"ProductInfo\": \n  {");
                json = json.Replace("\"PathInfo\": {", "\"PathInfo\": \n  {");

                // Replace double or more backslashes with a single backslash, except the leading \\ of a UNC path
                json = Regex.Replace(json, @"(?<=[^""\\])\\+", @"\\");

                return json;
            }

            // Display error message and exit program
            public void ShowError(string errorCode, string message, bool IsDisplayMessage, string placeHolder = "")
            {
                // Called with the quiet flag so silent installers still get the -1 exit code.
                if (IsDisplayMessage)
                    MessageBox.Show(errorCode + ": " + message + "\n" + placeHolder, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Every error path exits with -1, so installers only see success or failure, not
                // which error.
                Environment.Exit(-1);
            }
        }
    }
}
