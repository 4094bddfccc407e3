/*
 * Custom action that minimizes a floating window, given its Guid as a string, and returns the
 * controller's bool result; it is unavailable while offline.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MultiWindowMinimizeFloatingWindowAction : ActionBase, ICustomAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin
    {
        public MultiWindowMinimizeFloatingWindowAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("494D9DA5-0CCA-4fa6-9590-344A8D80F2FA"); }
        }

        /// <summary>
        /// Reported as licensed only while the application controller is online.
        /// </summary>
        public override bool PluginLicenseOk { get { return !ControllerManager.ApplicationController.IsOffline; } }

        public override IActionGroup Group { get { return ActionGroupManager.MultiWindowGroup; } }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("MultiWindowMinimizeFloatingWindow"); }
        }

        public override bool ApiVisible { get { return true; } }

        public bool MultiWindowMinimizeFloatingWindow(string windowId)
        {
            // new Guid throws FormatException for malformed text. The bool from the controller is
            // passed back to the caller unchanged.
            return ControllerManager.MultiWindowController.MinimizeFloatingWindow(new Guid(windowId));
        }
    }
}
