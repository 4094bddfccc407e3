/*
 * Custom action that returns the ids of full-screen windows as strings; it is unavailable while
 * offline.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MultiWindowGetFullScreenWindowIdsAction : ActionBase, ICustomAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin
    {
        public MultiWindowGetFullScreenWindowIdsAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("6E8524AD-D5AA-4781-9663-18FD7BEDE76A"); }
        }

        /// <summary>
        /// Reported as licensed only while the application controller is online.
        /// </summary>
        public override bool PluginLicenseOk { get { return !ControllerManager.ApplicationController.IsOffline; } }

        public override IActionGroup Group { get { return ActionGroupManager.MultiWindowGroup; } }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("MultiWindowGetFullScreenWindowIds"); }
        }

        public override bool ApiVisible { get { return true; } }

        public string[] MultiWindowGetFullScreenWindowIds()
        {
            Guid[] arr = ControllerManager.MultiWindowController.GetFullScreenWindowIds();

            // Converts element by element and keeps the order, so no full-screen windows yields an
            // empty array rather than null. Each id is written in the default Guid format with
            // hyphens.
            string[] arrStr = new string[arr.Length];
            for (int i = 0; i < arr.Length; i++)
                arrStr[i] = arr[i].ToString();

            return arrStr;
        }
    }
}
