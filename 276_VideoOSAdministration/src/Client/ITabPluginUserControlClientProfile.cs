using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Defines an extended UserControl to enable custom tab to manage a ClientProfile.
    /// </summary>
    public interface ITabPluginUserControlClientProfile : ITabPluginUserControl, IPersistable
    {
        /// <summary>
        /// Gets the Smart client profile to manage.
        /// </summary>
        SmartClientProfile SmartClientProfile { get;}
                             
        /// <summary>
        /// Called by the client application to control if a plugin can switch to display controls to manage a new Smart client profile.
        /// </summary>
        /// <param name="clientProfile">The clientprofile to use next.</param>
        /// <returns>True if control can be switched.</returns>
        bool AcceptControls(SmartClientProfile clientProfile);
    }
}
