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
    /// Global build in play reverse action
    /// </summary>
    public class BrowsePlayReverseAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("0B0AE2A6-CD42-4d74-9803-5DD0C11DABCF"); }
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
            get { return GetType().GetMethod("PlayReverse", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Play reverse    
        /// </summary>
        public void PlayReverse()
        {
            // Calls made before the action is ready are dropped.
            if (!IsReady)
                return;

            PlayReverse(SelectedWorkroom);
        }

        /// <summary>
        /// Play reverse
        /// </summary>
        /// <param name="workroom">The workroom, where the action should be executed</param>
        public static void PlayReverse([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));
            // This always switches to reverse play, whatever the current mode.
            workroom.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Reverse, true);
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
