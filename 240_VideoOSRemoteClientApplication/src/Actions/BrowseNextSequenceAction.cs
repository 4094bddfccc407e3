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
    /// Global build in next sequence action
    /// </summary>
    public class BrowseNextSequenceAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("E8598AB4-88EB-49b7-AE57-0DF063A46D02"); }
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
            get { return GetType().GetMethod("NextSequence", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Next sequence
        /// </summary>
        public void NextSequence()
        {
            // Calls made before the action is ready are dropped.
            if (!IsReady)
                return;

            NextSequence(SelectedWorkroom);
        }

        /// <summary>
        /// Next sequence
        /// </summary>
        /// <param name="workroom">The workroom, where the action should be executed</param>
        public static void NextSequence([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));

            // Playback is stopped first so the jump to the next sequence is not overtaken by
            // running playback.
            workroom.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Stop, true);
            workroom.BrowseController.BrowseNextSequence();
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
