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
    /// Global build in next browse frame action
    /// </summary>
    public class BrowseNextAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("04610607-C457-4ba7-B3BD-2168A6B7E263"); }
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
            get { return GetType().GetMethod("Next", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Next frame in playback
        /// </summary>
        public void Next()
        {
            // Calls made before the action is ready are dropped.
            if (!IsReady)
                return;

            Next(SelectedWorkroom);
        }

        /// <summary>
        /// Next frame in playback
        /// </summary>
        /// <param name="workroom">The workroom, where the action should be executed</param>
        public static void Next([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));
            // Playback is stopped first so the single-frame step is not overridden by running
            // playback.
            workroom.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Stop, true);
            workroom.BrowseController.BrowseNext();
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
