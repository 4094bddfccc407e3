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
    /// Global build in play stop action
    /// </summary>
    public class BrowsePlayStopAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("7D721F53-ECD0-4736-B108-3AE369595444"); }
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
            get { return GetType().GetMethod("PlayStop", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Stop playback
        /// </summary>
        public void PlayStop()
        {
            // Calls made before the action is ready are dropped.
            if (!IsReady)
                return;

            PlayStop(SelectedWorkroom);
        }

        /// <summary>
        /// Stop playback
        /// </summary>
        /// <param name="workroom">The workroom, where the action should be executed</param>
        public static void PlayStop([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));
            // Stopping is idempotent, so this is harmless when playback is already stopped.
            workroom.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Stop, true);
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
