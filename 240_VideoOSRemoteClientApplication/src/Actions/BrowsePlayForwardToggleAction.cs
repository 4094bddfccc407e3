using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using BrowseController = VideoOS.RemoteClient.Application.Controllers.BrowseController;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Global build in play forward toggle action
    /// </summary>
    public class BrowsePlayForwardToggleAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("F309634B-4DED-4BEA-BDDD-9CA7D6472060"); }
        }

        /// <summary>
        /// The action is always licensed
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// The group this action belongs to. IActionGroup objects can be found in ActionGroupManager
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.BrowseGroup; }
        }

        /// <summary>
        /// The workspace method info of this action.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // The string must match the public method name, or the action cannot be invoked.
            get { return GetType().GetMethod("PlayForwardToggle", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Play forward toggle
        /// </summary>
        public void PlayForwardToggle()
        {
            // Calls made before the action is ready are dropped.
            if (!IsReady)
                return;

            PlayForwardToggle(SelectedWorkroom);
        }

        /// <summary>
        /// Play forward toggle
        /// </summary>
        /// <param name="workroom">The workroom, where the action should be executed</param>
        public static void PlayForwardToggle([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));
            // Only the Stop mode starts forward play; any other mode, including reverse, stops
            // playback.
            if (workroom.BrowseController.PlaybackMode == BrowseController.PlaybackModeType.Stop)
                workroom.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Forward, true);
            else
                workroom.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Stop, true);
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
