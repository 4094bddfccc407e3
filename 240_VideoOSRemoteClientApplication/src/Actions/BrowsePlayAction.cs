using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using BrowseController = VideoOS.RemoteClient.Application.Controllers.BrowseController;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Global build in play action
    /// 
    /// This is a toggle action, the second method stops playback
    /// </summary>
    public class BrowsePlayAction : DoubleActionBase, IButtonAction
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            // This is a toggle action; both the primary and the alternate method must stay public
            // for GetMethod to find them.
            get { return new Guid("FFC30AFF-D155-4b91-A234-8375033EA4E3"); }
        }

        /// <summary>
        /// The group this action belongs to. IActionGroup objects can be found in ActionGroupManager
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.BrowseGroup; }
        }

        /// <summary>
        /// Action cannot be triggered from script
        /// </summary>
        public override bool ApiVisible => false;

        /// <summary>
        /// The action is always licensed
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// The workspace method info of this action.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // GetMethod looks up the public method by name, so renaming Play breaks the binding.
            get { return GetType().GetMethod("Play"); }
        }
        /// <summary>
        /// The workspace method info of the alternate state of this action.
        /// </summary>
        public override MethodInfo MethodInfo2
        {
            // Names the method used in the alternate, stopped-playback state.
            get { return GetType().GetMethod("PlayStop"); }
        }
        /// <summary>
        /// Play forward
        /// </summary>
        public void Play()
        {
            if (!IsReady)
                return;
            // A null selected workroom is skipped here rather than rejected with an exception.
            SelectedWorkroom?.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Forward, true);
        }

        /// <summary>
        /// Stop playing
        /// </summary>
        public void PlayStop()
        {
            if (!IsReady)
                return;
            SelectedWorkroom?.BrowseController.SetPlaybackMode(BrowseController.PlaybackModeType.Stop, true);
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
