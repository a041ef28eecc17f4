namespace WelsaTia
{
    public static class MessageConstants
    {
        /// <summary>
        /// {0} receives the missing argument key, such as -p.
        /// </summary>
        public const string InvalidArgument = "Invalid Argument is '{0}'";                                   // Invalid argument
        /// <summary>
        /// These argument-count and duplicate messages are not used by the parser shown.
        /// </summary>
        public const string DuplicateArgument = "Duplicate argument '{0}' is not allowed.";                // Duplicate argument not allowed
        public const string MissingArguments = "Required arguments are missing or invalid.";               // Message indicating missing arguments
        public const string InvalidArgumentNumber = "Invalid number of arguments for Mode: '{0}'";         // Invalid argument count message
        public const string ArgumentNotUse = "'{0}' cannot be used '{1}' Argument.";                       // Message: Argument cannot be used
        public const string TooFewArguments = "Too few arguments. At least 3 arguments are required.";     // Message: Not enough arguments
        public const string TooManyArguments = "Too many arguments. No more than 6 arguments are allowed."; // Message: Too many arguments
        /// <summary>
        /// The mode value appears after a line break so an empty mode still shows its quotes.
        /// </summary>
        public const string InvalidModeSpecified = "Invalid mode specified.\nMode: '{0}'";                 // Invalid mode specified message
        /// <summary>
        /// {0} receives the full JSON file path that was looked up.
        /// </summary>
        public const string JsonFileNotFound = "The specified JSON file not found.\n'{0}'";                // The specified JSON file not found
        public const string FileIOError = "File IO Error.\nDetails:'{0}'";                                 // File IO Error message
        /// <summary>
        /// Already carries its E004 code, so it is shown without a code prefix.
        /// </summary>
        public const string GaltenexProductsFile = "E004: Required GaltenexProduct File are missing";         // Required GaltenexProduct File are missing
    }
}
