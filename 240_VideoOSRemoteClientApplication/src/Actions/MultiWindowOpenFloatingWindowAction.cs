using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using System;
using System.Reflection;
using System.Windows;

namespace VideoOS.RemoteClient.Application.Actions
{
#pragma warning disable CS0618

    public class MultiWindowOpenFloatingWindowAction : ActionBase
#pragma warning restore CS0618
    {
        #region Overrides of ActionBase

        // this build's own: the action's id is not in the tree
        public override Guid Id => new Guid("9C492F43-D968-4490-9067-E5FCFDC52080");

        public override bool PluginLicenseOk => true;

        public override IActionGroup Group => ActionGroupManager.MultiWindowGroup;

        public override MethodInfo MethodInfo => GetType().GetMethod("MultiWindowOpenFloatingWindow");

        public override bool ApiVisible => true;

        /// <summary>
        /// Opens the view in a floating window at x, y from the top left of the screen (0 the primary screen, 1..N the
        /// secondary ones) with the given size. Returns the id of the new window as a string, or an empty string when
        /// the view or the screen is unknown or the controller returns Guid.Empty.
        /// </summary>
        public string MultiWindowOpenFloatingWindow(string viewId, int x, int y, int width, int height, bool playbackSupported = false, int screenIndex = 0)
        {
            var view = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(viewId);
            if (view == null)
                return "";

            MultiWindowController.ScreenInfo screenInfo = null;
            if (screenIndex == 0)
            {
                screenInfo = ControllerManager.MultiWindowController.PrimaryScreen;
            }
            else if (screenIndex - 1 >= 0 && screenIndex - 1 < ControllerManager.MultiWindowController.SecondaryScreens.Length)
            {
                screenInfo = ControllerManager.MultiWindowController.SecondaryScreens[screenIndex - 1];
            }
            if (screenInfo == null)
                return "";
            var bounds = screenInfo.Screen.Bounds;
            var wsViewId = WorkSpaceController.WsViewId;
            var windowRelatedWorkroom = ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.TryGetMasterWorkroom(wsViewId);
            var mode = playbackSupported && windowRelatedWorkroom != null ? windowRelatedWorkroom.WorkSpaceItem.WorkSpaceMode : WorkSpaceMode.Live;

            var resultGuid = ControllerManager.MultiWindowController.OpenFloatingWindow(view, wsViewId, mode,
                new Rect(bounds.Left + x, bounds.Top + y, width, height), null, false, !playbackSupported, false);
            if (resultGuid == Guid.Empty)
                return "";
            return resultGuid.ToString();
        }
        public bool IncludeInExport => true;
        #endregion Overrides of ActionBase
    }
}
