using VideoOS.EventServer.Common.Domain.Configuration;

namespace VideoOS.EventServer.Common.Domain.Configuration
{
    /// <summary>
    /// Interface defining Load, Start and Close methods.
    /// </summary>
    public interface IConfigurationSettingsService
    {
        /// <summary>
        /// Load returns bool, so a failed load can be detected before Start is called.
        /// </summary>
        bool Load();

        void Start();

        void Close();
    }
}
