/*
 * Shows a camera on the map. The item takes its Camera from the server configuration by device id,
 * gives the base device item the camera's GIS point and icon, and writes position and icon changes
 * back through the server command controller. View zones added to Dependencies become the active
 * view zone, and their ViewDirection changes are raised again as this item's ViewDirection.
 * Editing has a general edit mode and an in-place view zone mode; the in-place mode is only
 * entered when a view zone is active and the interaction state is normal or add-new-device. The
 * live preview and drag commands act on all selected cameras of the layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

using Microsoft.Extensions.Logging;

using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.PTZ;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.ViewZones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ClientAPI;
using VideoOS.Shared.Gis;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Cameras
{
    [Datagram(typeof(CameraDeviceMapItemData))]
    [DebuggerDisplay("{Name} IsSelected:{IsSelected}")]
    public class CameraMapItem : DeviceMapItem, IDeletableMapItem, IDependable
    {
        private ViewZoneMapItem _activeViewZone;
        private bool _isViewZoneEditMode;
        private bool _disposed;

        public Camera Camera { get; private set; }

        /// <summary>
        /// These overrides dereference Camera directly, so Camera must already be set by the
        /// device-id constructor or by Load.
        /// </summary>
        protected override MapPoint DeviceGisPoint => (MapPoint)Camera.GisPoint;
        protected override IDictionary<Guid, ImageSource> DeviceIcons => CameraOemResourcesProvider.Instance.DeviceIcons.Value;
        protected override int DeviceIconIndex => Camera.Icon;
        protected override Guid DeviceIconId => GetDeviceIcon(DeviceIconIndex);

        private readonly ObservableCollection<IMapItem> _dependencies = new ObservableCollection<IMapItem>();

        public CameraMapItem(
            [NotNull] IMapLayer hostLayer,
            MapItemConstructorActions constructorAction)
            : base(hostLayer, constructorAction)
        {
            Initialize();
        }

        public CameraMapItem(
            [NotNull] IMapLayer hostLayer,
            MapPoint position,
            Guid iconId,
            Guid deviceId)
            : base(hostLayer, position, iconId, deviceId)
        {
            // If the camera is not in the configuration, the name falls back to a localized
            // unspecified-camera title and the note to empty; assigning _name avoids the Name
            // setter, which discards every value.
            Camera = Layer.Model.ServerConfiguration.GetCamera(deviceId);
            _name = Camera?.Name ?? Strings.CameraTitleUnspecifiedCamera;
            Note = Camera?.Description ?? string.Empty;

            Initialize();
            
        }

        private void Initialize()
        {
            // Subscribed in both constructors; Close removes the subscription.
            _dependencies.CollectionChanged += DependenciesOnCollectionChanged;
            InitializeCommands();
        }

        public override string Name
        {
            get => base.Name;
            // The assigned value is discarded and the item reports that a camera name cannot be
            // edited.
            set => this.ReportNameCouldNotBeEdited<Camera>();
        }

        public override void OnSelect(SelectionOptions selectionOptions)
        {
            base.OnSelect(selectionOptions);
            // Only a plain single selection, not one added to an existing selection, moves the
            // hotspot to this camera; the camera is looked up again by DeviceId and skipped if it
            // is not found.
            if (selectionOptions.SelectionType == SelectionType.SingleItem &&
                !selectionOptions.AddToExistingSelection)
            {
                var camera = Layer.Model.ServerConfiguration.GetCamera(DeviceId);
                if (camera != null)
                {
                    Model.Workroom.HotspotController.UpdateHotspotCamera(camera);
                }
            }
        }

        public bool IsInPlaceEditMode
        {
            get => IsViewZoneEditMode;
            set
            {
                // Turning the mode on takes effect only with an active view zone in the normal or
                // add-new-device state, otherwise the mode stays off; turning it off always works.
                if (value != IsViewZoneEditMode)
                {
                    if (value)
                    {
                        IsViewZoneEditMode = _activeViewZone != null
                            && (Layer.Model.InteractionStateController.ActiveInteractionState == InteractionState.IsNormalState
                            || Layer.Model.InteractionStateController.ActiveInteractionState == InteractionState.IsAddNewDeviceState);
                    }
                    else
                    {
                        IsViewZoneEditMode = false;
                    }
                }
            }
        }

        public virtual string CameraName => Name;
        
        #region Properties

        public bool IsViewZoneEditMode
        {
            get => _isViewZoneEditMode;
            private set { SetProperty(ref _isViewZoneEditMode, value); }
        }

        [Datafield]
        public ViewZoneMapItem ActiveViewZone
        {
            get => _activeViewZone;
            set
            {
                // ViewDirection comes from the active zone, so changing the zone raises
                // ViewDirection's notification; no notification is raised for ActiveViewZone
                // itself.
                _activeViewZone = value;
                OnPropertyChanged(nameof(ViewDirection));
            }
        }
        
        public double ViewDirection
        {
            // Reads 0 when no view zone is active.
            get => ActiveViewZone != null ? ActiveViewZone.ViewDirection : 0;
        }
        #endregion

        #region IEditableMapItem

        public override bool BeginEdit(MapItemEditContext context)
        {            
            // Items created by the user and entering setup mode go to in-place view zone editing;
            // loaded items stay out of edit mode and return false; default and user-requested
            // contexts use general edit mode; any other value throws.
            switch (context)
            {
                case MapItemEditContext.InstanceCreatedByUser:
                {
                    IsInPlaceEditMode = true;
                    return true;
                }
                case MapItemEditContext.InstanceLoaded:
                    return false;
                
                case MapItemEditContext.Default:
                case MapItemEditContext.UserRequested:
                {
                    IsEditMode = true;
                    return true;
                }
                case MapItemEditContext.EnterSetupMode:
                {
                    IsInPlaceEditMode = true;
                    return true;
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(context), context, null);
            }
        }

        public override void EndEdit()
        {
            // Clears both modes, whichever one was entered.
            IsEditMode = false;
            IsInPlaceEditMode = false;
        }

        #endregion

        public override bool CanSelect => true;

        public override bool Load(object datagram, UIContext context)
        {
            // Only the datagram's device id is used: it selects the Camera, and the base loads
            // data that GetDeviceMapItemData builds from that camera.
            CameraMapItemData mapItemData = (CameraMapItemData)datagram;
            Camera = Layer.Model.ServerConfiguration.GetCamera(mapItemData.DeviceId);
            var data = GetDeviceMapItemData<CameraMapItemData>(Camera);
            
            var result = base.Load(data, context);
            return result;
        }

        public async Task DeleteAsync(UIContext context)
        {
            await DeleteAsync<Camera>(context).ConfigureAwait(false);
        }

        #region MOVE

        protected override Task<bool> UpdateDevicePositionAsync(MapPoint position)
        {         
            // The position is converted to a GisPoint, and the call can be cancelled through the
            // UI context token.
            return Layer.Model.ControllerManager.ServerCommandController.UpdateCameraPositionAsync(Camera.DeviceId,(GisPoint)position,Layer.Model.UiContext.Token);
        }

        protected override void UpdateDeviceGisPoint(MapPoint position)
        {
            Camera.UpdateGisPoint((GisPoint)position);        
        }

        protected override Task<bool> UpdateDeviceIconAsync(int iconIndex)
        {
            return Layer.Model.ControllerManager.ServerCommandController.UpdateCameraIconAsync(Camera.DeviceId,iconIndex,Layer.Model.UiContext.Token);
        }

        protected override void UpdateIcon(int iconIndex)
        {
            Camera.UpdateIcon(iconIndex);
        }

        #endregion
        
        public override object Save(UIContext context)
        {      
            // The position and icon updates run one after the other on a thread pool task while
            // the caller blocks; the whole wait runs inside ExecuteAndHandleException.
            ExecuteAndHandleException(() =>
                 {
                     // Blocking ok due to MouseUp and our choice to wait for the outcome (feedback) to the user.
                     Task.Run(async () =>
                     {
                          await this.UpdateDevicePositionAsync<Camera>().ConfigureAwait(false);
                          await this.UpdateDeviceIconAsync<Camera>().ConfigureAwait(false);
                     }).Wait();
                 });
            IsDirty = false;

            // The returned datagram carries the Camera object together with the map item fields.
            var data = new CameraDeviceMapItemData
            {
                Camera = Camera,
                Id = Id,
                DeviceId = DeviceId,
                LayerId = Layer.Id,
                IconId = IconId,
                Position = (VideoOS.GisMapSharedData.DataContracts.Position)Position,
                Name = Name,
                Note = Note
            };

            return data;
        }

        public override Guid IconId
        {
            get => base.IconId;
            set
            {
                base.IconId = value;
                // Changing the icon id also refreshes IconImage from the device icon lookup.
                IconImage = GetDeviceIcon(base.IconId);
            }
        }
        public override async Task ForceActivateAsync()
        {
            await base.ForceActivateAsync();
            // The predicate passed after base activation accepts only camera layers.
            await ForceActivateDeviceIfAsync(layer => layer is CameraItemsMapLayer);
        }

        protected override void EnsureDeviceLayerIsVisible()
        {
            // The cast requires the host layer to be a CameraItemsMapLayer; the layer is shown
            // together with camera titles and background disks.
            var cameraLayer = (CameraItemsMapLayer)Layer;
            cameraLayer.IsVisible = true;
            cameraLayer.IsCameraTitleVisible = true;
            cameraLayer.IsCameraBackgroundDiskVisible = true;
        }
        #region Implementation of IDependable
        
        public ObservableCollection<IMapItem> Dependencies => _dependencies;

        private void DependenciesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            switch (notifyCollectionChangedEventArgs.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    // Removed view zones are unsubscribed so they stop forwarding changes;
                    // ActiveViewZone is left unchanged.
                    foreach (var item in notifyCollectionChangedEventArgs.OldItems)
                    {
                        if (item is ViewZoneMapItem viewZone)
                        {
                            viewZone.PropertyChanged -= DependentItem_PropertyChanged;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Add:
                    // Each added view zone becomes active in turn, so when several are added at
                    // once the last one wins; other actions, such as Replace or Reset, are not
                    // handled.
                    notifyCollectionChangedEventArgs.NewItems.OfType<ViewZoneMapItem>().ForEach(viewZone =>
                    {
                        ActiveViewZone = viewZone;
                        viewZone.PropertyChanged += DependentItem_PropertyChanged;
                    });
                    break;
            }
        }

        private void DependentItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only ViewDirection changes are raised again, under the same name, so bindings to
            // this item's ViewDirection update.
            if (sender is ViewZoneMapItem && e.PropertyName == nameof(ViewZoneMapItem.ViewDirection))
                OnPropertyChanged(e.PropertyName);
        }


        #endregion Implementation of IDependable

        public override void Close()
        {
            _dependencies.CollectionChanged -= DependenciesOnCollectionChanged;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Runs once and only on the disposing path; Close detaches the collection handler
            // before the dependencies are cleared.
            if(_disposed || !disposing)
            {
                return;
            }
            _disposed = true;
            Close();
            _dependencies.Clear();
            base.Dispose(disposing);
        }

        #region Commands
        
        public DelegateCommand ShowLiveStreamCommand { get; private set; }

        public DelegateCommand ItemDragStartCommand { get; private set; }

        private void InitializeCommands()
        {
            ShowLiveStreamCommand = new DelegateCommand(ShowLiveStream);
            ItemDragStartCommand = new DelegateCommand(ItemDragStart);
        }

        private void ShowLiveStream(object arg)
        {
            // Previews all selected cameras, not only this item.
            Layer.Model.ModelController.ShowPreviewOfSelectedCameras();
        }

        private void ItemDragStart(object context)
        {
            // The drag context must be a DependencyObject, and the drag carries every selected
            // camera on the layer.
            Layer.Model.ModelController.StartCameraDrag((DependencyObject)context, Layer.SelectedItems.OfType<CameraMapItem>());
        }

        #endregion    
    }
}
