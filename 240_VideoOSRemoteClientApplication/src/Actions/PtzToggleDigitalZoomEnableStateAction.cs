using System;
using System.ComponentModel;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Toggle DigitalZoom Enable Action
    /// </summary>
    public class PtzToggleDigitalZoomEnableStateAction : ActionBase, IOverlayButtonCapability, IPluginExporter
    {
        #region Protected data members

        /// <summary>
        /// Action icon
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PtzToggleDigitalZoomEnableStateAction() { }

        #endregion

        #region IActionPlugin Members

        /// <summary>
        /// Plugin ID.
        /// </summary>
        public override Guid Id
        {
            get
            {
                // Fixed identity for saved bindings; keep it unchanged.
                return new Guid("B46650D3-25BA-4e9b-B4F7-E06523E676CA");
            }
        }

        /// <summary>
        /// Does the action have a valid license
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Get the action group.
        /// </summary>
        [Browsable(false)]
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.PtzGroup;
            }
        }

        /// <summary>
        /// Get the icon.
        /// Used by the button.
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") };
                }
                return _actionIcon;
            }
        }

        /// <summary>
        /// Get the action method info.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // Resolved by name through reflection, so the method name must match this string.
                return GetType().GetMethod("ToggleDigitalZoomEnableState");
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
        /// The command sent to the server.
        /// </summary>
        public void ToggleDigitalZoomEnableState()
        {
            if (!IsReady)
                return;

            IWorkroom wr = SelectedWorkroom;
            // Without a selected workroom the toggle does nothing.
            if (wr != null)
            {
                // Flips the digital zoom flag of the selected item, so two calls leave it as it
                // was.
                wr.DigitalZoomController.SelectedDigitalZoomEnabled = !wr.DigitalZoomController.SelectedDigitalZoomEnabled;
            }
        }

        /// <summary>
        /// this is an exporting only method. only useful in plugin environment.
        /// </summary>
        public bool IncludeInExport => true;

        #endregion
    }
}
