/*
 * Leaves browsing in a workroom. When the base reports ready, the instance method passes the
 * selected workroom to the static End, which stops playback and then ends browsing through that
 * workroom's browse controller.
 */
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
    /// Action to end browsing
    /// </summary>
    public class BrowseEndAction : ActionBase, IButtonAction, IActionPlugin
    {
        #region IAction Interface

        public override Guid Id => new Guid("1AF3F763-99BC-4837-9586-CA66A0327B9F");

        public override bool PluginLicenseOk => true;

        public override IActionGroup Group => ActionGroupManager.BrowseGroup;

        /// <summary>
        /// Only public instance methods are searched, so the lookup picks the parameterless End and
        /// not the static overload that takes a workroom.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("End", BindingFlags.Instance | BindingFlags.Public);

        public override bool ApiVisible => true;
        #endregion IAction Interface

        /// <summary>
        /// Leave browsing
        /// </summary>
        public void End()
        {
            if (!IsReady)
            {
                return;
            }
            End(SelectedWorkroom);
        }

        /// <summary>
        /// Stop playback and leave browsing in the given workroom.
        /// </summary>
        public static void End([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            // Playback is stopped first, so BrowseEnd is reached with playback already in the Stop
            // mode.
            workroom.BrowseController.SetPlaybackMode(PlaybackModeType.Stop, true);
            workroom.BrowseController.BrowseEnd();
        }

        public bool IncludeInExport => true;
    }
}
