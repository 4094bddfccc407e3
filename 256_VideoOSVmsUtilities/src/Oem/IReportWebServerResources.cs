namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// ReportWebServer process resources
    /// Interface for Report Web server resources
    /// </summary>
    public interface IReportWebServerResources
    {
        /// <summary>
        /// What application name to use when displaying in processes or messageboxes
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// What is the relative directory for placing logging information
        /// </summary>
        string LoggingDir { get; }

        /// <summary>
        /// What directory is used for program files data
        /// </summary>
        string ProgramFilesDataFolder { get; }

        /// <summary>
        /// This is the name for the config files directory.
        /// </summary>
        string ConfigFileName { get; }

        /// <summary>
        /// This is the location of the config files directory.
        /// </summary>
        string ConfigFilePath { get; }

        /// <summary>
        /// Shared application data folder for the report web server, separate from
        /// ProgramFilesDataFolder and ConfigFilePath.
        /// </summary>
        string CommonApplicationDataFolder { get; }
    }
}
