using System;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    ///     This action enables or disables digital zoom
    /// </summary>
    public class PtzEnableDigitalZoomAction : ActionBase, IPluginExporter
    {
        /// <summary>
        ///     Initiates a new <see cref="PtzEnableDigitalZoomAction" />
        /// </summary>
        public PtzEnableDigitalZoomAction()
        {
        }

        /// <summary>
        ///     The unique ID
        /// </summary>
        public override Guid Id => new("6B29E6D1-CB29-4fd3-914A-F39112A8811D");


        /// <summary>
        ///     Whether the plugin license is ok to be used
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        ///     This plugin belongs to action group PtzGroup
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.PtzGroup;

        /// <summary>
        ///     Contains the icon for the action
        /// </summary>
        protected static VideoOSIconSourceBase _actionIcon;

        /// <summary>
        ///     Contains the icon for the action
        /// </summary>
        public override VideoOSIconSourceBase IconSource
        {
            // Shared across instances; the lazy creation below is not synchronized.
            get
            {
                if (_actionIcon == null)
                {
                    _actionIcon = new VideoOSIconUriSource
                    {
                        Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png")
                    };
                }
                return _actionIcon;
            }
        }

        /// <summary>
        ///     Method to be used for API through reflection
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // Must match the public method name below exactly, or reflection yields null.
            get { return GetType().GetMethod("EnableDigitalZoom"); }
        }

        /// <summary>
        ///     Allow external calling
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        ///     Enables or disables digital zoom in the selected workroom
        /// </summary>
        public void EnableDigitalZoom(bool enable)
        {
            // Calls made before the action is ready are dropped.
            if (!IsReady)
                return;

            // Read once into a local so the null check and the assignment act on the same
            // workroom; with none selected nothing changes.
            var workroom = SelectedWorkroom;
            if (workroom != null)
                workroom.DigitalZoomController.SelectedDigitalZoomEnabled = enable;
        }

        /// <summary>
        ///     True if this action should be exported when workspaces are exported
        /// </summary>
        public bool IncludeInExport => true;
    }
}
