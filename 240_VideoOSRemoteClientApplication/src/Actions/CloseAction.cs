/*
 * Exposes a button action in the application group that asks the application controller to close
 * the application. It is located by reflection and included in plugin export.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class CloseAction : ActionBase, IButtonAction, IPluginExporter
    {

        public CloseAction()
        {
        }

        #region ActionBase Members
        public override Guid Id
        {
            get { return new Guid("3CD5C6AA-8203-4c7c-B58F-92A727821C14"); }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.ApplicationGroup; }
        }

        public override MethodInfo MethodInfo
        {
            // The string must match the Close method below; a mismatch makes this property return
            // null.
            get { return GetType().GetMethod("Close"); }
        }


        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override bool ApiVisible
        {
            get { return true; }

        }
        #endregion
        public void Close()
        {
            // Only a request is sent; whether and how the application closes is decided by the
            // application controller.
            ControllerManager.ApplicationController.CloseRequest();
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
