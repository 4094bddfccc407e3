using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapItems.ViewZones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones
{
    /// <summary>
    ///     Layer containing camera view zone items.
    /// </summary>
    [Datagram(typeof(ViewZoneItemsLayerData))]
    public class ViewZoneItemsMapLayer : MapItemLayer
    {
        /// <summary>
        /// Guards Dispose so the camera layer handler is removed at most once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewZoneItemsMapLayer"/> class.
        /// </summary>
        /// <param name="model">
        ///     An <see cref="IGisMapModel"/> implementation to connect the layer to.
        /// </param>
        public ViewZoneItemsMapLayer([NotNull] IGisMapModel model)
            : base(model, PredefinedLayerSeedIds.ViewZoneLayerSeedId)
        {
            // Name is always resolved with the en-US culture so it does not depend on the user's
            // language, while OverwrittenName below follows the current UI culture.
            Name = Strings.ResourceManager.GetString("ViewZoneItemsMapLayerName", new CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("ViewZoneItemsMapLayerName", model.UiContext.CurrentUICulture);
            // The repository step is marked ready at construction because the items are built in
            // LoadItemsAsync rather than read from a repository.
            RepositoryLoadState = LoadStates.DataReady; //Data is loaded when processing the message
        }

        /// <summary>
        ///     Loads data and flags the internal state as ready.
        /// </summary>
        /// <param name="datagram">
        ///     An instance of <see cref="ViewZoneItemsLayerData"/>.
        /// </param>
        /// <param name="context">
        ///     An implementation of an <see cref="UIContext"/>.
        /// </param>
        /// <returns>
        ///     <value>True</value> if loading was succesful, otherwise <value>false</value>.
        /// </returns>
        public override async Task<bool> LoadAsync([NotNull] object datagram, UIContext context)
        {
            // Only null is rejected; a datagram of another type becomes null through the cast
            // below and is passed on to the base load as null.
            datagram.NullCheck(nameof(datagram));

            var specificDatagram = datagram as ViewZoneItemsLayerData;

            // The base load runs first so the item collections exist before the state flags below
            // are set.
            var result = await base.LoadAsync(specificDatagram, context);

            LoadState = LoadStates.DataReady;

            // Child states are checked after the load so the layer state reflects the items just
            // created.
            CheckChildrenState();
            // Building the items marks the layer dirty; it is reset here so a fresh load does not
            // count as an unsaved change.
            IsDirty = false;

            return result;
        }

        /// <summary>
        /// Load the map item itself on top of the empty collection objects ctreated by the base Load().
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        protected override Task<bool> LoadItemsAsync(UIContext context)
        {
            // One view zone item is created per camera that has a position; cameras without a
            // position get no view zone.
            var cameras = Model.ModelController.GetCamerasWithPosition(Model.ServerConfiguration.Recorders);
            // A snapshot of every item in the model, used to bind each new view zone to the item
            // it depends on.
            var existingItems = Model.GetItems().ToList();
            Items.AddRange(cameras.Select(camItem =>
            {
                var item = new ViewZoneMapItem(this, MapItemConstructorActions.CreatedAutomatically);
                // The view zone is tied to its camera only through DependsOnId, which holds the
                // camera's device id.
                var datagram = new ViewZoneMapItemData { DependsOnId = camItem.DeviceId };
                item.Load(datagram, context);
                // Binding happens before the item is added to the snapshot, so a view zone is
                // never bound to itself.
                BindDependentItem(item, existingItems);
                // Later view zones in the same pass can find the ones created earlier in this
                // loop.
                existingItems.Add(item);
                return item;
            }));

            return Task.FromResult(true);
        }

        /// <summary>
        /// Gets a value indicating whether the layer is visible.
        /// </summary>
        public override bool IsVisible => IsCameraLayerVisible && base.IsVisible;

        /// <summary>
        ///     Gets a value indicating whether the <see cref="MapLayer"/> is visible.
        /// </summary>
        public bool IsVisibleBase => base.IsVisible;

        /// <summary>
        /// Resolves initial dependency to CameraMapLayer.
        /// </summary>
        public void ResolveCameraLayerDependency()
        {
            // The listener must be attached before the notification, so later camera layer
            // visibility changes also reach this layer.
            AddCameraMapLayerEventListener();
            // Raised once here because the derived IsVisible depends on the camera layer, which
            // may have become visible before the listener existed.
            OnPropertyChanged(nameof(IsVisible));
        }

        private void AddCameraMapLayerEventListener()
        {
            CameraMapLayer.PropertyChanged += CameraMapLayer_PropertyChanged;
        }

        private void RemoveCameraMapLayerEventListener()
        {
            var layer = Model.Layers.OfType<CameraItemsMapLayer>().FirstOrDefault();
            if (layer != null)
            {
                layer.PropertyChanged -= CameraMapLayer_PropertyChanged;
            }
        }

        private void CameraMapLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only camera layer visibility affects this layer; other camera layer property changes
            // are ignored.
            if (e.PropertyName == nameof(IsVisible))
            {
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the camera layer is visible.
        /// </summary>
        public bool IsCameraLayerVisible
        {
            get
            {
                // FirstOrDefault lets this return false when there is no camera layer, instead of
                // throwing like CameraMapLayer.
                var layer = Model.Layers.OfType<CameraItemsMapLayer>().FirstOrDefault();
                return (layer != null && layer.IsVisible);
            }
        }

        /// <summary>
        /// Gets the camera layer.
        /// </summary>
        public CameraItemsMapLayer CameraMapLayer
        {
            get
            {
                // First throws when the model has no camera layer, so adding the listener requires
                // one to be present.
                return Model.Layers.OfType<CameraItemsMapLayer>().First();
            }
        }

        /// <summary>
        /// Releases all resources used by this <see cref="ViewZoneItemsMapLayer"/>.
        /// </summary>
        /// <param name="disposing">
        ///     <value>True</value> if managed objects should be disposed; otherwise <value>false</value>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Nothing is released on the finalizer path or on a second call.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // The handler is removed before base disposal; otherwise the camera layer would keep
            // this layer alive and keep raising its IsVisible.
            RemoveCameraMapLayerEventListener();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Items factory method which converts the supplied IEnumerable of CameraMapItem into IEnumerable of ViewZoneMapItem.
        /// </summary>
        /// <param name="dependableItems"></param>
        /// <returns></returns>
        public virtual IEnumerable<IMapItem> ItemsFactory(IEnumerable<CameraMapItem> dependableItems)
        {
            return dependableItems
                .Select(cam => new ViewZoneMapItem(this, cam.DeviceId));
        }

        /// <summary>
        /// Gets the delete map item caption and text used in this layer.
        /// The caption and text used by the DeleteMapItemsInternal method in MapLayer help class.
        /// This layer does not support this delete functionality and it throws as not supported exception therefore.
        /// </summary>
        /// <param name="multipleItems">A bool value to indicate single or multiple items to be used for caption and text.</param>
        /// <returns></returns>
        protected override (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems)
        {
            // Delete is not offered for view zones, so any request for delete captions throws.
            throw new System.NotSupportedException($"The '{GetType()}' does not support deletion of items");
        }
    }
}
