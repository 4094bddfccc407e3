/*
 * Holds log message format strings for the prerequisite preparation phase, filled in with
 * string.Format.
 */
namespace VideoOS.Installer.Prerequisites.Log
{
    internal static class LogStrings
    {
        public const string Failed = "Preparation phase failed {0}.";
        public const string PrerequisiteNoInstalled = "Prerequisite {0} is not installed. Type: {1}";
        public const string PrerequisiteNotFound = "Prerequisite not found";
        /// <summary>
        /// {0} gets the product installer file name and {1} the target directory.
        /// </summary>
        public const string ExtractingFromProductInstaller = "Extracting product installer {0} into {1}";
        public const string AddingPrerequisite = "Prerequisite '{0}' was added.";
        public const string Message_ExtractingFailed = "Extracting of the product installer files failed for {0} package.";
        /// <summary>
        /// Has no placeholder; the unpack tasks put it before the cab file and directory text.
        /// </summary>
        public const string Message_Unpacking = "Unpacking...";
    }
}
