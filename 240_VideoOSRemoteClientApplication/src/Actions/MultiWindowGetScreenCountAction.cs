/*
 * Custom action that counts screens: the primary screen plus the secondary screens the controller
 * knows about.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MultiWindowGetScreenCountAction : ActionBase, ICustomAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin
    {
        public MultiWindowGetScreenCountAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("64D5360A-B599-4c5c-A48D-4455D87BCBD4"); }
        }

        /// <summary>
        /// Reported as licensed only while the application controller is online.
        /// </summary>
        public override bool PluginLicenseOk { get { return !ControllerManager.ApplicationController.IsOffline; } }

        public override IActionGroup Group { get { return ActionGroupManager.MultiWindowGroup; } }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("MultiWindowGetScreenCount"); }
        }

        public override bool ApiVisible { get { return true; } }

        public int MultiWindowGetScreenCount()
        {
            // The constant 1 counts the primary screen. With two secondary screens the result is
            // 3; with none it is 1.
            return 1 + ControllerManager.MultiWindowController.SecondaryScreens.Length;
        }
    }
}
