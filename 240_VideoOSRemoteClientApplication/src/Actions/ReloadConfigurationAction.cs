using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using VideoOS.Platform.UI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Reload configuration action
    /// </summary>
    public class ReloadConfigurationAction : ActionBase
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ReloadConfigurationAction() { }
        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override System.Guid Id
        {
            get
            {
                // Fixed identity for saved bindings; keep it unchanged.
                return new System.Guid("43BDB335-9259-4b75-96E5-F8E04FAEBFAC");
            }
        }

        /// <summary>
        /// Does the action have a valid license
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        /// <summary>
        /// Get the action group.
        /// </summary>
        [Browsable(false)]
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.ApplicationGroup;
            }
        }

        /// <summary>
        /// Get the action method info.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                return GetType().GetMethod("ReloadConfiguration");
            }
        }

        /// <summary>
        /// Is the action a method that can be called from the overall exported interface
        /// and called indirectly through messaging
        /// </summary>
        public override bool ApiVisible => true;

        #endregion

        #region Private methods
        /// <summary>
        /// Reload the configuration
        /// </summary>
        public bool ReloadConfiguration()
        {
            // The telemetry event is sent before the reload, so it is recorded even if the reload
            // fails.
            Platform.ClientControl.Instance.TelemetryClient.TrackEvent("Reload Configuration Action", null, null);

            // Only the server configuration is fetched; the result tells the caller whether the
            // reload succeeded.
            return ControllerManager.ApplicationController.ReloadConfiguration(Controllers.ApplicationController.FetchType.OnlyServer);
        }

        #endregion
    }
}
