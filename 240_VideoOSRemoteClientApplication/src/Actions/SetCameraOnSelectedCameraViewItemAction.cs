using System;
using System.Collections.ObjectModel;
using System.Reflection;

using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action to set a specific camera on selected camera view item - overriding the set camera - only temporary.
    /// Does not change the configured view.
    /// </summary>
    public class SetCameraOnSelectedCameraViewItemAction : ActionBase, IButtonAction, IPluginExporter, IParameterAction
    {
        /// <summary>
        /// Gets the Guid for the action.
        /// </summary>
        /// <value>The Guid for the action.</value>
        public override Guid Id
        {
            get { return new Guid("B219BDB2-0ADA-4904-B036-1E8276A9ABAE"); }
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
        /// Gets the MethodInfo for the SetCameraOnSelectedCameraViewItem method.
        /// </summary>
        /// <value>The MethodInfo for the SetCameraOnSelectedCameraViewItem method.</value>
        public override MethodInfo MethodInfo
        {
            // This string must match the method name below for the action to resolve.
            get { return GetType().GetMethod("SetCameraOnSelectedCameraViewItem"); }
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
        /// Method to set a camera on the selected camera view item.
        /// </summary>
        /// <param name="camera">the camera to assign to the selected view item either as Shortcut or CameraId as string.</param>
        public void SetCameraOnSelectedCameraViewItem(string camera)
        {
            Camera cameraItem = null;
            CameraViewItem cameraViewItem = null;
            if (!IsReady)
            {
                return;
            }
            if (!(SelectedWorkroom is ViewsTabWorkroom))
            {
                return;
            }

            // Temporary camera changes are refused while the workspace is in setup mode, where the
            // view is being edited.
            if (SelectedWorkroom?.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                return;
            }
            if (SelectedWorkroom.ViewSelector.SelectedView == null)
            {
                return;
            }
            if (!(SelectedWorkroom.ViewSelector.SelectedViewItem is CameraViewItem))
            {
                return;
            }
            cameraViewItem = (CameraViewItem)SelectedWorkroom.ViewSelector.SelectedViewItem;

            // The text is tried in order as a camera Guid, then through GetCamera by string, then
            // as a camera shortcut.
            Guid cameraGuid = Guid.Empty;
            try
            {
                // Text that is not a Guid throws here and is ignored, leaving Guid.Empty so the
                // string lookups below are tried instead.
                cameraGuid = new Guid(camera);
            }
            catch (Exception)
            {
            }
            if (cameraGuid != Guid.Empty)
            {
                cameraItem = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraGuid);
            }
            if (cameraItem == null)
            {
                cameraItem = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(camera);
            }
            if (cameraItem == null)
            {
                //try any camerashortcut match, and use the first one
                foreach (Camera cameraTmp in ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras)
                {
                    // Shortcut comparison is ordinal and case sensitive, and with duplicate
                    // shortcuts the first camera in AllCameras order wins.
                    if (cameraTmp.Shortcut != null && cameraTmp.Shortcut.Equals(camera))
                    {
                        cameraItem = cameraTmp;
                        break;
                    }
                }
            }
            if (cameraItem == null)
            {
                return;
            }
            if (cameraViewItem.GetContentHolder(SelectedWorkroom) is CameraContentHolder holder)
            {
                // If the tile already shows this device nothing is done, so repeating the action
                // does not restart the stream.
                if ((holder.CameraDevice == null) || (holder.CameraDevice.DeviceId != cameraItem.DeviceId))
                {
                    VideoOS.RemoteClient.Application.UI.Content.Grid.ContentGrid contentGrid = holder.ContainingGrid;
                    // The tile position is found with IndexOf on the selected view, so it refers
                    // to the selected tile's slot in that grid.
                    contentGrid?.ShowCameraTemporarily(SelectedWorkroom.ViewSelector.SelectedView.ViewItems.IndexOf(cameraViewItem), cameraItem.DeviceId);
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
                // The single string entry matches the camera parameter, which may be a camera id
                // or a shortcut.
                Collection<Type> types = new Collection<Type>();
                types.Add(typeof(string));
                return types;
            }
        }
    }
}
