using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to start browsing - or "return to browsing" after having been in live mode
    /// </summary>
    public class BrowseBeginAction : ActionBase, IButtonAction, IActionPlugin
    {
        #region IAction Interface

        public override Guid Id => new Guid("CE891D7A-0C96-429b-A438-7C584C41DC78");

        public override bool PluginLicenseOk => true;

        public override IActionGroup Group => ActionGroupManager.BrowseGroup;

        /// <summary>
        /// Public instance methods only, so the static Begin(IWorkroom) overload is not matched,
        /// which would make GetMethod ambiguous.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("Begin", BindingFlags.Instance | BindingFlags.Public);
        
        public override bool ApiVisible => true;

        #endregion IAction Interface

        /// <summary>
        /// Enter browsing
        /// </summary>
        public void Begin()
        {
            if (!IsReady)
            {
                return;
            }
            // SelectedWorkroom may be null here, and then the NullCheck in the static overload
            // rejects it.
            Begin(SelectedWorkroom);
        }

        /// <summary>
        /// Stop playback and enter browsing in the given workroom.
        /// </summary>
        public static void Begin([NotNull] IWorkroom workroom)
        {
            // Playback is stopped before browsing is entered, so browsing starts from a stopped
            // state.
            workroom.NullCheck();

            // this is also called to begin BROWSING - so we send the command no matter what state the mode setting is of the playback controller.
            workroom.BrowseController.SetPlaybackMode(PlaybackModeType.Stop, true);
            // Playback has already been stopped unconditionally above, so this is safe in any
            // playback mode.
            workroom.BrowseController.BrowseBegin();
        }

        public bool IncludeInExport => true;
    }
}
