using System;
using System.Collections.ObjectModel;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to set the selected view from a specific view name.
    /// </summary>
    public class SelectViewAction : ActionBase, IButtonAction, IPluginExporter, IParameterAction
    {
        /// <summary>
        /// Gets the Guid for the action.
        /// </summary>
        /// <value>The Guid for the action.</value>
        public override Guid Id
        {
            get { return new Guid("27A6601C-4D1A-4c3b-B81B-697371E7AD7F"); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available in current state.
        /// In case the plugin needs a license, and checks that
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this plugin instance is available <c>false</c>.
        /// </value>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the MethodInfo for the SelectView method.
        /// </summary>
        /// <value>The MethodInfo for the SelectView method.</value>
        public override MethodInfo MethodInfo
        {
            // This string must match SelectView exactly, or the action cannot be invoked.
            get { return GetType().GetMethod("SelectView"); }
        }

        /// <summary>
        /// The action group in which this action resides.
        /// </summary> 
        public override IActionGroup Group
        {
            get { return ActionGroupManager.AddGroup("Views"); }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Method to Select a View by name.
        /// </summary>
        /// <param name="name">the name to search for.</param>
        public void SelectView(string name)
        {
            if (!IsReady)
            {
                return;
            }

            if (SelectedWorkroom is ViewsTabWorkroom)
            {
                // Lookup is by view name; an unknown name gives null and the call silently does
                // nothing.
                View view = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(name);
                if (view != null)
                {
                    // Reselecting the view that is already shown is skipped so no redundant
                    // selection change is raised.
                    if (SelectedWorkroom is ViewsTabWorkroom && view != SelectedWorkroom.ViewSelector.SelectedView)
                    {
                        ((IViewSelector)SelectedWorkroom.ViewSelector).SetSelectedView(view, false, SelectionSetterLevel.Window);
                    }
                }
            }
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
                // A new collection is built on each read; its single string entry matches the one
                // name parameter of SelectView.
                Collection<Type> types = new Collection<Type>();
                types.Add(typeof(string));
                return types;
            }
        }
    }
}
