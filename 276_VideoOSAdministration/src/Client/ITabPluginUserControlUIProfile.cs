using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Defines an extended UserControl to enable custom tab to manage a ManagementClientProfile.
    /// </summary>
    public interface ITabPluginUserControlUIProfile  : ITabPluginUserControl, IPersistable
    {
        /// <summary>
        /// Gets the Management client profile to manage.
        /// </summary>
        ManagementClientProfile ManagementClientProfile { get;}
        
        /// <summary>
        /// Called by the client application to control if a plugin can switch to display controls to manage a new ManagementClientProfile.
        /// </summary>
        /// <param name="managementClientProfile">The clientprofile to use next.</param>
        /// <returns>True if control can be switched.</returns>
        bool AcceptControls(ManagementClientProfile managementClientProfile);
    }
}
