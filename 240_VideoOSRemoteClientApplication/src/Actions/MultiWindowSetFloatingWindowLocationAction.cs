/*
 * Moves a floating window, identified by its id string, to integer screen coordinates through the
 * multi-window controller. The action is licensed only while the application is online.
 */
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using System;
using System.Reflection;
using System.Windows;

namespace VideoOS.RemoteClient.Application.Actions
{
#pragma warning disable CS0618

    public class MultiWindowSetFloatingWindowLocationAction : ActionBase
#pragma warning restore CS0618
    {
        public MultiWindowSetFloatingWindowLocationAction()
        {
        }
        #region Overrides of ActionBase

        public override Guid Id => new Guid("8BBEAE8D-18D9-4944-B660-B9150233C0B4");

        /// <summary>
        /// Action is not licensed in MeltaLio Smart Client Offline
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        public override IActionGroup Group => ActionGroupManager.MultiWindowGroup;

        public override MethodInfo MethodInfo => GetType().GetMethod("MultiWindowSetFloatingWindowLocation");

        public override bool ApiVisible => true;

        public bool MultiWindowSetFloatingWindowLocation(string windowId, int x, int y)
        {
            // The integer x and y become a WPF Point with double coordinates. An id string that is
            // not a GUID throws before the controller is called.
            return ControllerManager.MultiWindowController.SetFloatingWindowLocation(new Guid(windowId), new Point(x, y));
        }
        #endregion Overrides of ActionBase
    }
}
