using System;
using System.Windows.Controls;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls
{
    /// <summary>
    /// Interface that is implemented by the tabs of an access control system's configuration.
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
        /// The WPF UserControl that implements the user interface.
        /// </summary>
        UserControl WPFUserControl { get; }

        /// <summary>
        /// Set to <c>true</c> if the user has pending changes that have not been committed to the server yet.
        /// </summary>
        bool SomeConfigarationChangesPending { get; set; }

        /// <summary>
        /// Initialize the user interface from the access control system and the event server's clients.
        /// </summary>
        void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout);

        /// <summary>
        /// Close the user interface.
        /// </summary>
        void Close();

        /// <summary>
        /// Write the configuration in the user interface to the access control system item.
        /// </summary>
        void ApplyConfigurationToAccessControlSystemItem();

        /// <summary>
        /// Validate the changes entered by the user.
        /// </summary>
        bool ValidateConfiguration();
    }
}
