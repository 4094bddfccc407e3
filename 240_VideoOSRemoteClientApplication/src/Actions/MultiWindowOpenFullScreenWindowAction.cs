/*
 * Exposes, through the action API, a command that opens a named view in a full-screen window on a
 * chosen screen. The method first resolves the view by name, then maps the screen index to a
 * screen of the multi-window controller, then picks the workspace mode, and only then asks the
 * controller to open the window. Each failure along this path gives the same empty-string result,
 * so callers cannot tell which step failed. On success the method returns the new window's id as a
 * string.
 */
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using System;
using System.Reflection;

namespace VideoOS.RemoteClient.Application.Actions
{
#pragma warning disable CS0618

    public class MultiWindowOpenFullScreenWindowAction : ActionBase
#pragma warning restore CS0618
    {
        public MultiWindowOpenFullScreenWindowAction()
        {
        }
        #region Overrides of ActionBase

        public override Guid Id => new Guid("CAE33B43-E61E-4bd7-88DF-146D044E3D9C");

        public override bool PluginLicenseOk => true;

        public override IActionGroup Group => ActionGroupManager.MultiWindowGroup;

        /// <summary>
        /// The method is found by reflection on its exact name, so renaming the method without
        /// changing this string makes GetMethod return null.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("MultiWindowOpenFullScreenWindow");

        public override bool ApiVisible => true;

        public string MultiWindowOpenFullScreenWindow(string viewName, int screenIndex, bool playbackSupported = false)
        {
            var view = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(viewName);
            if (view == null)
                return "";

            MultiWindowController.ScreenInfo screenInfo = null;
            // Index 0 selects the primary screen, and index n ≥ 1 selects SecondaryScreens[n - 1].
            // For example, with two secondary screens, 2 maps to SecondaryScreens[1], while 3 or
            // any negative value leaves screenInfo null.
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
            var wsViewId = WorkSpaceController.WsViewId;
            var windowRelatedWorkroom = ControllerManager.MultiWindowController.MainUIWindowManager.WorkroomController.TryGetMasterWorkroom(wsViewId);
            // Playback mode is inherited from the master workroom of the current workspace view
            // only when the caller asks for it and that workroom exists. Otherwise the window
            // opens in Live.
            var mode = playbackSupported && windowRelatedWorkroom != null ? windowRelatedWorkroom.WorkSpaceItem.WorkSpaceMode : WorkSpaceMode.Live;

            // The final flag passed is always the negation of playbackSupported.
            var resultGuid = ControllerManager.MultiWindowController.OpenFullScreenWindow(view, wsViewId, mode, screenInfo, null, false, !playbackSupported);
            // An empty Guid from the controller is treated as a failed open and is reported as "",
            // like an unknown view or screen.
            if (resultGuid == Guid.Empty)
                return "";
            return resultGuid.ToString();
        }
        public bool IncludeInExport => true;
        #endregion Overrides of ActionBase
    }
}
