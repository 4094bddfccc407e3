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
    /// Global build in play forward action
    /// </summary>
    public class BrowsePlayForwardAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("144F4A1D-FC2C-41a5-B978-F8D42151F27F"); }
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
            get { return GetType().GetMethod("PlayForward", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Play forward
        /// </summary>
        public void PlayForward()
        {
            // Calls made before the action is ready are dropped.
            if (!IsReady)
                return;

            PlayForward(SelectedWorkroom);
        }

        /// <summary>
        /// Play forward
        /// </summary>
        /// <param name="workroom">The workroom, where the action should be executed</param>
        public static void PlayForward([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));
            // This always switches to forward play, whatever the current mode.
            workroom.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Forward, true);
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
