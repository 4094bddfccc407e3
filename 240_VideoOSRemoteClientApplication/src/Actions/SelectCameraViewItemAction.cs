using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to set the selected view item on a view item with camera already set to a specific camera
    /// </summary>
    public class SelectCameraViewItemAction : ActionBase, IPluginExporter
    {
        /// <summary>
        /// Gets the Guid for the action.
        /// </summary>
        /// <value>The Guid for the action.</value>
        public override Guid Id
        {
            get { return new Guid("7E23C422-B953-4266-B401-6817BAAC1E88"); }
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
        /// Gets the MethodInfo for the SelectCameraViewItem method.
        /// </summary>
        /// <value>The MethodInfo for the SelectCameraViewItem method.</value>
        public override MethodInfo MethodInfo
        {
            // This string must match the method name below; GetMethod returns null for an unknown
            // name.
            get { return GetType().GetMethod("SelectCameraViewItem"); }
        }

        ///<summary>
        /// The action group in which this action resides.
        ///</summary> 
        public override IActionGroup Group
        {
            get { return ActionGroupManager.ViewsGroup; }
        }

        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Method to set the selected view item based on shortcut match for the assigned camera.
        /// </summary>
        /// <param name="shortCut">the shortcut on what you are looking for.</param>
        /// <returns>true on success.</returns>
        public bool SelectCameraViewItem(string shortCut)
        {
            // Until IsReady is true no selection is attempted and the caller gets false.
            if (!IsReady)
            {
                return false;
            }

            if (SelectedWorkroom is ViewsTabWorkroom)
            {
                View view = SelectedWorkroom.ViewSelector.SelectedView;
                // With no selected view or a null shortcut there is nothing to match, and the
                // method falls through to false.
                if (view != null && shortCut != null)
                {
                    foreach (ViewItemBase viewItem in view.ViewItems)
                    {
                        if (viewItem is CameraViewItem cameraViewItem)
                        {
                            // The exact type is required, so subclasses of CameraViewItem are
                            // skipped even though the pattern match above accepts them.
                            if (!cameraViewItem.GetType().IsSubclassOf(typeof(CameraViewItem)))
                            {
                                Camera camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
                                // Comparison is ordinal and case sensitive, and the first matching
                                // tile in view order wins, so duplicate shortcuts only ever select
                                // the earlier tile.
                                if (camera != null && camera.Shortcut != null && camera.Shortcut.Equals(shortCut))
                                {
                                    // The result of the selection request is returned as is, so a
                                    // refused change reports false even though a tile matched.
                                    return ((IViewSelector)SelectedWorkroom.ViewSelector).RequestViewItemSelectionChange(viewItem, false, false, true);
                                }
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
