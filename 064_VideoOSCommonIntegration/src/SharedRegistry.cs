namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Key and value names live here as consts so every component reads the recorder's installation
    /// details from the same registry location.
    /// </summary>
    public static class SharedRegistry
    {
        /// <summary>
        /// Registry key name for Recorder installation
        /// </summary>
        public const string RecorderInstallationKey = @"SOFTWARE\VideoOS\Recorder\Installation";
        /// <summary>
        /// Registry value name for Recorder Uri
        /// </summary>
        public const string RecorderUriValueName = "ServerURI";
    }
}
