/*
 * Lets API callers restore a floating window identified by its id string, and reports the
 * controller's success flag. The action is only licensed while the application is not offline.
 */
using System;
using System.Reflection;

namespace VideoOS.RemoteClient.Application.Actions
{
#pragma warning disable CS0618

    public class MultiWindowRestoreFloatingWindowAction : ActionBase
#pragma warning restore CS0618
    {
        public MultiWindowRestoreFloatingWindowAction()
        {
        }
        #region Overrides of ActionBase

        public override Guid Id => new Guid("9FB40980-B5DF-4918-9DD7-B00681A4F0B7");

        /// <summary>
        /// Action is not licensed in MeltaLio Smart Client Offline
        /// </summary>
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;

        public override IActionGroup Group => ActionGroupManager.MultiWindowGroup;

        public override MethodInfo MethodInfo => GetType().GetMethod("MultiWindowRestoreFloatingWindow");

        public override bool ApiVisible => true;

        public bool MultiWindowRestoreFloatingWindow(string windowId)
        {
            // new Guid throws FormatException for text that is not a GUID and
            // ArgumentNullException for null. Such input therefore raises an exception rather than
            // returning false.
            return ControllerManager.MultiWindowController.RestoreFloatingWindow(new Guid(windowId));
        }
        #endregion Overrides of ActionBase
    }
}
