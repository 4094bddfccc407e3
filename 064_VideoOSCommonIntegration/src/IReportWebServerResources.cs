namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface specifying things report web server should extract in multiple versions.
    /// </summary>
    public interface IReportWebServerResources
    {
        /// <summary>
        /// The application name
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// The directory where to write log files
        /// </summary>
        string LoggingDir { get; }

        /// <summary>
        /// The program files directory
        /// </summary>
        string ProgramFilesDataFolder { get; }
        
        /// <summary>
        /// The name of the CONFIG file.
        /// </summary>
        string ConfigFileName { get; }

        /// <summary>
        /// The full path for the config file.
        /// </summary>
        string ConfigFilePath { get; }

        /// <summary>
        /// The common application data folder
        /// </summary>
        string CommonApplicationDataFolder { get; }
    }
}
