using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    // Public: the client's plug-in loader (038) creates the exported content types of a plug-in assembly.
    public class CameraNavigationContentType : ContentTypeBase, IContentTypePlugin
    {
        /// <summary>
        /// Fixed identity of this content type. Changing it would orphan view items already saved
        /// under the old value.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return new Guid("E8559658-1BFC-4750-94A2-629BE18732DD");
            }
        }

        /// <summary>
        /// The item is offered only when the base license check passes and the master server has at
        /// least one registration of the map control service.
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                // First check the standard stuff
                if (!base.PluginLicenseOk)
                {
                    return false;
                }
                // Then check server availability
                Guid MapControlServiceId = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");
                // Stays false when no system information is loaded yet, such as before login, so
                // the item is hidden rather than offered without a map backend.
                bool serverAvailable = false;
                if (VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation != null)
                {
                    Guid serverId = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;
                    // Only the master server's registrations are queried. A map service registered
                    // on another server alone does not enable the item.
                    ReadOnlyCollection<ServiceRegistration> serviceRegistrationList = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServiceRegistrations(serverId, MapControlServiceId);
                    if (serviceRegistrationList.Count > 0)
                    {
                        serverAvailable = true;
                    }
                }
                return serverAvailable;
            }
        }

        // The older export panel that asked a content type for this is not built in 240 (nothing overrides it there).
        public virtual bool DatabaseExportable { get { return false; } }
        public override bool PrintableBrowse { get { return true; } }
        public override bool PrintableLive { get { return true; } }
        public override bool PrintableSetup { get { return false; } }

        /// <summary>
        /// Create a instance of an object that can show the Properties of the Content Type
        /// </summary>
        /// <param name="viewItem">Instance of the CameraNavigationViewItem to show properties for</param>
        /// <param name="workroom">The workroom the properties are shown in</param>
        /// <returns>The Properties user control</returns>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            // The cast requires that only CameraNavigationViewItem instances reach this content
            // type.
            return new CameraNavigationPropertiesControl((CameraNavigationViewItem)viewItem, workroom);
        }

        /// <summary>
        /// Create a instance of an object that can hold/display the Content of this Content Type
        /// </summary>
        /// <param name="viewItem">Instance of the CameraNavigationViewItem to show content for</param>
        /// <param name="workroom">The workroom the content is shown in</param>
        /// <returns>The Content Holder</returns>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new CameraNavigationContentHolder(viewItem, workroom);
        }

        /// <summary>
        /// Create a instance of a CameraNavigationViewItem and prepare for use
        /// </summary>
        /// <returns>The new view Item, or null if operation should be canceled</returns>
        public override ViewItemBase GenerateViewItem()
        {
            // Runs the map and camera selection dialog and builds a view item from the user's
            // choice. Returns null when the dialog is cancelled or yields no selection.
            var controllerManager = VideoOS.RemoteClient.Application.Application.ControllerManager;
            MapSelection.SetupForm setupForm = new MapSelection.SetupForm();
            MapCommunication.CommunicationController communicationController = new MapCommunication.CommunicationController(controllerManager);
            setupForm.SetDialogInformation(controllerManager, true, communicationController);
            controllerManager.ThemeController.AddWinFormControl(setupForm);

            // Show the selection dialog
            if (setupForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Process and return result
                CombinedSelection result = setupForm.MapCameraSelector;
                if (result != null)
                {
                    var viewItem = new CameraNavigationViewItem();
                    // With no existing map chosen, the item is still returned, keeping its default
                    // home map and camera fields.
                    if (result.SelectedExistingMap != null)
                    {
                        // Get information from controllers
                        VideoOS.Shared.ServerAPI.Camera camera = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(result.SelectedCamera);
                        viewItem.DefaultCameraId = result.SelectedCamera;
                        viewItem.HomeMapId = result.SelectedExistingMap.ID.ID;
                        viewItem.LastKnownHomeMapDisplayName = result.SelectedExistingMap.Name;
                        viewItem.HomeMapServerId = result.SelectedServerId;

                        // When the camera is not found, the cached camera name keeps its previous
                        // value.
                        if (camera != null)
                        {
                            viewItem.LastKnownDefaultCameraDisplayName = camera.Name;
                        }
                    }
                    // The dialog is disposed on both exit paths, after its selection has been
                    // copied out.
                    setupForm.Dispose();
                    return viewItem;
                }
            }
            setupForm.Dispose();
            return null;
        }

        /// <summary>
        /// Creates the view item that a stored view names by its unique identifier (its settings are then read from the view's definition).
        /// </summary>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            return new CameraNavigationViewItem(uniqueIdentifier);
        }

        /// <summary>
        /// Get the Type that represents this Content Type's ViewItem object
        /// </summary>
        public override Type ViewItemType
        {
            get
            {
                return typeof(CameraNavigationViewItem);
            }
        }

        /// <summary>
        /// Get the Icon (image) that represent this Content Type, from an assembly resource file
        /// </summary>
        public override Image TreeNodeImage
        {
            get
            {
                try
                {
                    // Look up the image from resources
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    string assemblyName = assembly.GetName().Name;
                    string fileName = assemblyName + ".Resources.Icons.icn16x16_single_cameranavigator.png";
                    // A missing resource gives a null stream, which makes Image.FromStream throw
                    // ArgumentException. The catch below handles that case as well as unreadable
                    // image data.
                    Image loadedImage = Image.FromStream(assembly.GetManifestResourceStream(fileName));
                    // The image is redrawn at 16x16 so the tree node size does not depend on the
                    // stored image size.
                    Image ret = new Bitmap(loadedImage, 16, 16);
                    return ret;
                }
                catch (ArgumentException)
                {
                    // fallback if icon can not be found (or format has problems)
                    return new Bitmap(16, 16);
                }
            }
        }

        /// <summary>
        /// Get the displayable name of the ViewItem
        /// </summary>
        public override string TreeNodeText
        {
            get
            {
                return Resources.Strings.ViewItemName;
            }
        }
    }
}
