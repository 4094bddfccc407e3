/*
 * Resizes a floating window, identified by its id string, to an integer width and height through
 * the multi-window controller. The action is licensed only while the application is online.
 */
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using System;
using System.Reflection;
using System.Windows;

namespace VideoOS.RemoteClient.Application.Actions
{
#pragma warning disable CS0618

    public class MultiWindowSetFloatingWindowSizeAction : ActionBase
#pragma warning restore CS0618
    {
        public MultiWindowSetFloatingWindowSizeAction()
        {
        }
        #region Overrides of ActionBase

        public override Guid Id => new Guid("69F97EFD-B071-4027-9AF1-E34F1CB1AEE9");

        /// <summary>
        /// Action is not licensed in MeltaLio Smart Client Offline
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        public override IActionGroup Group => ActionGroupManager.MultiWindowGroup;

        public override MethodInfo MethodInfo => GetType().GetMethod("MultiWindowSetFloatingWindowSize");

        public override bool ApiVisible => true;

        public bool MultiWindowSetFloatingWindowSize(string windowId, int width, int height)
        {
            // The System.Windows.Size constructor throws ArgumentException for a negative width or
            // height. Such values therefore fail before reaching the controller, as does an id
            // that is not a GUID.
            return ControllerManager.MultiWindowController.SetFloatingWindowSize(new Guid(windowId), new Size(width, height));
        }
        #endregion Overrides of ActionBase
    }
}
