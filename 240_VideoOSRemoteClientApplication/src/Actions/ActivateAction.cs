/*
 * Registers a button action in the application group that is always licensed. When invoked through
 * ActionsManager it brings the main window to the front, but does nothing until the base reports
 * it ready.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action for bringing application to front
    /// </summary>
    public class ActivateAction : ActionBase, IButtonAction, IActionPlugin
    {
        #region IAction Interface

        public override Guid Id => new Guid("38FE5388-2BA8-4283-8EED-6065FBA9AF61");

        public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

        /// <summary>
        /// The method is looked up by name, so this string must stay equal to the Activate method's
        /// name.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("Activate");

        public override bool PluginLicenseOk => true;
        
        public override bool ApiVisible => true;

        #endregion IAction Interface

        /// <summary>
        /// Activate this (Main) application
        /// </summary>
        public void Activate()
        {
            if (!IsReady)
            {
                return;
            }
            ControllerManager.MultiWindowController.MainUIWindowManager?.BringToFront();
        }

        public bool IncludeInExport => true;
    }
}
