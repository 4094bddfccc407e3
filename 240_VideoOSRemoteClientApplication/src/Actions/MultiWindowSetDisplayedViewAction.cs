/*
 * Lets API callers switch the view shown in an existing window, given the window id and a view
 * name. The action is unavailable when the application is offline.
 */
using System;
using System.Reflection;

namespace VideoOS.RemoteClient.Application.Actions
{
#pragma warning disable CS0618

    public class MultiWindowSetDisplayedViewAction : ActionBase
#pragma warning restore CS0618
    {
        public MultiWindowSetDisplayedViewAction()
        {
        }
        #region Overrides of ActionBase

        public override Guid Id => new Guid("BA7C544F-C7DA-4125-80CA-C5B385B10752");

        /// <summary>
        /// Action is not licensed in MeltaLio Smart Client Offline
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        public override IActionGroup Group => ActionGroupManager.MultiWindowGroup;

        public override MethodInfo MethodInfo => GetType().GetMethod("MultiWindowSetDisplayedView");

        public override bool ApiVisible => true;

        public bool MultiWindowSetDisplayedView(string windowId, string viewName)
        {
            var view = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(viewName);
            // The view lookup happens before the window id is parsed. An unknown view name
            // therefore returns false even when windowId is not a valid GUID, and new Guid only
            // throws once the view exists.
            if (view == null)
                return false;

            return ControllerManager.MultiWindowController.SetDisplayedView(new Guid(windowId), view);
        }
        #endregion Overrides of ActionBase
    }
}
