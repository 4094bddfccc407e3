namespace VideoOS.Installer.MSI.Log
{
    /// <summary>
    /// Defines some common string constants used by log messages in the msi component.
    /// This class is the last resort, in the sense that if messages cannot be in the messages file, 
    /// then messages here will contain the defaults .. but wont be localized.
    /// </summary>
    internal static class LogStrings
    {
        public const string DoneInstalling = "Package '{0}' with product id '{1}' installed.";
        public const string DoneUninstalling = "Package '{0}' with product id '{1}' uninstalled.";
        
        public const string InstallationOfThePackageStarted = "Installation of the package started";
        /// <summary>
        /// The trailing character is a single ellipsis character, not three dots.
        /// </summary>
        public const string Installing = "Installing package '{0}' with product id '{1}'…";
        public const string MsiAction = "MSI details: {0}";

        public const string RestartRequired = "{0} requires a restart of your computer. Exit code: {1}";
        public const string UninstallingFailed = "Uninstalling of '{0}' package failed.";
        public const string Seqencer_Error = "An error occurred. Error details: '{0}'";  
        /// <summary>
        /// Takes the display name and product code; the quote closes after the ellipsis.
        /// </summary>
        public const string Sequencer_Uninstalling = "Uninstalling '{0} ({1})...'";
    }
}
