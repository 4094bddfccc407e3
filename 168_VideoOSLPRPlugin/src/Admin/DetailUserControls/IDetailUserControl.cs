using System;
using System.Windows.Controls;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;

namespace VideoOS.LPR.Plugin.Admin.DetailUserControls
{
    /// <summary>
    /// Interface that is implemented by the configuration user controls for LPR servers and LPR video sources.
    /// </summary>
    public interface IDetailUserControl
    {
        /// <summary>
        /// Raised whenever properties configured in the user interface have been changed by the user.
        /// </summary>
        event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Raised to force the parent to immediately commit any changes to the server.
        /// </summary>
        event EventHandler ForceSaveConfiguration;

        /// <summary>
        /// The WPF UserControl that implements the user interface
        /// </summary>
        UserControl WpfUserControl { get; }

        /// <summary>
        /// Set to <c>true</c> if the user has pending changes in the user interface that have not been committed to the server yet.
        /// </summary>
        bool ConfigurationChangesPending { get; set; }

        /// <summary>
        /// Initialize the user interface to pick up all configuration information from the configured server.
        /// </summary>
        /// <param name="pluginCommandClientWrapper"> </param>
        /// <param name="videoSourceItem"></param>
        /// <param name="licenseHandler"> </param>
        /// <param name="state">Optional object to save state between uses of the <see cref="IDetailUserControl"/></param>
        void Init(PluginCommandClientWrapper pluginCommandClientWrapper, VideoSourceItem videoSourceItem, LicenseHandler licenseHandler, object state);

        /// <summary>
        /// Close the user interface.
        /// </summary>
        /// <returns>The state object to be passed to the next <see cref="Init"/>.</returns>
        object Close();

        /// <summary>
        /// Update the configuration in the user interface to the current state of the object that represents the item.
        /// </summary>
        void ApplyConfigurationToLprCameraItem();

        /// <summary>
        /// Validate the changes entered by the user.
        /// </summary>
        /// <returns></returns>
        bool ValidateConfiguration();
    }
}
