using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to select try popping out any windows and then selecting the next window - if multiple windows exists. Intended for TV/DRARIVEL Setup mode with keyboard/controller navigation between windows.
    /// </summary>
    public class SelectNextWindowAction : ActionBase, IButtonAction, IPluginExporter
    {
        /// <summary>
        /// Gets the Guid for the action.
        /// </summary>
        /// <value>The Guid for the action.</value>
        public override Guid Id
        {
            get { return new Guid("F17FD9F4-FC0B-4DEE-A7FA-272D7C51F62F"); }
        }

        /// <summary>
        /// Gets the MethodInfo for the SelectNextWindow method.
        /// </summary>
        /// <value>The MethodInfo for the SelectNextWindow method.</value>
        public override MethodInfo MethodInfo
        {
            // This string must match the method name below for the action to resolve.
            get { return GetType().GetMethod("SelectNextWindow"); }
        }

        /// <summary>
        /// The action group in which this action resides.
        /// </summary> 
        public override IActionGroup Group
        {
            // The group is looked up by the name "Views" on every read, so the string must match
            // the other view actions to keep them in one group.
            get { return ActionGroupManager.AddGroup("Views"); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available in current state.
        /// In case the plugin needs a license, and checks that
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is available <c>false</c>.
        /// </value>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Method to select next window (pop out and then move to next).
        /// </summary>
        public void SelectNextWindow()
        {
            // Which window comes next, and any popping out of windows, is decided by
            // MultiWindowController, not by this action.
            ControllerManager.MultiWindowController.SelectNextWindow();
        }

        /// <summary>
        /// Results only contains one OutputEntry (bool result) with the "Sort As" key.  This has
        /// been created for that reason.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
