/*
 * Custom action that returns, as a string, the id of the view shown in a given window; it is
 * unavailable while offline.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MultiWindowGetDisplayedViewIdAction : ActionBase, ICustomAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin
    {
        public MultiWindowGetDisplayedViewIdAction()
        {
        }

        public override Guid Id
        {
            get { return new Guid("2309404D-8500-404e-90D4-3C0651D65C66"); }
        }

        public override bool PluginLicenseOk { get { return !ControllerManager.ApplicationController.IsOffline; } }

        public override IActionGroup Group { get { return ActionGroupManager.MultiWindowGroup; } }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("MultiWindowGetDisplayedViewId"); }
        }

        public override bool ApiVisible { get { return true; } }

        /// <summary>
        /// windowId must parse as a Guid, because new Guid throws for null or malformed text.
        /// </summary>
        public string MultiWindowGetDisplayedViewId(string windowId)
        {
            Data.Configuration.View view = ControllerManager.MultiWindowController.GetDisplayedView(new Guid(windowId));
            if (view != null)
                return view.Id.ToString();

            // An empty string, not null, tells the caller that the window shows no view.
            return "";
        }
    }
}
