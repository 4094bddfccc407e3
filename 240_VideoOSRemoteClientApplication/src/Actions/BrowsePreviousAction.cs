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
    /// Global build in previous frame action
    /// </summary>
    public class BrowsePreviousAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("BCB98436-DA4C-491d-8789-A534D87C731A"); }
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
            get { return GetType().GetMethod("Previous", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Previous frame in playback
        /// </summary>
        public void Previous()
        {
            // Calls made before the action is ready are dropped.
            if (!IsReady)
                return;

            Previous(SelectedWorkroom);
        }

        /// <summary>
        /// Previous frame in playback
        /// </summary>
        /// <param name="workroom">The workroom, where the action should be executed</param>
        public static void Previous([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));

            // Playback is stopped first so the single step back is not overtaken by running
            // playback.
            workroom.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Stop, true);
            workroom.BrowseController.BrowsePrevious();
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
