using System;
using System.Collections.ObjectModel;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to set try popping out any windows and then selecting a specific window - if multiple windows exists
    /// </summary>
    public class SelectWindowAction : ActionBase, IButtonAction, IPluginExporter, IParameterAction
    {
        /// <summary>
        /// Gets the Guid for the action.
        /// </summary>
        /// <value>The Guid for the action.</value>
        public override Guid Id
        {
            get { return new Guid("939F21A8-22C4-429D-B0E3-03330A5C179C"); }
        }

        /// <summary>
        /// Gets the MethodInfo for the SelectWindow method.
        /// </summary>
        /// <value>The MethodInfo for the SelectWindow method.</value>
        public override MethodInfo MethodInfo
        {
            // This string must match SelectWindow for the action to resolve.
            get { return GetType().GetMethod("SelectWindow"); }
        }

        ///<summary>
        /// The action group in which this action resides.
        ///</summary> 
        public override IActionGroup Group
        {
            get { return ActionGroupManager.ViewsGroup; }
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
        /// Method to select a particular view item.
        /// </summary>
        /// <param name="windowNumber">specify window number</param>
        public void SelectWindow(int windowNumber)
        {
            // The window number is passed through without checks; its range and meaning are
            // handled by MultiWindowController.
            ControllerManager.MultiWindowController.SelectWindow(windowNumber);
        }

        /// <summary>
        /// Results only contains one OutputEntry (bool result) with the "Sort As" key.  This has
        /// been created for that reason.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the collection of .NET types that this conforms to for the <see cref="JobAction"></see>.
        /// </summary>
        public Collection<Type> Types
        {
            get
            {
                // The single int entry matches the windowNumber parameter of SelectWindow.
                Collection<Type> types = new Collection<Type>();
                types.Add(typeof(int));
                return types;
            }
        }
    }
}
