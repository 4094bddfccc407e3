/*
 * Button action that asks the multi-window controller to close all of its windows. It reports
 * itself as unlicensed while the application controller is offline.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MultiWindowCloseAllWindowsAction : ActionBase, IButtonAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin
    {
        public MultiWindowCloseAllWindowsAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("2162DB80-E81F-41a7-A72A-A1F08131D764"); }
        }

        /// <summary>
        /// Licensing follows connectivity: offline means not licensed, online means licensed.
        /// </summary>
        public override bool PluginLicenseOk { get { return !ControllerManager.ApplicationController.IsOffline; } }

        public override IActionGroup Group { get { return ActionGroupManager.MultiWindowGroup; } }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("MultiWindowCloseAllWindows"); }
        }

        public override bool ApiVisible { get { return true; } }

        /// <summary>
        /// Delegates straight to the controller, without the IsReady check that some other actions
        /// make first.
        /// </summary>
        public void MultiWindowCloseAllWindows()
        {
            ControllerManager.MultiWindowController.CloseAllWindows();
        }
    }
}
