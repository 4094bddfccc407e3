namespace VideoOS.Analytics.Events.Settings
{
    /// <summary>
    /// Interface for general settings
    /// </summary>
    public interface IGeneralSettings
    {
        /// <summary>
        /// Enabled property
        /// </summary>
        bool ServiceEnabled { get; set; }

        /// <summary>
        /// Port property
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// Security enabled property
        /// </summary>
        bool SecurityEnabled { get; set; }

        /// <summary>
        /// Allowed hosts
        /// </summary>
        string[] AllowedHosts { get; set; }
    }
}
