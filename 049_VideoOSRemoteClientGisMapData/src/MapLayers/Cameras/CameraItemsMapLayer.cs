/*
 * Backs the map layer that shows cameras and keeps two display flags, a background disk and a
 * title, that are saved with the layer's data. LoadAsync applies the flags before the base load
 * runs, and Save adds them to the base result. RollbackUnsavedData restores them from a datagram.
 * Camera map items come from the configured recorders' cameras that have a position. The
 * constructor builds the context-menu commands, and property getters build the send-to, smart-wall
 * and manual-recording menu entries from the current selection each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Microsoft.Xaml.Behaviors;

using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.VisibilityManagement;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers.Cameras
{
    [Datagram(typeof(CameraItemsLayerData))]
    public class CameraItemsMapLayer : DeviceSubscriptionMapItemLayer, IBackgroundDiskToggleable, ITitleToggleable
    {
        /// <summary>
        /// Cluster icon identifier returned by ClusterIconId for every instance of this layer.
        /// </summary>
        public static Guid ClusterImageId = Guid.Parse("3D8802EF-ECA5-4A37-AC48-4730D0B76627");

        // Runtime logic
        private bool _isCameraBackgroundDiskVisible = true;
        private bool _isCameraTitleVisible = true;
        
        /// <summary>
        /// Uses the model's own indexer and otherwise behaves like the constructor below.
        /// </summary>
        public CameraItemsMapLayer([NotNull] IGisMapModel model, IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber)
            : this(model, alarmsNotificationSubscriber, model.Indexer)
        {
        }

        public CameraItemsMapLayer([NotNull] IGisMapModel model, IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber, IBuildingsAwareIndexer indexer)
            : base(model, PredefinedLayerSeedIds.CameraLayerSeedId, alarmsNotificationSubscriber, indexer)
        {
            // Name is looked up with a fixed en-US culture so it does not change with the UI
            // language, while OverwrittenName below follows the current UI culture for display.
            Name = Strings.ResourceManager.GetString("CameraItemsMapLayerName", new CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("CameraItemsMapLayerName", model.UiContext.CurrentUICulture);
            // Marked as data-ready at construction. PrepareContextMenu runs here so the command
            // properties are set before any menu binds to them.
            RepositoryLoadState = LoadStates.DataReady;
            PrepareContextMenu();
        }

        #region Layer visibility settings

        [Datafield]
        public bool IsCameraBackgroundDiskVisible
        {
            get => _isCameraBackgroundDiskVisible;
            // SetProperty reports whether the value changed, and the |= only ever turns IsDirty
            // on, so setting the same value again never clears an earlier dirty state.
            set => IsDirty |= SetProperty(ref _isCameraBackgroundDiskVisible, value);
        }

        [Datafield]
        public bool IsCameraTitleVisible
        {
            get => _isCameraTitleVisible;
            set => IsDirty |= SetProperty(ref _isCameraTitleVisible, value);
        }

        /// <summary>
        /// Exposes the camera-specific flag through the shared background-disk interface so generic
        /// toggling code can act on this layer.
        /// </summary>
        public bool IsBackgroundDiskVisible => IsCameraBackgroundDiskVisible;

        /// <summary>
        /// Forwards to the camera-specific setter.
        /// </summary>
        public void SetBackgroundDiskVisibility(bool value, bool updateViewPoint = true)
        {
            SetCameraBackgroundDiskVisibility(value, updateViewPoint);
        }

        /// <summary>
        /// Exposes the camera-specific title flag through the shared title interface.
        /// </summary>
        public bool IsTitleVisible => IsCameraTitleVisible;

        public void SetTitleVisibility(bool value, bool updateViewPoint = true)
        {
            SetCameraTitleVisibility(value, updateViewPoint);
        }
        #endregion
        
        #region Runtime Methods
        
        public override Guid ClusterIconId => ClusterImageId;

        public override IDictionary<Guid, ImageSource> DeviceIcons => CameraOemResourcesProvider.Instance.DeviceIcons.Value;
        /// <summary>
        /// Takes the first key of the OEM camera icon dictionary; First throws if that dictionary
        /// is empty.
        /// </summary>
        public override Guid DefaultDeviceIconId => CameraOemResourcesProvider.Instance.DeviceIcons.Value.First().Key;

        /// <summary>
        /// The cast throws if the datagram is not camera layer data. The flags are assigned before
        /// the base load so they are already set when base item loading runs; assigning them also
        /// goes through the setters and can mark the layer dirty.
        /// </summary>
        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            var camerasLayer = (CameraItemsLayerData)datagram;
            IsCameraBackgroundDiskVisible = camerasLayer.IsCameraBackgroundDiskVisible;
            IsCameraTitleVisible = camerasLayer.IsCameraTitleVisible;

            var result = await base.LoadAsync(datagram, context);
            return result;
        }

        public override object Save(UIContext context)
        {
            // Relies on the base Save creating camera layer data for this datagram type, then adds
            // the two flags on top of the base fields.
            var camerasLayer = (CameraItemsLayerData)base.Save(context);
            camerasLayer.IsCameraTitleVisible = IsCameraTitleVisible;
            camerasLayer.IsCameraBackgroundDiskVisible = IsCameraBackgroundDiskVisible;
            return camerasLayer;
        }

        public override void DeleteItems(IEnumerable<IMapItem> items, UIContext context)
        {
            DeleteDeviceMapItems<CameraMapItem, Camera>(items, context);
        }

        protected override Task<bool> LoadItemsAsync(UIContext context)
        {
            // Only cameras that have a position on the configured recorders are turned into map
            // items.
            var cameras = Model.ModelController.GetCamerasWithPosition(Model.ServerConfiguration.Recorders);
            var mapItemData = LoadDeviceMapItemsAsync<CameraMapItem, VideoOS.GisMapSharedData.DataContracts.Item.CameraMapItemData>(context, cameras);
            return mapItemData;
        }

        internal override void RollbackUnsavedData(MapLayerData datagram)
        {
            // The base rollback runs first, then the two flags are restored from the same
            // datagram.
            base.RollbackUnsavedData(datagram);
            var targetLayer = (CameraItemsLayerData)datagram;

            IsCameraBackgroundDiskVisible = targetLayer.IsCameraBackgroundDiskVisible;
            IsCameraTitleVisible = targetLayer.IsCameraTitleVisible;
        }

        #endregion Runtime Methods

        public void SetCameraBackgroundDiskVisibility(bool value, bool updateViewPoint = true)
        {
            IsCameraBackgroundDiskVisible = value;
        }

        public void SetCameraTitleVisibility(bool value, bool updateViewPoint = true)
        {
            IsCameraTitleVisible = value;
        }

        /// <summary>
        /// Resets outlines on every camera item in the layer; other item types are left untouched.
        /// </summary>
        public void ClearAllItemOutlines()
        {
            foreach (var cameraMapItem in Items.OfType<CameraMapItem>())
            {
                cameraMapItem.ItemOutlines = null;
            }
        }

        /// <summary>
        /// Assigns the outlines to the first camera item whose DeviceId matches and then stops. If
        /// no item matches, nothing changes.
        /// </summary>
        public void SetCameraItemOutlines(Guid deviceId, List<ItemOutline> itemOutlines)
        {
            foreach (var cameraMapItem in Items.OfType<CameraMapItem>())
            {
                if (cameraMapItem.DeviceId == deviceId)
                {
                    cameraMapItem.ItemOutlines = itemOutlines;
                    break;
                }
            }
        }
        
        /// <summary>
        /// The null checks run immediately because the method returns the Select directly instead
        /// of being an iterator. Item creation and postCreationAction are deferred: they run only
        /// when the result is enumerated, and again on each further enumeration, producing new
        /// items each time. Every item starts at the same gisPoint with the default icon.
        /// </summary>
        public virtual IEnumerable<CameraMapItem> ItemsFactory(
            [NotNull] IEnumerable<Guid> cameraDeviceIds,
            MapPoint gisPoint,
            [NotNull] Action<CameraMapItem> postCreationAction)
        {
            cameraDeviceIds.NullCheck(nameof(cameraDeviceIds));
            postCreationAction.NullCheck(nameof(postCreationAction));
            return cameraDeviceIds.Select(deviceId =>
            {
                var cameraMapItem = new CameraMapItem(this, gisPoint, DefaultDeviceIconId, deviceId);
                postCreationAction(cameraMapItem);
                return cameraMapItem;
            });
        }

        protected override (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems)
        {
            var productName = OemResourceController.Instance.ManagementClientProductName;
            // Picks the single or multi-selection wording, and the product name is inserted into
            // the message text with the current culture.
            var caption = multipleItems ? Strings.ItemDeleteCaption_RemoveCameraMultiSelection : Strings.ItemDeleteCaption_RemoveCamera;
            var text = multipleItems ? string.Format(CultureInfo.CurrentCulture, Strings.ItemDeleteText_MultipleCameras, productName) : string.Format(CultureInfo.CurrentCulture, Strings.ItemDeleteText_SingleCamera, productName);
            return (caption, text);
        }

        #region Context Menu Items
        public ICommand StartManualRecordingCommand { get; private set; }
        public ICommand StopManualRecordingCommand { get; private set; }
        public ICommand PreviewSelectedCamerasCommand { get; private set; }
        public ICommand SendToWindowCommand { get; private set; }

        /// <summary>
        /// Both manual-recording commands call SelectedItems.Single(), which throws unless exactly
        /// one item is selected. They also cast it to a camera item, so the menu must only offer
        /// them for a single camera selection.
        /// </summary>
        private void PrepareContextMenu()
        {
            AddResourceDictionary("resources/ContextMenu/CameraMapItemContextMenuItems.xaml");

            StartManualRecordingCommand = new DelegateCommand(
                _ =>
                {
                    Model.ModelController.StartManualRecording((CameraMapItem)SelectedItems.Single());
                });

            StopManualRecordingCommand = new DelegateCommand(
                _ =>
                {
                    Model.ModelController.StopManualRecording((CameraMapItem)SelectedItems.Single());
                });

            PreviewSelectedCamerasCommand = new DelegateCommand(
                _ =>
                {
                    Model.ModelController.ShowPreviewOfSelectedCameras();
                });

            // A null command parameter falls back to sending the selection to a floating window.
            // Any other parameter must be a SendToTargets value or the cast throws.
            SendToWindowCommand = new DelegateCommand(targetScreen =>
            {
                Model.ModelController.SendSelectedCameraToWindow(SelectedItems.OfType<CameraMapItem>(), (SendToTargets)(targetScreen ?? SendToTargets.FloatingWindow));
            });
        }

        /// <summary>
        /// Returns false unless exactly one item is selected. Otherwise it asks the manual
        /// recording manager for that camera's state and compares it with Started.
        /// </summary>
        public bool ManualRecordingStarted
        {
            get
            {
                if (!SingleSelection)
                    return false;
                var cmi = (CameraMapItem)SelectedItems.Single();
                return Model.ControllerManager.ApplicationController.ManualRecordingManager.GetManualRecordingState(cmi.DeviceId).State == ManualRecordingStateValue.Started;
            }
        }

        /// <summary>
        /// Also true when the selection is not a single item, because it simply negates the
        /// property above.
        /// </summary>
        public bool ManualRecordingNotStarted => !ManualRecordingStarted;

        /// <summary>
        /// Builds a new list on every read. It holds the main window and primary display (sent as
        /// FullScreen), then each active secondary display, then a new floating window. The fixed
        /// entries use SendToWindowCommand, while the secondary display items get their own
        /// command.
        /// </summary>
        public IEnumerable<Control> ContextMenuItemsSecondaryDisplays
        {
            get
            {
                var items = new List<MenuItem>();

                items.Add(CreateMenuItem(Strings.ContextMenu_MainWindow, "ContextMenu_CameraSendTo_MainWindow", SendToWindowCommand, SendToTargets.MainWindow));
                items.Add(CreateMenuItem(Strings.ContextMenu_PrimaryDisplay, "ContextMenu_CameraSendTo_PrimaryDisplay", SendToWindowCommand, SendToTargets.FullScreen));

                var activeSecondaryDisplayMenuItems = DynamicContextMenuBuilder.ActiveSecondaryDisplays.ToList();
                foreach (var item in activeSecondaryDisplayMenuItems)
                {
                    // Each read replaces the item's command and adds another
                    // SendToScreenMenuItemBehavior to it. The handler casts the command parameter
                    // to int.
                    item.Command = new DelegateCommand(SendSelectionToSecondaryDisplay);
                    var behavior = new SendToScreenMenuItemBehavior();
                    Interaction.GetBehaviors(item).Add(behavior);

                    items.Add(item);
                }

                items.Add(CreateMenuItem(Strings.ContextMenu_NewFloatingWindow, "ContextMenu_CameraSendTo_NewFloatingWindow", SendToWindowCommand, SendToTargets.FloatingWindow));

                return items;
            }
        }

        /// <summary>
        /// Creates a menu item bound to the given command and parameter and sets an automation id
        /// so UI automation can find the entry.
        /// </summary>
        private MenuItem CreateMenuItem(string header, string automationId, ICommand command, object commandParameter)
        {
            var menuItem = new MenuItem
            {
                Header = header,
                Command = command,
                CommandParameter = commandParameter
            };

            AutomationProperties.SetAutomationId(menuItem, automationId);

            return menuItem;
        }

        public IEnumerable<Control> ContextMenuSmartWallMenuItems
        {
            get
            {
                // New menu items are created on every read, and each one gets its own MonitorClick
                // subscription.
                List<SmartWallMenuItem> ret = new List<SmartWallMenuItem>();
                VideoWallManager videoWallManager = Model.ControllerManager.ApplicationController.VideoWallManager;
                if (videoWallManager.HasVideoWall)
                {
                    List<VideoWall> videoWalls = videoWallManager.GetVideoWalls();
                    foreach (VideoWall wall in videoWalls)
                    {
                        SmartWallMenuItem item = new SmartWallMenuItem();
                        item.Initialize(Model.ControllerManager, wall, true);
                        // A wall is listed only if initialization produced child items for it.
                        if (item.Items.Count > 0)
                        {
                            // Spaces in the wall name become underscores; for example "Lobby Wall"
                            // gives "ContextMenu_SmartWall_Lobby_Wall". A null name leaves only
                            // the prefix.
                            AutomationProperties.SetAutomationId(item, $"ContextMenu_SmartWall_{wall.Name?.Replace(" ", "_")}");
                            ret.Add(item);
                            item.MonitorClick += SendSelectionToSmartWall;
                        }
                    }
                }

                return ret;
            }
        }

        public string ContextMenuSendToSmartWallHeader =>
            string.Format(CultureInfo.CurrentCulture, Strings.ContextMenu_CameraSendToSmartWall, OemResourceController.Instance.SmartWallName);

        public bool ContextMenuSmartWallVisible
        {
            get
            {
                // Hidden in setup mode. The video wall check here goes through the static
                // Application controller manager, not the model's controller manager.
                return !Model.ModelController.IsApplicationInSetupMode && Application.Application.ControllerManager.ApplicationController.VideoWallManager.HasVideoWall;
            }
        }

        void SendSelectionToSecondaryDisplay(object arg)
        {
            // The parameter must be a boxed int; its value is passed on as a SendToTargets value.
            var targetScreen = (int)arg;
            Model.ModelController.SendSelectedCameraToWindow(SelectedItems.OfType<CameraMapItem>(), (SendToTargets)targetScreen);
        }

        /// <summary>
        /// Sends each selected camera to consecutive monitor slots starting at the clicked one. For
        /// example, clicking monitor 3 with three cameras selected fills slots 3, 4 and 5 of the
        /// same view.
        /// </summary>
        void SendSelectionToSmartWall(object sender, MonitorClickedEventArgs e)
        {
            List<CameraMapItem> selectedItems = SelectedItems.OfType<CameraMapItem>().ToList();
            if (selectedItems.Any())
            {
                for (int i = 0; i < selectedItems.Count; i++)
                {
                    Model.ModelController.SendSelectedCameraToSmartWall(selectedItems[i], e.View.Id, e.Number + i);
                }
            }
        }

        public override ContextMenuData GetContextMenuData(ISelectableMapItem clickedItem, List<ISelectableMapItem> selectedItems, Func<string, object> resourceLookup)
        {
            // Adds building-level visibility entries to the base menu data, using the
            // camera-specific caption.
            var data = base.GetContextMenuData(clickedItem, selectedItems, resourceLookup);

            return AddBuildingLevelContextMenuItems(Strings.ContextMenu_BuildingCameraVisibleOnLevels, clickedItem, data);
        }

        #endregion
    }
}
