namespace VideoOS.DataCollector.Service.Entities.DataCollection
{
    /// <summary>
    /// Tracks one installed application; IsInstalled is the only part that changes after
    /// construction.
    /// </summary>
    public class ServiceApplication
    {
        public ServiceApplication(string applicationName, string upgradeCode)
        {
            ApplicationName = applicationName;
            UpgradeCode = upgradeCode;
        }

        //Strings to determine if application has been installed
        public string ApplicationName { get; } //The Name in registry to key into

        /// <summary>
        /// Only this and ApplicationName identify the application, and neither can change after
        /// construction.
        /// </summary>
        public string UpgradeCode { get; } //only used for non-uninstall .exe

        public bool IsInstalled { get; set; } //To update if service is still installed
    }
}
