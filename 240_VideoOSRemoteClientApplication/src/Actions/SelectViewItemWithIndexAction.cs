using System;
using System.Collections;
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
    /// Action to set the selected view item on a view by index.
    /// </summary>
    public class SelectViewItemWithIndexAction : ActionBase, IPluginExporter, IButtonAction, IParameterAction
    {
        /// <summary>
        /// Gets the Guid for the action.
        /// </summary>
        /// <value>The Guid for the action.</value>
        public override Guid Id
        {
            get { return new Guid("AE8FFBBD-2F81-46D1-81B6-56F762A4A6D9"); }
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

        /// <summary>
        /// Gets the MethodInfo for the SelectViewItemWithIndex method.
        /// </summary>
        /// <value>The MethodInfo for the SelectViewItemWithIndex method.</value>
        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("SelectViewItemWithIndex"); }
        }

        ///<summary>
        /// The action group in which this action resides.
        ///</summary> 
        public override IActionGroup Group
        {
            get { return ActionGroupManager.AddGroup("Views"); }
        }

        /// <summary>
        /// Method to select a view item on a view - based on the index.
        /// </summary>
        /// <param name="view">the name of the view.</param>
        /// <param name="index">the index of the view item.</param>
        /// <returns>true on success.</returns>
        public bool SelectViewItemWithIndex(string view, int index = 0)
        {
            // Argument checks run before IsReady so invalid input is rejected the same way whether
            // or not the client is ready.
            if (string.IsNullOrEmpty(view))
            {
                return false;
            }
            if (index < 0)
            {
                return false;
            }
            if (!IsReady)
            {
                return false;
            }
            if (!(SelectedWorkroom is ViewsTabWorkroom))
            {
                return false;
            }

            // The view count is used only as a guard; with no views at all nothing is looked up.
            IList viewItemList = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetAllViews();
            if (viewItemList.Count > 0)
            {
                View viewObject = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(view);
                if (viewObject != null)
                {
                    // The view is switched first so that the index below applies to the newly
                    // shown view.
                    if (viewObject != SelectedWorkroom.ViewSelector.SelectedView)
                    {
                        ((IViewSelector)SelectedWorkroom.ViewSelector).SetSelectedView(viewObject, false, SelectionSetterLevel.Window);
                    }
                    // The tile is looked up in the globally selected window manager, which may
                    // differ from SelectedWorkroom, so the index can land in another window's
                    // view.
                    IViewSelector viewSelector = GetGlobalSelectedWindowManager.WorkroomController.SelectedWorkroom?.ViewSelector;
                    if (viewSelector?.SelectedView != null)
                    {
                        int count = viewSelector.SelectedView.ViewItems.Count;
                        // The index is zero based: a view with 4 tiles accepts 0 to 3, and 4 or
                        // more returns false after the view has already been switched.
                        if (index < count)
                        {
                            if (viewSelector.SelectedView.ViewItems[index] is ViewItemBase viewItem)
                            {
                                return viewSelector.RequestViewItemSelectionChange(viewItem, true, true, true);
                            }
                        }
                    }
                }
            }
            return false;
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
                // The order, string then int, matches the view name and index parameters of
                // SelectViewItemWithIndex.
                Collection<Type> types = new Collection<Type>();
                types.Add(typeof(string));
                types.Add(typeof(int));
                return types;
            }
        }
        public override bool ApiVisible
        {
            get { return true; }
        }
    }
}
