/*
 * Wraps an embedded camera-to-door mapper control as a detail tab. The tab passes the manager to
 * the mapper in Init and clears it in Close. Applying the configuration is delegated to the
 * mapper, and the mapper's change notifications are raised again as ConfigurationChangedByUser.
 */
using System;
using System.Windows.Controls;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.EventServer.Communication.AccessControl;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.CameraMappingTab
{
    public partial class CameraMappingTabUserControl : UserControl, IDetailUserControl
    {
        /// <summary>
        /// Both events start with an empty handler, so Invoke never meets a null delegate.
        /// </summary>
        public event EventHandler ConfigurationChangedByUser = (a, b) => { };
        public event EventHandler ForceSaveConfiguration = (a, b) => { };

        public UserControl WPFUserControl { get { return this; } }

        public bool SomeConfigarationChangesPending { get; set; }

        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlClient _accessControlClient;

        public CameraMappingTabUserControl()
        {
            InitializeComponent();
        }

        public void Init(AccessControlSystemManager accessControlSystemManager
                                 , AccessControlClient accessControlClient
                                 , AccessControlClient accessControlClientExtendedTimeout)
        {
            // Reinitialising with the same manager does nothing, and the client null check is
            // skipped in that case.
            if (this._accessControlSystemManager == accessControlSystemManager)
                return;

            if (accessControlClient == null)
                throw new ArgumentNullException("accessControlClient");

            this._accessControlSystemManager = accessControlSystemManager;
            this._accessControlClient = accessControlClient;
            // The mapper reads and edits mappings through this manager.
            _cameraToDoorMapperUserControl.AccessControlSystemManager = accessControlSystemManager;
        }

        public void Close()
        {
            this._accessControlSystemManager = null;
            _cameraToDoorMapperUserControl.AccessControlSystemManager = null;
        }

        public void ApplyConfigurationToAccessControlSystemItem()
        {
            _cameraToDoorMapperUserControl.ApplyConfigurationToAccessControlSystemItem();
        }

        /// <summary>
        /// Re-raises the mapper's change with this tab as sender.
        /// </summary>
        private void _cameraToDoorMapperUserControl_OnConfigurationChanged(object sender, EventArgs e)
        {
            ConfigurationChangedByUser.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// This tab always reports its configuration as valid.
        /// </summary>
        public bool ValidateConfiguration()
        {
            return true;
        }
    }
}
