/*
 * Entry point of a command-line tool that creates, updates or deletes a product's JSON record.
 * Main sets en-US as the default culture and takes a named mutex so that only one instance runs.
 * RunApplication then parses the arguments into a CommonVariables object, resolves the record's
 * paths and dispatches on the mode to JsonFileHandler. Parsing must come before path setup,
 * because the paths are built from the product key or the -fn name. Error paths end the process
 * with exit code -1 and show a message box unless -q was given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using static WelsaTia.CommonConstans;

namespace WelsaTia
{
    public class Program
    {
        /// <summary>
        /// Held in a static field so the mutex object stays referenced until Main releases it.
        /// </summary>
        private static Mutex? mutex; // Mutex object used to prevent multiple startups

        /// <summary>
        /// Windows Forms message boxes require the single-threaded apartment model.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Setting to en-US culture
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");

            // Check for multiple startups
            mutex = new Mutex(true, CommonConstans.AppName, out bool isNewInstance);

            // isNewInstance is false when another process already holds the mutex named after
            // AppName, and that second process exits with -1 at once.
            if (!isNewInstance)
                Environment.Exit(-1);

            // The finally block releases the mutex when RunApplication returns or throws.
            try
            {
                RunApplication(args);
            }
            finally
            {
                // Release mutex
                mutex?.ReleaseMutex();
            }
        }

        public static void RunApplication(string[] args)
        {
            // One CommonVariables instance carries the parsed arguments and the resolved paths
            // through every later step.
            CommonVariables commonVariables = new();

            // Execute line argument validation
            ParseCommandLineArguments(args, commonVariables);

            JSONStructure.JsonFileHandler jsonHandler = new();

            // Common file path settings
            commonVariables.CommonFilePathSetting();

            // Operations according to each mode
            switch (commonVariables.Mode)
            {
                // Create falls back to update when the record already exists, so the stored
                // CreateDate, Name, Code and UnInstallFolder are kept rather than overwritten.
                case Mode.Create:  // Create mode: Create if the file does not exist, otherwise update
                    if (!File.Exists(commonVariables.FilePath))
                        jsonHandler.CreateJsonFile(commonVariables);
                    else
                        jsonHandler.UpdateJsonFile(commonVariables);
                    break;

                // Update and Delete rely on the handler to exit with E002 when the JSON file is
                // absent.
                case Mode.Update:  // Update mode: Perform update process only if the file exists
                    jsonHandler.UpdateJsonFile(commonVariables);
                    break;

                case Mode.Delete:  // Delete mode: Perform delete process only if the file exists
                    jsonHandler.DeleteJsonFile(commonVariables);
                    break;

                // Reached for any -m value other than c, u or d after lowercasing, for example
                // -m:x.
                default:
                    ShowErrorAndExit("E001", string.Format(MessageConstants.InvalidModeSpecified, commonVariables.Mode), commonVariables.IsDisplayMessage);
                    break;
            }
        }

        /// <summary>
        /// Copies each recognised key into commonVariables and exits when a required key is
        /// missing. Keys not listed in the switch are ignored.
        /// </summary>
        public static void ParseCommandLineArguments(string[] args, CommonVariables commonVariables)
        {
            // Parse arguments into a dictionary
            var parsedArgs = ParseArgsToDictionary(args);

            // Check for required arguments
            foreach (var requiredArg in AlwaysRequired)
            {
                // This check runs before -q is read, so a missing -p or -m ends the run without a
                // message box.
                if (!parsedArgs.ContainsKey(requiredArg))
                    ShowErrorAndExit("E001", string.Format(MessageConstants.InvalidArgument, requiredArg), false);
            }

            // Process each argument
            foreach (var arg in parsedArgs)
            {
                switch (arg.Key)
                {
                    case Arguments.ProductKey:
                        commonVariables.ProductKey = arg.Value;
                        break;

                    case Arguments.ProductCode:
                        commonVariables.CodeValue = arg.Value;
                        break;

                    // -l acts as a flag, and any value given after it is ignored.
                    case Arguments.License:
                        commonVariables.IsLicenseTarget = true;
                        break;

                    case Arguments.Mode:
                        // Lowercased so that -m:C and -m:c both select Create.
                        commonVariables.Mode = arg.Value.ToLower();
                        break;

                    case Arguments.Version:
                        commonVariables.VersionValue = arg.Value;
                        break;

                    case Arguments.InstallDirectory:
                        commonVariables.InstallDirValue = arg.Value;
                        break;

                    case Arguments.UninstallDirectory:
                        commonVariables.UninstallFolder = arg.Value;
                        break;

                    case Arguments.ExecuteFile:
                        commonVariables.ShortcutFile = arg.Value;
                        break;

                    case Arguments.LicenseFile:
                        // The three license path options take effect only together with -l.
                        // Without it, they are stored as empty strings.
                        commonVariables.LicenseFile = parsedArgs.ContainsKey(Arguments.License) ? arg.Value : string.Empty;
                        break;

                    case Arguments.LicenseDirectory:
                        // The -ld value is kept in ProductBinDir, which
                        // GaltenexProductsFilePathSetting uses only when the product folder has no
                        // BinDir file.
                        commonVariables.ProductBinDir = parsedArgs.ContainsKey(Arguments.License) ? arg.Value : string.Empty;
                        break;

                    case Arguments.LicenseSubDirectory:
                        commonVariables.LicenseSubDirectory = parsedArgs.ContainsKey(Arguments.License) ? arg.Value : string.Empty;
                        break;

                    case Arguments.FolderFileProductName:
                        commonVariables.FolderFileProductName = arg.Value;
                        break;

                    // Suppresses every later message box, but errors still exit the process with
                    // -1.
                    case Arguments.Quiet:
                        commonVariables.IsDisplayMessage = false;
                        break;
                }
            }

            // Check for Create mode additional arguments
            if (commonVariables.Mode == Mode.Create)
            {
                // Runs after the loop because Mode is known only once all arguments are read.
                // Create additionally needs -u and -e.
                foreach (var requiredArg in CreateModeRequired)
                {
                    if (!parsedArgs.ContainsKey(requiredArg))
                        ShowErrorAndExit("E001", string.Format(MessageConstants.InvalidArgument, requiredArg), commonVariables.IsDisplayMessage);
                }
            }
        }

        // Subroutine: Convert arguments to dictionary
        private static Dictionary<string, string> ParseArgsToDictionary(string[] args)
        {
            // A later duplicate overwrites an earlier one, so -p:A -p:B yields ProductKey B.
            var dict = new Dictionary<string, string>();

            foreach (var arg in args)
            {
                int index = arg.IndexOf(Arguments.ArgumentSeparator);
                // Splits at the first colon only, so -i:C:\Apps\Tool gives key -i and value
                // C:\Apps\Tool. A colon at index 0, as in :x, or no colon at all stores the whole
                // argument as a key with an empty value.
                if (index > 0)  // -p:value format
                {
                    string key = arg.Substring(0, index);
                    string value = arg.Substring(index + 1);
                    dict[key] = value;
                }
                else  // -p format
                {
                    dict[arg] = string.Empty;
                }
            }

            return dict;
        }

        // Display error message and exit program
        static public void ShowErrorAndExit(string errorCode, string message, bool IsDisplayMessage)
        {
            // The process exits with -1 whether or not the message is shown.
            if (IsDisplayMessage)
                MessageBox.Show(errorCode + ": " + message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            Environment.Exit(-1);
        }
    }
}
