using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.UI.Common.WPF.TargetAdorners.VideoOSFolderBrowserDialog;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Common.Telemetry;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.Map.Windows;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// The main MapContentType Class 
    /// </summary>
       public class MapContentType : ContentTypeBase
       {
        /// <summary>
        /// Initializes a new instance of the MapContentType class
        /// </summary>
        public MapContentType()
        {
        }

        /// <summary>
        /// Used only for the out-of-memory report in GenerateViewItem.
        /// </summary>
        private readonly ILogger _logger =
            Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);

        /// <summary>
        /// Id of this plugin.<br />
        /// </summary>
        public override Guid Id => new Guid(@"C27C4F2F-F852-4A91-8516-14CBE6AE302B");

        /// <summary>
        /// Checks whether the map service is registered on the master server
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                // The plugin counts as licensed only when the master server has at least one map
                // service registration. With no system information it reports false.
                if (Application.Application.ControllerManager.ApplicationController.SystemInformation != null)
                { 
                    Guid masterServerId = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId;

                    var serviceRegistration = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServiceRegistrations(
                        masterServerId, Constants.ServiceTypeMapService);

                    if (serviceRegistration.Count > 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Is printing supported when browsing?
        /// </summary>
        public override bool PrintableBrowse => false;

        /// <summary>
        /// Is printing supported in live mode?.
        /// </summary>
        public override bool PrintableLive => false;

        /// <summary>
        /// Is printing supported when setting up (editing)?.
        /// </summary>
        public override bool PrintableSetup => false;

        /// <summary>
        /// Gets the tree node icon.
        /// </summary>
        public override VideoOSIconSourceBase TreeNodeIconSource => new VideoOSIconUriSource() {Uri = new Uri(@"pack://application:,,,/VideoOS.RemoteClient.Plugin.Map;component/Resources/Icons/icn16x16_single_map.png")};

        /// <summary>
        /// Get The text to put on the Create tree node
        /// </summary>
        public override string TreeNodeText => MapResources.Error_Caption;

        /// <summary>
        /// Gets the type of the view item that represents this content type.
        /// </summary>
        /// <returns></returns>
        public override Type ViewItemType => typeof(MapViewItem);

        /// <summary>
        /// Generates a ContentHolder
        /// </summary>
        /// <param name="viewItem">ViewItem used for generating this contentholder</param>
        /// <param name="workroom">Contains the window and workspace controllers</param>
        /// <returns>And instance of a ContentHolderBase</returns>
        public override ContentHolderBase GenerateContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new MapContentHolder(viewItem, workroom);
        }

        /// <summary>
        /// Generates a properties control for this contenttype
        /// </summary>
        /// <param name="viewItem">View item used for generating the properties control</param>
        /// <param name="workroom">Contains the window and workspace controllers</param>
        /// <returns>An instance of a ContentPropertiesControlBase</returns>
        public override ContentPropertiesControlBase GeneratePropertiesControl(ViewItemBase viewItem, IWorkroom workroom)
        {
            return new MapPropertiesControl(viewItem, workroom);
        }

        /// <summary>
        /// Generates a view item
        /// </summary>
        public override ViewItemBase GenerateViewItem()
        {
            // Every new view item gets a fresh Guid.
            return GenerateViewItem(Guid.NewGuid());
        }

        /// <summary>
        /// Generates a ViewItem
        /// </summary>
        /// <returns>An instance of a ViewItemBase</returns>
        public override ViewItemBase GenerateViewItem(Guid uniqueIdentifier)
        {
            var controllerManager = Application.Application.ControllerManager;
            // Null-conditional access, because no window manager or workroom may be selected. No
            // popup is shown in that case.
            var workroom = controllerManager?.MultiWindowController.GetGlobalSelectedWindowManager()?.WorkroomController.SelectedWorkroom;
            try
            {
                if (workroom != null)
                {
                    var communication = new CommunicationController(controllerManager);

                    // Create the map popup form
                    CreateMapPopup createMapPopup = new CreateMapPopup(workroom, null, MapChange.NewMap, communication)
                    {
                        Owner = System.Windows.Application.Current.MainWindow
                    };

                    // The popup is modal and owned by the main window. Anything other than true,
                    // including null, creates no item.
                    bool? result = createMapPopup.ShowDialog();
                    if (result == true)
                    {
                        // The popup is handed to the item so MapContentHolder can read the user's
                        // choice, for example an existing map, when it builds the tile.
                        var mapViewItem = new MapViewItem(uniqueIdentifier)
                        {
                            CreateMapPopup = createMapPopup
                        };

                        return mapViewItem;
                    }
                }
            }
            // If the user tries to create a location-based view item in single window mode an exception is raised. 
            // Since we are not able to get the currently selected window manager and thus the currently selected workroom.
            catch (System.NullReferenceException)
            {
            }
            catch (System.OutOfMemoryException outOfMemoryException)
            {
                _logger.LogError(outOfMemoryException,
                    "MAP: While creating a new map or renaming an existing map an out of memory exception was raised");
                WpfMessageBox.Show(System.Windows.Application.Current.MainWindow,
                    MapResources.Error_OutOfMemoryException, MapResources.Error_Caption);
            }

            // Null means no item was created: the popup was cancelled, no workroom was selected,
            // or an exception was caught.
            return null;
        }
        }
}
