/*
 * Custom action that closes one window, identified by its Guid in string form; it is unavailable
 * while offline.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MultiWindowCloseWindowAction : ActionBase, ICustomAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin
    {
        public MultiWindowCloseWindowAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("AC22D59A-EFB6-4242-9553-061F7ABB0CE4"); }
        }

        /// <summary>
        /// Reported as licensed only while the application controller is online.
        /// </summary>
        public override bool PluginLicenseOk { get { return !ControllerManager.ApplicationController.IsOffline; } }

        public override IActionGroup Group { get { return ActionGroupManager.MultiWindowGroup; } }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("MultiWindowCloseWindow"); }
        }

        public override bool ApiVisible { get { return true; } }

        /// <summary>
        /// The id must be Guid text. new Guid throws ArgumentNullException for null and
        /// FormatException for malformed text, and either happens before the controller is reached.
        /// </summary>
        public void MultiWindowCloseWindow(string windowId)
        {
            ControllerManager.MultiWindowController.CloseWindow(new Guid(windowId));
        }
    }
}
