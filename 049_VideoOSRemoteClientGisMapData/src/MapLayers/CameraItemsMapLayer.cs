/*
 * Holds the camera map items for a GIS map and keeps a buildings-aware spatial index used for
 * clustering. It also persists two display flags, background disk and title visibility, through
 * Save, LoadAsync and rollback. The index can only be built once this layer's items and the
 * model's buildings layer are both DataReady, so OnDoneLoadingItems either builds it at once or
 * waits for the buildings-layer-loaded event. Building is posted to the model dispatcher and
 * guarded by _isIndexing. Once an index exists, collection changes add user-created items to it
 * and raise ItemsChanged so consumers can refresh clusters.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    /// <summary>
    /// MapLayer displaying CameraItems.
    /// </summary>
    [Datagram(typeof(CameraItemsLayerData))]
    public class CameraItemsMapLayer : MapItemLayer, IFixedZOrderMapLayer, IIndexerHost, IDisposable
    {
        /// <summary>
        /// Created once in the constructor; all clustering, building membership queries and
        /// exclusion from clustering go through it.
        /// </summary>
        private readonly IBuildingsAwareIndexer _indexer;
        /// <summary>
        /// True while a build is queued or running on the dispatcher, so repeated TryBuildIndex
        /// calls do not queue a second build.
        /// </summary>
        private bool _isIndexing;
        private bool _isCameraBackgroundDiskVisible = true;
        private bool _isCameraTitleVisible = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">gis map model</param>
        public CameraItemsMapLayer(IGisMapModel model)
            : base(model, PredefinedLayerSeedIds.CameraLayerSeedId)
        {
            // Name is always resolved with en-US resources, while OverwrittenName uses the user's
            // current UI culture for display.
            Name = resources.Strings.ResourceManager.GetString("CameraItemsMapLayerName", new System.Globalization.CultureInfo("en-US"));
            OverwrittenName = resources.Strings.ResourceManager.GetString("CameraItemsMapLayerName", model.UiContext.CurrentUICulture);
            // Override RepositoryLoadState. CameraItems does not get loaded from the siteController.
            RepositoryLoadState = LoadStates.DataReady;
            // Built once per layer from the model's buildings controller; its content is only
            // created later by InitializeIndex in TryBuildIndex.
            _indexer = new BuildingsAwareIndexer(model.BuildingsController, 3, 21);

        }

        #region datafield CameraBackgroundDiskVisibility
        [Datafield]
        public bool IsCameraBackgroundDiskVisible
        {
            get
            {
                return _isCameraBackgroundDiskVisible;
            }
            set
            {
                // The |= keeps IsDirty true once any change is recorded, so a later assignment of
                // the same value cannot clear it; only an explicit IsDirty = false does.
                IsDirty |= SetProperty(ref _isCameraBackgroundDiskVisible, value);
            }
        }
        #endregion datafield CameraBackgroundDiskVisibility

        #region datafield CameraTitleVisibility
        [Datafield]
        public bool IsCameraTitleVisible
        {
            get
            {
                return _isCameraTitleVisible;
            }
            set
            {
                IsDirty |= SetProperty(ref _isCameraTitleVisible, value);
            }
        }

        #endregion datafield CameraTitleVisibility

        #region public methods

        /// <summary>Is true if layer lives in a building (i.e. different 3D behavior)</summary>
        public override bool IsBuildingAware => true;

        public IDictionary<Guid, ImageSource> CameraIcons
        {
            get { return resources.OemResourcesWrapper.CameraIcons; }
        }

        /// <summary>
        /// The default camera icon the list of client icons.
        /// </summary>
        public Guid DefaultIconId
        {
            get
            {
                // Takes the key of the first entry the icon dictionary enumerates; an empty
                // dictionary yields the default Guid.
                return resources.OemResourcesWrapper.CameraIcons.FirstOrDefault().Key;
            }
        }

        /// <summary>
        /// Check if camera device id is available in model's camera layer
        /// </summary>
        /// <param name="deviceId">camera device id</param>
        /// <returns>true or false</returns>
        public bool HasCamera(Guid deviceId)
        {


            // Linear scan over all items. Only CameraDeviceMapItem entries are compared, so other
            // camera item types never match.
            foreach (var item in Items)
            {
                var cameraDeviceItem = item as CameraDeviceMapItem;
                if (cameraDeviceItem != null && cameraDeviceItem.Camera.DeviceId == deviceId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Load gis map according to the underlying datagram.
        /// </summary>
        /// <param name="datagram">The underlying datagram.</param>
        /// <param name="context">current UI context.</param>
        /// <returns>true if the datagram was loaded successfully</returns>
        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            // The base load runs first, so the flags read from data below are applied on top of
            // whatever it restores.
            var result = await base.LoadAsync(datagram, context).ConfigureAwait(true);

            var data = datagram as CameraItemsLayerData;

            IsCameraBackgroundDiskVisible = data.IsCameraBackgroundDiskVisible;
            IsCameraTitleVisible = data.IsCameraTitleVisible;

            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            // Cleared last because the two setters above can set IsDirty; without this, a freshly
            // loaded layer would report unsaved changes.
            IsDirty = false;

            return result;
        }

        internal void ExcludeFromClustering(CameraMapItem cameraMapItem)
        {
            _indexer.ExcludeFromClustering(cameraMapItem);
        }

        internal override IEnumerable<PointMapItem> GetItemsInBuilding(IMapBuilding building)
        {
            return _indexer.GetItemsIn(building);
        }

        public override object Save(UIContext context)
        {
            // The base produces the datagram; this override only adds the two visibility flags to
            // it.
            CameraItemsLayerData data = base.Save(context) as CameraItemsLayerData;
            data.IsCameraTitleVisible = IsCameraTitleVisible;
            data.IsCameraBackgroundDiskVisible = IsCameraBackgroundDiskVisible;
            return data;
        }

        internal override void RollbackUnsavedData(MapLayerData datagram)
        {
            base.RollbackUnsavedData(datagram);
            // A hard cast, so a datagram of another type throws InvalidCastException rather than
            // yielding null.
            CameraItemsLayerData data = (CameraItemsLayerData)datagram;
            IsCameraBackgroundDiskVisible = data.IsCameraBackgroundDiskVisible;
            IsCameraTitleVisible = data.IsCameraTitleVisible;
        }

        /// <summary>
        /// Set camera background disk visibility to hide/show camera background behind current camera icons.
        /// </summary>
        /// <param name="value">new value for the IsCameraBackgroundDiskVisible property</param>
        /// <param name="updateViewPoint">not used</param>
        public void SetCameraBackgroundDiskVisiblity(bool value, bool updateViewPoint = true)
        {
            IsCameraBackgroundDiskVisible = value;
        }

        /// <summary>
        /// Set camera title visibility to hide/show camera title under camera icons.
        /// </summary>
        /// <param name="value">new value for the IsCameraTitleVisible property</param>
        /// <param name="updateViewPoint">not used</param>
        public void SetCameraTitleVisibility(bool value, bool updateViewPoint = true)
        {
            IsCameraTitleVisible = value;
        }

        public virtual IEnumerable<MapItem> ItemsFactory(IEnumerable<Guid> cameraDeviceIds, MapPoint gisPoint)
        {
            // Creates one CameraMapItem per id, all placed at gisPoint with the default icon; an
            // empty id list yields no items.
            return cameraDeviceIds.Select(
            deviceId => new CameraMapItem(this, gisPoint, DefaultIconId, deviceId));
        }

        public List<ClusterData> GetClusters(
          MapRectangle extent,
          double scale,
          List<IMapBuilding> buildingsInExtent,
          List<IMapBuilding> buildingsTooSmallToRender)
        {
            // Delegates entirely to the indexer, passing the extent, scale and both building lists
            // through unchanged.
            return _indexer.GetClusters(extent, scale, buildingsInExtent, buildingsTooSmallToRender);
        }

        internal void IncludeInClustering(CameraMapItem cameraMapItem)
        {
            _indexer.IncludeExcludedItem(cameraMapItem);
        }
        #endregion public methods

        /// <summary>
        /// A <see cref="IBuildingsAwareIndexer"/> to index and query <see cref="CameraMapItem"/>s for clusters.
        /// </summary>
        public IBuildingsAwareIndexer Indexer => _indexer;

        public event EventHandler ItemsChanged;

        protected override void OnDoneLoadingItems()
        {
            // Collection changes are only tracked from here on, after the initial items are in
            // place, so the loaded items do not go through the incremental path.
            Items.CollectionChanged += Items_CollectionChanged;
            // If the index can't be built yet, for example because the buildings layer is not
            // DataReady, the layer waits for the buildings-layer-loaded event instead.
            // TryBuildIndex re-checks every condition when that event fires.
            if (_indexer.HasIndex == false && CanBuildIndex())
            {
                TryBuildIndex();
            }
            else
            {
                Model.BuildingsController.OnBuildingsLayerLoaded += OnBuildingsControllerOnBuildingsLayerLoaded;
            }
        }

        private void OnBuildingsControllerOnBuildingsLayerLoaded(object sender, EventArgs e)
        {
            TryBuildIndex();
        }

        public void TryBuildIndex()
        {
            // Returns early if an index exists, a build is already queued, or CanBuildIndex fails,
            // so several triggers lead to at most one queued build at a time.
            if (_indexer.HasIndex || _isIndexing || CanBuildIndex() == false)
            {
                return;
            }

            _isIndexing = true;

            // The build runs later on the model's dispatcher; the caller returns immediately and
            // learns of completion through ItemsChanged.
            Model.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    // Only PointMapItem entries are indexed, together with the model's buildings.
                    _indexer.InitializeIndex(Items.OfType<PointMapItem>(), Model.Buildings);
                    OnItemsChanged();
                }
                catch (Exception ex)
                {
                    var message = FormattableString.Invariant($"Failed to initialize {_indexer.GetType().Namespace} for instance {GetType().Name}. Exception: {ex}.");
                    // Failures are logged, not rethrown, so ItemsChanged is not raised for a
                    // failed build.
                    Model.Logger.LogError(message);
                }
                finally
                {
                    // Reset in finally so a failed build does not block later attempts.
                    _isIndexing = false;
                }

            });
        }

        /// <summary>
        /// Requires a live model, no existing index, the buildings layer at DataReady, and this
        /// layer's items at DataReady. A null buildings layer fails the comparison.
        /// </summary>
        private bool CanBuildIndex() => Model.IsDisposed == false && _indexer.HasIndex == false && Model.BuildingsController.BuildingsLayer?.LoadState == LoadStates.DataReady && ItemsLoadState == LoadStates.DataReady;

        private void OnItemsChanged()
        {
            ItemsChanged?.Invoke(this, new EventArgs());
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes are ignored until the index exists, because InitializeIndex reads the whole
            // Items collection when it runs.
            if (_indexer.HasIndex == false)
            {
                return;
            }

            var itemsChanged = false;

            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                // Only items created by the user are added incrementally; items added with other
                // constructor actions, such as Loaded, are not indexed here.
                List<PointMapItem> itemsToAddToIndex = e.NewItems
                    .OfType<PointMapItem>()
                    .Where(item => item.ConstructorAction == MapItemConstructorActions.CreatedByUser)
                    .ToList();

                if (itemsToAddToIndex.Any())
                {
                    _indexer.AddItems(itemsToAddToIndex);
                    itemsChanged = true;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove
                     || e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Removals and resets only raise ItemsChanged and remove nothing from the indexer.
                // A Reset whose OldItems is null raises nothing.
                if (e.OldItems != null)
                {
                    itemsChanged = true;
                }
            }

            if (itemsChanged)
            {
                OnItemsChanged();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the buildings controller so its event no longer references this
                // layer, then disposes the indexer when it implements IDisposable.
                Model.BuildingsController.OnBuildingsLayerLoaded -= OnBuildingsControllerOnBuildingsLayerLoaded;
                (_indexer as IDisposable)?.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
