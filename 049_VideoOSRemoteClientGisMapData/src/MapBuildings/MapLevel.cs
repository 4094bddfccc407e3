/*
 * Represents one building level, holding its map items, its name and note, and the layers loaded
 * for it. Load and Save convert the level to and from MapLevelData. Saved item ids that the
 * building does not know are kept, so they are written back and can be adopted later. Selecting
 * the level starts a lazy, unawaited layer load and shows the level's layers, and deselecting
 * hides them. IsDirty is raised by the Name and Note setters and cleared by Load and Save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapBuildings
{
    [Datagram(typeof(MapLevelData))]
    [DebuggerDisplay("{Name} dirty:{IsDirty} selected:{IsSelected}")]
    public class MapLevel : ViewModelBase, IMapLevel, IMapItemsContainer, IPersistableAsync, IPersistable, IDisposable
    {
        public MapLevel([NotNull] IMapBuilding building)
            : this(building, null)
        {}

        /// <summary>
        /// Name goes through its setter, which raises IsDirty when a non-null name is given, so
        /// IsDirty is reset at the end. For example, new MapLevel(b, "Ground") starts clean. Each
        /// new level gets a fresh Id, which Load replaces with the saved one.
        /// </summary>
        public MapLevel([NotNull]  IMapBuilding building, string name = null)
        {
            building.NullCheck(nameof(building));
            Items = new MapItemsCollectionWithIdSupport(this);
            Building = building;
            Model = Building.Model;

            Name = name;
            Id = Guid.NewGuid();
            LayersLoadState = LoadStates.Init;

            EndEditCommand = new DelegateCommand(EndEdit);
            CancelEditCommand = new DelegateCommand(CancelEdit);

            IsDirty = false;
        }

       #region fields

        /// <summary>
        /// Holds saved item entries whose ids matched no building item during Load, keyed by id.
        /// Save writes them back, and TryTurnUnknownToLevelItem moves one into Items once a
        /// matching item appears.
        /// </summary>
        private readonly Dictionary<Guid, BuildingMapItemData> _unknownDataMapItems = new Dictionary<Guid, BuildingMapItemData>();

        private string _name; 
        private string _note;
        private bool _isSelected; 
        private bool _isEditingName; 
        private string _rollbackValueLevelName;
        private bool _isDefaultLevel; 
        private bool _disposed;
        #endregion

        #region commands

        /// <summary>
        /// Makes this level the selected level of its building
        /// </summary>
        public void Select()
        {
            Building.SelectedLevel = this;
        }

        public DelegateCommand EndEditCommand { get; private set; }
        public DelegateCommand CancelEditCommand { get; private set; }

        #endregion
        #region properties

        [NotNull]
        public IGisMapModel Model { get; private set; }

        [NotNull]
        public IMapBuilding Building { get; private set; }

        [Datafield]
        public Guid Id { get; private set; }

        [Datafield]
        public string Name
        {
            get { return _name; }
            // IsDirty rises only when the value actually changes. It then stays set until Load or
            // Save clears it, even if the old value is later restored.
            set { IsDirty |= SetProperty(ref _name, value); }
        }

        [Datafield]
        public string Note
        {
            get { return _note; }
            set { IsDirty |= SetProperty(ref _note, value); }
        }

        [NotNull]
        [Datafield]
        public MapItemsCollectionWithIdSupport Items { get; }

        [Datafield]
        [NotNull]
        public ObservableCollection<MapLayer> Layers { get; } = new ObservableCollection<MapLayer>();

        public bool IsDirty { get; set; }

        public LoadStates LayersLoadState { get; private set; }

        /// <summary>
        /// The lock and the token source are both static, so every MapLevel shares them. Changing
        /// the selection of any level cancels and replaces the one shared source.
        /// </summary>
        private static readonly object _layerLoadTokenLock = new object();

        [NotNull]
        private static CancellationTokenSource _layerLoadToken = new CancellationTokenSource();

        public bool IsSelected
        {
            get=> _isSelected;
            internal set
            {
                // Setting the same value again returns here, so it neither restarts loading nor
                // changes layer visibility.
                if (!SetProperty(ref _isSelected, value)) return;

                StopLoadLayers();

                if (IsSelected)
                {
                    //lazy load first time or if previously failed
                    if (LayersLoadState == LoadStates.Init || LayersLoadState == LoadStates.Faulted)
                    {
#pragma warning disable 4014
                        // This call is not awaited. A failure is reported by LoadLayersAsync
                        // itself and leaves the state Faulted, so the next selection retries the
                        // load.
                        LoadLayersAsync(Model.UiContext); 
#pragma warning restore 4014
                    }
                }

                // This switches only the layers already in Layers. Layers that finish loading
                // later take the IsSelected value when they are added.
                Layers.ForEach(i=> i.IsVisible = IsSelected);
            }
        }

        private void StopLoadLayers()
        {
            _layerLoadToken.Cancel();
            lock (_layerLoadTokenLock)
            {
                _layerLoadToken.Dispose();
                _layerLoadToken = new CancellationTokenSource();
            }
        }

        public bool IsDefaultLevel
        {
            get=> _isDefaultLevel;
            internal set=> SetProperty(ref _isDefaultLevel, value);
        }

        public bool IsEditingName
        {
            get=> _isEditingName;

            set
            {
                if (!SetProperty(ref _isEditingName, value)) return;
                // The name is captured only when editing begins. Turning editing off keeps the
                // previous value, so CancelEdit can still read it.
                _rollbackValueLevelName = _isEditingName ? Name : _rollbackValueLevelName;
            }
        }

        public Version Version => GisMapModel.ModelVersion;

        /// <summary>
        /// Unknown properties, does not intend to be changed by the client.
        /// </summary>
        public DataProperty[] UnknownData { get; protected set; }
        #endregion

        #region IPersistable

        public bool Load(object datagram, UIContext context)
        {
            if (datagram == null)
            {
                throw new ArgumentNullException(nameof(datagram));
            }
            
            var data = datagram as MapLevelData;
            if (data == null)
            {
                throw new ArgumentNullException(nameof(datagram), "Datagram expected to be of type MapLevelData");
            }

            //Load the datagram
            Id = data.Id;
            // These setters raise IsDirty, and the reset at the end of Load clears it, so a
            // freshly loaded level is clean.
            Name = data.Name;
            Note = data.Note;

            //Load level map items
            Items.Clear();
            // Building items are indexed by id here; ToDictionary throws if two building items
            // share an id.
            var allBuildingsItems = Building.GetAllItems().ToDictionary(i => i.Id, i => i);
            foreach (var buildItem in data.MapItems)
            {
                // For example, saved ids A and B with only A in the building puts A in Items and
                // remembers B as unknown.
                if (allBuildingsItems.ContainsKey(buildItem.Id))
                {
                    //Recreate map items from item ids of saved level
                    Items.Add(allBuildingsItems[buildItem.Id]);
                        //Only the items added to Items is considered part of level
                    continue;
                }
                //Remember item ids that we do not know - maybe the client is upgrading into a new version 
                _unknownDataMapItems[buildItem.Id] = buildItem;
            }
            UnknownData = data.UnknownData;
            //Loading completed
            IsDirty = false;
            return true;
        }

        /// <summary>
        /// Called when an new MapItem is created on the map.
        /// If the MapItem's id already exists in level's item list it is added it to the level.
        /// </summary>
        internal void TryTurnUnknownToLevelItem(DrarivelMapItem item)
        {
            if (Items.Contains(item))
            {
                return;
            }

            // Only ids remembered as unknown during Load are adopted; any other new item stays
            // outside the level.
            if (!_unknownDataMapItems.ContainsKey(item.Id))
            {
                return;
            }

            // IsDirty is saved and restored around the add, so adopting an item from saved data
            // does not count as an unsaved change.
            var oldIsDirty = IsDirty;
            Items.Add(item); //A known Id, add it to the level so the item is considered part of it.
            IsDirty = oldIsDirty;
            _unknownDataMapItems.Remove(item.Id); //already added, not needed anymore
        }

        public async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            // Load runs synchronously on the caller, and Task.FromResult only wraps its result, so
            // nothing here yields.
            bool loaded = await Task.FromResult(Load(datagram, context));
            return loaded;
        }

        public async Task LoadLayersAsync(UIContext context)
        {
            try
            {
                // Layers is emptied before fetching, so a retry after a failure starts from an
                // empty list.
                LayersLoadState = LoadStates.Init;
                Layers.Clear();

                LayersLoadState = LoadStates.Fetching;
                var dataParams = new GetLayersByLevelParams { Key = Id };
                var res = await Model.BuildingClient.GetLayersByLevelAsync(dataParams);
                // Building layers are placed after the model's existing layers. With 5 layers
                // already in the model, server orders 0 and 1 become positions 5 and 6.
                var orderBase = Model.Layers.Count;

                // Each async lambda returns a task, and all of them are awaited before DataReady is
                // set, so exceptions inside the lambda are caught by this try block.
                await Task.WhenAll(res.Layers.OrderBy(i => i.Order).Select(async layerData =>
                {
                    // Layers load concurrently, so Layers.Add inside LoadBackgroundLayerAsync
                    // happens in completion order rather than in Order.
                    var buildingLayer = await LoadBackgroundLayerAsync(context, layerData);
                    if (buildingLayer == null)
                    {
                        return;
                    }

                    ((ILevelBoundMapEntity)buildingLayer).Level = this;
                    Model.AddLayers(context, new List<LayerPlacement> {new LayerPlacement {Layer = buildingLayer, Position = layerData.Order + orderBase, PlacementType = LayerPlacementType.Building}});
                    // Each layer takes IsSelected as it is when that layer finishes loading, which
                    // matches what the IsSelected setter applies to layers already present.
                    buildingLayer.IsVisible = IsSelected;
                }));

                LayersLoadState = LoadStates.DataReady;

                if (!res.Layers.Any())
                {
                    // Got no layers from server.
                    await Task.Delay(250); // Wait a moment in case the model is being replaced.

                    if (Model.IsDisposed) // Verify that this request is still current.
                    {
                        return;
                    }

                    // Refresh the mapping UI.
                    ForceUiRefresh();
                }
            }
            catch (Exception e)
            {
                // Faulted lets the next selection of this level retry the load. The error is
                // reported and then rethrown to whoever awaits.
                LayersLoadState = LoadStates.Faulted;
                Model.ReportDataError(e);

                throw;
            }
        }

        private void ForceUiRefresh()
        {
            // This re-announces the building's currently selected level, which need not be this
            // one, so the map UI redraws.
            Model.BuildingsController.OnActiveLevelChanged(Building.SelectedLevel);
        }

        [CanBeNull]
        private async Task<MapLayer> LoadBackgroundLayerAsync(UIContext context, MapLayerData layerData)
        {
            // The factory picks the MapLayer type from the datagram. Data that the candidate
            // rejects yields null and is never loaded.
            var candidate = DatagramClassFactory<MapLayerData, MapLayer>.CreateFrom(layerData, context, Model);
            if (!candidate.IsValid(layerData))
            {
                return null;
            }

            await candidate.LoadAsync(layerData, context);

            Layers.Add(candidate);
          
            return candidate;
        }

        public object Save(UIContext context)
        {
            var index = Building.Levels.IndexOf(this);
            // A level not yet in Building.Levels is ordered after the existing ones. With 3 levels
            // and no match, Order becomes 3.
            index = index == -1 ? Building.Levels.Count : index;

            //Collect item Ids for this level
            var buildingMapItemDatas = Items
                .Select(i => new BuildingMapItemData {Id = i.Id}).Concat(_unknownDataMapItems.Values).GroupBy(x=>x.Id).Select(x=>x.First()); //a few broken files had duplicated ids somehow, do not crash on them

            // Known items come before unknown entries in the concatenation, so when an id appears
            // in both, the known item's entry is the one kept.
            var buildingMapItemData = buildingMapItemDatas.ToArray();

            var ret = new MapLevelData
          {
              Id = Id,
              BuildingId = Building.Id,
              Name = Name,
              Order = index,
              Note = Note,
              MapItems = buildingMapItemData
          };

            IsDirty = false;
            return ret;
        }

        internal void OffLoadLayers()
        {
            // Layers are removed from the model, then disposed and dropped here. Resetting the
            // state to Init makes the next selection load them again.
            Model.Layers?.RemoveRange(Layers, NotifyCollectionChangedAction.Remove);
            Layers.ForEach(l => l.Dispose());
            Layers.Clear();
            LayersLoadState = LoadStates.Init;
        }
        #endregion

        #region commands


        private void CancelEdit(object obj)
        {
            // Restoring the name goes through the Name setter, so IsDirty stays raised if the
            // edited name had differed.
            Name = _rollbackValueLevelName;
            IsEditingName = false;
        }

        private void EndEdit(object obj)
        {
            IsEditingName = false;
        }

        #endregion

        #region IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the first disposing call clears Items; later calls return at the check
                // above.
                _disposed = true;
                Items.Clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }

}
