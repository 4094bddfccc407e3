using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.UI.Common.WPF.ObservableCollections;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapBuildings
{
    [DebuggerDisplay("type:{GetType().Name} name:{Name}")]
    [Datagram(typeof(MapBuildingData))]
    public class MapBuilding : ViewModelBase, IMapBuilding, IMapItemsContainer, IDisposable
    {
        #region Notify Pattern

        [NotNull] private readonly BulkObservableCollection<MapLevel> _levels = new BulkObservableCollection<MapLevel>();

        #endregion Notify Pattern
        
        private int _loadLevelsInProgress;
        internal bool LevelsChanged { get; set; }
        private string _name;
        private string _note;
        private MapPolygon _outline;
        private bool _isDirty;

        #region Events

        public event EventHandler IsActiveChanged;
        public event EventHandler<EventArgs> OutlineChanged;
        public event EventHandler LevelsLoaded; // To notify masters about level reloads

        #endregion
        internal MapBuilding([NotNull] IBuildingMapLayer layer, [CanBeNull] CameraItemsMapLayer camLayer = null)
        {
            layer.NullCheck();
            Layer = layer;
            Model = Layer.Model;
            Id = Guid.NewGuid();
            LevelsLoadState = LoadStates.Init;
            LoadState = LoadStates.Init;
            SaveState = SaveStates.Unknown;
            Items = new MapItemsCollectionWithIdSupport(this);
            _levels.CollectionChanged += _levels_CollectionChanged;
        }

        private void _levels_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A Move means the order has changed and must be saved with UpdateLevelsOrderAsync.
            // Any other add does not set this flag.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            {
                LevelsChanged = true;
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                // When the default or selected level is removed from the collection, the reference
                // is cleared so it never points outside Levels. Clearing the default this way goes
                // through the setter and marks the building dirty.
                if (e.OldItems.Contains(DefaultLevel))
                    DefaultLevel = null;
                if (e.OldItems.Contains(SelectedLevel))
                    SelectedLevel = null;
            }
            else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                DefaultLevel = null;
                SelectedLevel = null;
            }
        }

        public MapBuilding([NotNull] IBuildingMapLayer layer) : this(layer,null)
        {
        }

        [NotNull] public IMapBuildingsController Host => Model.BuildingsController;
        [NotNull] public IGisMapModel Model { get; }
        [NotNull] public IBuildingMapLayer Layer { get; }

        #region Child Items

        [NotNull] public MapItemsCollectionWithIdSupport Items { get; } // Does contain Mapitem.Id support

        #endregion

        #region Property: Levels

        /// <summary>
        /// Top to Bottom. Must apply load filter when using this collection. Use <see cref="LoadLevelsAsync"/> to control that.
        /// </summary>
        public BulkObservableCollection<MapLevel> Levels => _levels;

        #endregion

        #region Property: DefaultLevel

        [CanBeNull] private MapLevel _defaultLevel;
        private Guid _defaultLevelId;

        /// <summary>
        /// Returns / Sets the default level for the building.
        /// </summary>
        /// <remarks>The value must belong to the <see cref="Levels"/> collection.</remarks>
        [CanBeNull]
        public MapLevel DefaultLevel
        {
            get => _defaultLevel;
            set
            {
                if (SetDefaultLevel(value))
                    IsDirty = true;
            }
        }

        private bool SetDefaultLevel(MapLevel mapLevel)
        {
            // Null is allowed and clears the default. Any non-null level must already be in
            // Levels.
            if (Levels == null || mapLevel != null && !Levels.Contains(mapLevel))
                throw new ArgumentException("The value must belong to the Levels collection or be null.", nameof(DefaultLevel));
            bool changed = false;
            var previousDefault = _defaultLevel;
            if (SetProperty(ref _defaultLevel, mapLevel, nameof(DefaultLevel))) // In case Levels collection is changed
            {
                changed = true;
                _defaultLevelId = mapLevel?.Id ?? Guid.Empty;
                // IsDefaultLevel is moved from the previous level to the new one, so at most one
                // level carries the flag.
                if (previousDefault != null)
                    previousDefault.IsDefaultLevel = false;

                if (_defaultLevel != null)
                    _defaultLevel.IsDefaultLevel = true;
            }
            return changed;
        }

        #endregion

        #region Property: SelectedLevel

        [CanBeNull] private MapLevel _selectedLevel;

        /// <summary>
        /// Sets the selected level. Unlike most other entity types, the selection value belongs to the building entity itself and not the model 
        /// controller. The reason is that selection is Up-Down, i.e. selecting an item changes building properties (the level). 
        /// Also, a selected level always stay selected until it is deselected by a user action.
        /// </summary>
        [CanBeNull]
        public MapLevel SelectedLevel
        {
            get => _selectedLevel;
            set
            {
                // A level not in Levels is ignored without an exception, unlike DefaultLevel.
                if (value != null && !Levels.Contains(value)) // e.g. when the building is deleted
                    return;

                var oldSelection = _selectedLevel;
                // Must run before the selection changes, while the old level is still known.
                // Nothing is deselected when the new value is null or is the same level.
                DeSelectItemsOnPreviousSelectedLevel(oldSelection, value);

                if (SetProperty(ref _selectedLevel, value))
                {
                    // update levels
                    if (_selectedLevel != null)
                        _selectedLevel.IsSelected = true;
                    if (oldSelection != null)
                        oldSelection.IsSelected = false;
                    // The host is notified only when the selection actually changes.
                    Host.OnSelectedLevelChanged(this, SelectedLevel);
                }
            }
        }

        #endregion

        #region Property: IsActive

        public bool IsActive => this == Host.ActiveBuilding;

        #endregion

        #region Property: Id

        [Datafield] public Guid Id { get; private set; }

        #endregion Id

        #region Property: Name

        [Datafield]
        public string Name
        {
            get => _name;
            // The "|=" keeps the building dirty once it is dirty. Setting an equal value does not
            // clear the flag.
            set => IsDirty |= SetProperty(ref _name, value);
        }

        #endregion

        #region Property: Note

        [Datafield]
        public string Note
        {
            get => _note;
            set => IsDirty |= SetProperty(ref _note, value);
        }

        #endregion

        #region Property: Outline

        [Datafield]
        public MapPolygon Outline
        {
            get => _outline;
            set
            {
                // The outline is checked as a geography before it is stored, so an invalid polygon
                // throws and the current outline stays unchanged. A null value throws when
                // OuterRing is read.
                var outline = IndexUtil.CreateGeography(value.OuterRing.Select(p => p.ToMapPoint().ToPoint()));
                if (IndexUtil.IsInvalidOutline(outline))
                    throw new ArgumentException("The polygon is invalid for a building outline.", nameof(Outline));

                IsDirty |= SetProperty(ref _outline, value);
            }
        }

        #endregion

        #region Property: Is Dirty

        /// <summary>
        /// Gets/Sets a value indicating whether the building element is sufficiently modified 
        /// since last fetch/save to warrant a save operation. A "save" operation may involve 
        /// saving of the child elements too.        /// </summary>
        public bool IsDirty
        {
            get => _isDirty;
            set => _isDirty = value;
        }

        public bool IsDirtyRecursive => IsDirty || LevelsChanged || Levels.Any(i => i.IsDirty);

        #endregion

        #region Property: LastFetchException

        /// <summary>
        /// Get/Set operation, involving the <see cref="VideoOS.RemoteClient.GisMapData.MapLayers.Building.MapBuildingsMapLayer.LoadState"/> member.
        /// </summary>
        /// <remarks>Set to <c>null</c> after a successful fetch or save.</remarks>
        [CanBeNull]
        public Exception LastFetchException
        {
            get => _lastFetchException;
            // Marshalled to the dispatcher because loads can finish off the UI thread.
            protected internal set => Model.Dispatcher.InvokeOrCall(() =>SetProperty(ref _lastFetchException, value));
        }

        [CanBeNull] private Exception _lastFetchException;
        public LoadStates LoadState { get; protected set; }
        public SaveStates SaveState { get; internal set; }

        private LoadStates _levelsLoadState;
        public LoadStates LevelsLoadState
        {
            get => _levelsLoadState; 
            private set => SetProperty(ref _levelsLoadState, value);
        }

        protected internal virtual void CheckChildrenState()
        {
            Model.Dispatcher.InvokeOrCall(() =>
            {
                if (LoadState == LoadStates.Faulted || LevelsLoadState == LoadStates.Faulted)
                {
                    Model.OnChildLoadStateChanged(LoadStates.Faulted, true);
                    Model.ReportDataError(LastFetchException);
                }
                else if (LoadState == LoadStates.DataReady && LevelsLoadState == LoadStates.DataReady)
                {
                    Model.OnChildLoadStateChanged(LoadStates.DataReady, true);
                }
            });
        }
        #endregion Property: LastFetchException
        public Version Version => GisMapModel.ModelVersion;
        public DataProperty[] UnknownData { get; protected set; }

        public void OnIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, new EventArgs());

            // Free some memory for old levels
            if (!IsActive)
            {
                // Only the selected level keeps its layers when the building becomes inactive. All
                // other levels unload theirs.
                Levels.Where(l => !l.IsSelected).ForEach(
                    l =>
                        {
                            l.OffLoadLayers();
                        });
            }
        }
        public void OnEditPointMoveDone()
        {
            OutlineChanged?.Invoke(this, new EventArgs());
        }

        protected void OnLevelsLoaded()
        {
            LevelsLoaded?.Invoke(this, new EventArgs());
        }

        public class OutlineChangedEventArgs : EventArgs
        {
            public List<IPointMapItem> Items { get; }
            public OutlineChangedEventArgs(List<IPointMapItem> items)
            {
                Items = items;
            }
        }
        // Indicates if outline fits withing the 'size' or exceeds width or height
        // size is the size of on-screen element (visible area)
        public bool IsOutlineLargerThan(Size size)
        {
            var onscreen = Outline.GetBounds().ToRect();
            return onscreen.Width > size.Width || onscreen.Height > size.Height;
        }

        // Takes onScreenExtent and applies a factor to it
        public Size VisibleExtentForPreviewLevelLoad(Rect onScreenExtent)
        {
            return new Size(
                onScreenExtent.Width * ClientApplicationConfiguration.SmartMap_BuildingPreviewLevelLoadVisibleExtent,
                onScreenExtent.Height * ClientApplicationConfiguration.SmartMap_BuildingPreviewLevelLoadVisibleExtent);
        }

        #region Datagram handling

        public virtual bool Load([NotNull] object datagram, UIContext context)
        {
            if (datagram == null) throw new ArgumentNullException(nameof(datagram));
            var buildingData = datagram as MapBuildingData;
            if (buildingData == null)
                throw new ArgumentNullException(nameof(datagram), $"Datagram expected to be of type {nameof(MapBuildingData)}");
            Id = buildingData.Id;
            Name = buildingData.Name;
            Note = buildingData.Note;
            // Assigning through the properties marks the building dirty, so IsDirty is reset to
            // false at the end of this method.
            Outline = buildingData.Outline == null ? default(MapPolygon) : (MapPolygon)buildingData.Outline;
            _defaultLevelId = buildingData.DefaultLevelId;
            // Clears the levels and restores _defaultLevelId afterwards only through
            // LoadLevelsAsync, which matches on this id.
            ResetLevels();
            SelectedLevel = null;
            UnknownData = buildingData.UnknownData;
            LoadState = LoadStates.DataReady;
            IsDirty = false;
            return true;
        }

        private void ResetLevels()
        {
            Model.Dispatcher.InvokeOrCall(() =>
            {
                DefaultLevel = null;
                Levels.Clear();
                // Runs on the dispatcher because Levels is bound to the UI. The default level is
                // cleared first, while the collection still contains it.
                LevelsLoadState = LoadStates.Init;
                LevelsChanged = false;
            });
        }

        public virtual async Task<bool> LoadAsync([NotNull] object datagram, UIContext context)
        {
            return await Task.FromResult(Load(datagram, context));
        }

        public virtual object Save(UIContext context)
        {
            var result = new MapBuildingData
            {
                Id = Id,
                MapId = Model.Id,
                Name = Name,
                Note = Note,
                DefaultLevelId = DefaultLevel?.Id ?? Guid.Empty,
                Outline = Outline.ToPolygon(),
                Order = 0,
                UnknownData = UnknownData,
            };
            IsDirty = false;
            return result;
        }

        #endregion datagram handling

        private int NextLevelNumber
        {
            get
            {
                // With no levels, numbering starts from the count of adds in progress, so the
                // first level added to an empty building is named "1", because the counter was
                // already incremented.
                if (!Levels.Any()) return _countAddLevelsInProgress;

                var maxNumber = Levels.Max(i =>
                {
                    int number = 0;
                    return int.TryParse(i.Name, NumberStyles.Integer, CultureInfo.CurrentCulture, out number)
                                               ? number
                                               : 0;
                });

                // Takes the larger of the level count and the highest numeric level name, then
                // adds the number of adds still running. For example, three levels named "1", "2"
                // and "7", with one add in progress, give Math.Max(3, 7) + 1 = 8. Names that do
                // not parse count as 0.
                return Math.Max(Levels.Count, maxNumber) + _countAddLevelsInProgress;
            }
        }

        [CanBeNull] private MapLevelData[] _persistedLevelsDatagram;

        /*
         * When the method is called without a list, it will load all levels by calling the server.
         * If the method is called with a list, it will not call the server, and the provided list is given instead.
         *
         * It is assumed that the number of levels does not exceed what the client can handle.
         */

        public async Task LoadLevelsAsync([NotNull] UIContext context, MapLevelData[] levelsData = null)
        {
            // Because we make async calls, we have to run the calls sequentially. 
            if (!Layer.Model.LoadLayersCompleted || !Layer.Model.Indexer.HasBuilding(this))
                return;
            // A second call while levels are already loaded (and no explicit list is given), or
            // while another load holds the flag, only re-raises LevelsLoaded and returns. The flag
            // goes 0 to 1 atomically, so only one load runs at a time; the finally block below
            // releases it.
            if (Levels.Any() && levelsData == null ||  Interlocked.CompareExchange(ref _loadLevelsInProgress, 1, 0) > 0)
            {
                OnLevelsLoaded();
                return; // Already loaded or another load is in progress. Too complicated to better it, wait for other thread to finish.
            }
            // linear executioner
            try
            {
                var doFetch = false;
                try
                {
                    var levelExceptions = new List<Exception>();
                    if (levelsData == null)
                    {
                        ResetLevels();
                        LevelsLoadState = LoadStates.Fetching;
                        doFetch = true;
                        var response = await Model.BuildingClient.GetLevelsByBuildingAsync(new GetLevelsByBuildingParams{ Key = Id });
                        levelsData = response.Levels;
                    }
                    var levels = levelsData
                                 .Where(i => !(i is IUnknownClassData))
                                 .OrderBy(x => x.Order)
                                 .Select(levelData =>
                                 {
                                     try
                                     {
                                         var mapLevel = DatagramClassFactory<MapLevelData, MapLevel>.CreateFrom(levelData, context, this);
                                         if (!mapLevel.Load(levelData, context))
                                             throw new ApplicationException(
                                                 "Failed to load data from datagram. Datagram: " + levelData);
                                         return mapLevel;
                                     }
                                     catch (Exception e)
                                     {
                                         // A bad level marks the whole levels load as Faulted but
                                         // is skipped, and the remaining levels still load.
                                         LevelsLoadState = LoadStates.Faulted;
                                         levelExceptions.Add(e);
                                     }
                                     // On failure, log exceptions and skip the level. We don't want to fail the whole load for a level with dirty data in it.
                                     return null;
                                 })
                                 .Where(i => i != null)
                                 .ToList();

                    // With fewer than two levels they are added one at a time. With more, a single
                    // Reset notification is raised, and the Reset handler clears DefaultLevel and
                    // SelectedLevel. Both are set again below.
                    if (levels.Count < 2) 
                        levels.ForEach(i => Levels.Add(i));
                    else
                        Levels.AddRange(levels, System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
                    LevelsChanged = false;


                    _persistedLevelsDatagram = UpdateDatagramWith(_persistedLevelsDatagram, levelsData);
                    LevelsLoadState = LoadStates.DataReady;
                    // Uses SetDefaultLevel rather than the property so that restoring the stored
                    // default does not mark the building dirty. If no loaded level has the stored
                    // id, the default becomes null.
                    SetDefaultLevel(Levels.FirstOrDefault(i => i.Id == _defaultLevelId));
                    // Only a fresh fetch from the server picks an initial selection. Adding a
                    // level keeps the current selection.
                    if (doFetch)
                    {
                        SelectedLevel = DefaultLevel ?? Levels.FirstOrDefault();
                    }

                    // Per-level failures are reported together as one AggregateException, after
                    // the good levels are in place.
                    if (levelExceptions.Any())
                        LastFetchException = new AggregateException(levelExceptions);
                    OnLevelsLoaded();
                }
                catch (Exception ex)
                {
                    LevelsLoadState = LoadStates.Faulted;
                    LastFetchException = ex;
                }
            }
            finally
            {
                // Runs only when the CompareExchange above took the flag, because the early return
                // sits before this try block, so the counter goes back to 0 and the next load can
                // start.
                Interlocked.Decrement(ref _loadLevelsInProgress);
            }

            // Runs after the load flag is released, whether the load succeeded or failed. It
            // reports the combined building and levels state to the model.
            CheckChildrenState();
        }

        private MapLevelData[] UpdateDatagramWith(MapLevelData[] target, MapLevelData[] source)
        {
            // With nothing persisted yet, the source sorted by Order becomes the whole snapshot.
            if (target == null || target.Length == 0)
            {
                return source.OrderBy(i => i.Order).ToArray();
            }

            // In principle, we already have the latest versions of the levels in the source array
            var cleanTarget = target.Where(i => source.All(j => i.Id != j.Id)).Select(i => i);
            var result = cleanTarget.Concat(source).OrderBy(i => i.Order).ToArray();
            return result;
        }

        #region Property: Level

        public async Task<Guid> AddLevelAsync([NotNull] MapLevel newLevel, UIContext context)
        {
            if (newLevel == null) throw new ArgumentNullException(nameof(newLevel));
            SaveState = SaveStates.Saving;
            try
            {
                // Incremented before NextLevelNumber is read, so two adds running at once see
                // different counts and get different numbers. The finally block always undoes it,
                // even when the add fails.
                Interlocked.Increment(ref _countAddLevelsInProgress);
                if (newLevel.Name == null)
                    newLevel.Name = string.Format(CultureInfo.CurrentCulture, "{0}", NextLevelNumber);

                var wcfItem = (MapLevelData)newLevel.Save(context);
                var param = new AddLevelParams() { Key = wcfItem };
                var result = Model.BuildingClient.AddLevel(param);

                Model.VersionHelper.ReportUnsupportedData(GetType(), nameof(AddLevelAsync), result);

                SaveState = SaveStates.Persisted;
                // Passing the saved datagram skips the server fetch. Because a list is given, the
                // "already loaded" early return does not apply, and the new level is appended to
                // the existing ones without a reset.
                await LoadLevelsAsync(context, new[] { wcfItem });
                return wcfItem.Id;
            }
            catch (Exception e)
            {
                SaveState = SaveStates.Faulted;
                Model.ReportDataError(e);
                throw;
            }
            finally
            {
                Interlocked.Decrement(ref _countAddLevelsInProgress);
            }
        }

        private int _countAddLevelsInProgress;

        #endregion

        /// <summary>
        /// Updated the ordinary numbers of the levels on server. Does not load levels again, which is quite expensive. Instead we update the current members.
        /// <remarks>This operation can be expensive - we scan all levels to find which one we need to update and then we save it into a datagram.</remarks>
        /// </summary>
        public async Task UpdateLevelsOrderAsync(UIContext context)
        {
            var param = new ReorderLevelsParams {Keys = MakeReorderLevelsData(context)};
            if (!param.Keys.Any())
                return;
            SaveState = SaveStates.Saving;
            await Model.BuildingClient.ReorderLevelsAsync(param);
            LevelsChanged = false;               
            _persistedLevelsDatagram = UpdateDatagramWith(_persistedLevelsDatagram, param.Keys);
            SaveState = SaveStates.Persisted;
        }

        #region Level Selection

        public void SelectLevelBy(Guid levelId)
        {
            Model.Dispatcher.InvokeOrCall(() => SelectedLevel = Levels.FirstOrDefault(x => x.Id == levelId));
        }

        public void SelectLevelBy(int index)
        {
            Model.Dispatcher.InvokeOrCall(() =>
            {
                // An index past the end is clamped to the last level. Negative indices, or an
                // empty list, select nothing.
                index = Math.Min(index, Levels.Count - 1);
                if (index >= 0 && index < Levels.Count)
                    SelectedLevel = Levels[index];
            });
        }
        #endregion Level Selection

        private void DeSelectItemsOnPreviousSelectedLevel(MapLevel oldSelection, MapLevel newSelection)
        {
            if (oldSelection != null && newSelection != null && !ReferenceEquals(oldSelection, newSelection))
            {
                foreach (var mapItem in oldSelection.Items)
                {
                    var pointItem = mapItem as IPointMapItem;
                    if (pointItem != null)
                    {
                        if (pointItem.IsSelected)
                            Host.Model.ModelController.DeselectMapItem(pointItem);
                    }
                }
            }
        }

        #region for saving

        internal virtual MapLevelData[] MakeReorderLevelsData(UIContext context)
        {
            // Compares each current level with the persisted datagram at the same position, up to
            // the shorter of the two lengths. Only levels whose id differs from the one stored at
            // that position are saved and sent. For example, persisted [A,B,C] and current [A,C,B]
            // give datagrams for C and B.
            var result = Levels.Take(Math.Min(Levels.Count, _persistedLevelsDatagram?.Length ?? 0))
                               .Select((i, pos) =>
                               {
                                   // A matching id at this position means the level is considered
                                   // in place, so it is not sent.
                                   if (i.Id == _persistedLevelsDatagram[pos].Id)
                                       return null; // We consider all lower indices to be in order

                                   var itemData = (MapLevelData)i.Save(context);
                                   return itemData;
                               }).Where(i => i != null).ToArray();
            // The persisted datagram is replaced by only the changed levels.
            // UpdateLevelsOrderAsync then merges these back with UpdateDatagramWith.
            _persistedLevelsDatagram = result;
            return result;
        }

        /// <summary>
        /// Returns all items added to the building. It does not return points/shapes added to the building via indexers acting on parent layers.
        /// <remarks>
        /// USE ONLY in some special situations, like when we want to delete the building, then the infrastructure must remove all shapes/points that are
        /// geospatially in the building
        /// After calling this you should consider calling Dispose() on this building.
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IPointMapItem> GetAllItems()
        {
            // Indexers are deduplicated so that layers sharing one indexer do not return the same
            // items twice. Layers without an indexer are asked directly.
            var indexers = Model.Layers.Where(l => l.IsBuildingAware).ToList();
            
            var buildingIndexers =
                indexers.OfType<IIndexerHost>()
                        .Select(i => i.Indexer)
                        .Distinct()
                        .SelectMany((i) => i.GetItemsIn(this));
            var notAwareOfBuilding = 
                indexers.Where(i => !(i is IIndexerHost))
                        .SelectMany((i) => i.GetItemsInBuilding(this));
            // Both sequences are lazy, and the order of the results is not defined.
            return notAwareOfBuilding.Concat((buildingIndexers)).AsParallel();
        }

        #endregion for saving

        #region Disposable

        #region Dispose pattern

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            // Disposes only once. Notifications are suppressed before the clear so that the Reset
            // handler does not run on a disposed building.
            if (!disposing || _disposed) return;
            _disposed = true;
            // Any IDisposable Members should be disposed of here.
            Levels.ForEach(i => i.Dispose());
            Levels.SuppressNotifications(true);
            Levels.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable pattern

        #endregion Disposable

    }
}
