/*
 * Custom action that returns the multi-window controller's window ids as strings, for callers that
 * work with text rather than Guids; it is unavailable while offline.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MultiWindowGetAllWindowIdsAction : ActionBase, ICustomAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin
    {
        public MultiWindowGetAllWindowIdsAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("C8F582CD-CD74-497c-986B-C934D3EE3880"); }
        }

        public override bool PluginLicenseOk { get { return !ControllerManager.ApplicationController.IsOffline; } }

        public override IActionGroup Group { get { return ActionGroupManager.MultiWindowGroup; } }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("MultiWindowGetAllWindowIds"); }
        }

        public override bool ApiVisible { get { return true; } }

        public string[] MultiWindowGetAllWindowIds()
        {
            Guid[] arr = ControllerManager.MultiWindowController.GetAllWindowIds();

            // Converts element by element and keeps the order, so an empty id array yields an
            // empty string array. Each string uses the default Guid format: hex digits with
            // hyphens.
            string[] arrStr = new string[arr.Length];
            for (int i = 0; i < arr.Length; i++)
                arrStr[i] = arr[i].ToString();

            return arrStr;
        }
    }
}
