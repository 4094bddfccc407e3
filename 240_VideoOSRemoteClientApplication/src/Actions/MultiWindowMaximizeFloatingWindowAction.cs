/*
 * Custom action that maximizes a floating window, given its Guid as a string, and returns the
 * controller's bool result; it is unavailable while offline.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MultiWindowMaximizeFloatingWindowAction : ActionBase, ICustomAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin
    {
        public MultiWindowMaximizeFloatingWindowAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("1C3FF94D-EA54-4b0b-B7AF-2208AD6A6D45"); }
        }

        /// <summary>
        /// Reported as licensed only while the application controller is online.
        /// </summary>
        public override bool PluginLicenseOk { get { return !ControllerManager.ApplicationController.IsOffline; } }

        public override IActionGroup Group { get { return ActionGroupManager.MultiWindowGroup; } }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("MultiWindowMaximizeFloatingWindow"); }
        }

        public override bool ApiVisible { get { return true; } }

        public bool MultiWindowMaximizeFloatingWindow(string windowId)
        {
            // new Guid throws FormatException for malformed text. The bool from the controller is
            // passed back to the caller unchanged.
            return ControllerManager.MultiWindowController.MaximizeFloatingWindow(new Guid(windowId));
        }
    }
}
