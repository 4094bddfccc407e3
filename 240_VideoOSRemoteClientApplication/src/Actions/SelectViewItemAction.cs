using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to set the selected view item on a specific view.
    /// </summary>
    public class SelectViewItemAction : ActionBase, IPluginExporter
    {
        /// <summary>
        /// Gets the Guid for the action.
        /// </summary>
        /// <value>The Guid for the action.</value>
        public override Guid Id
        {
            get { return new Guid("856EAD6F-165E-4d10-A7C8-56ACEF57A161"); }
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
        /// Gets the MethodInfo for the SelectViewItem method.
        /// </summary>
        /// <value>The MethodInfo for the SelectViewItem method.</value>
        public override MethodInfo MethodInfo
        {
            // This string must match SelectViewItem for the reflective lookup to succeed.
            get { return GetType().GetMethod("SelectViewItem"); }
        }

        ///<summary>
        /// The action group in which this action resides.
        ///</summary> 
        public override IActionGroup Group
        {
            get { return ActionGroupManager.AddGroup("Views"); }
        }

        /// <summary>
        /// Method to set the selected view item based on overall global selected window manager.
        /// </summary>
        /// <param name="viewItem">the view item to select.</param>
        /// <param name="windowNumber">optional window number to direct the request to.</param>
        /// <returns>true on success.</returns>
        public bool SelectViewItem(ViewItemBase viewItem, int windowNumber = -1)
        {
            if (!IsReady)
            {
                return false;
            }

            if (SelectedWorkroom is ViewsTabWorkroom)
            {
                IWindowManager windowManager;
                // -1 is the default meaning the globally selected window; any other value is
                // passed to GetWindowManager as a window number.
                if (windowNumber == -1)
                {
                    windowManager = GetGlobalSelectedWindowManager;
                }
                else
                {
                    windowManager = ControllerManager.MultiWindowController.GetWindowManager(windowNumber);
                }
                // An unknown window number leaves the manager null, and the method returns false
                // rather than failing.
                if (windowManager != null)
                {
                    IViewSelector viewSelector = windowManager.WorkroomController.SelectedWorkroom?.ViewSelector;
                    if (viewSelector?.SelectedView != null)
                    {
                        foreach (ViewItemBase viewItemBase in viewSelector.SelectedView.ViewItems)
                        {
                            // Matching is by reference, so the item must be the very object held
                            // by the selected view of that window; an equal copy does not match.
                            if (viewItemBase == viewItem)
                            {
                                // Unlike the shortcut-based selection, this request passes true
                                // for all three flags.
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
    }
}
