/*
 * Tracks which building on the GIS map is active and keeps the buildings layer's visibility, the
 * active-level events and server saves of buildings and levels in step. Activating a building
 * first deactivates the current one, which saves the map when it is dirty in setup mode, and then
 * loads the new building's levels if they are not loaded or failed to load. Adding, updating and
 * deleting levels runs on the model's TaskScheduler. The follow-up work that sets save states,
 * edits the level list and changes the selection runs on the synchronization context current when
 * the method was called. Apart from the null-argument checks, errors go to the model's error
 * reporting instead of being thrown.
 */
namespace VideoOS.RemoteClient.GisMapData.MapBuildings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using UI.Common.WPF.Properties.Annotations;
    using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
    
    using Common;
    using Common.Indexer;

    using GisMapSharedData.Constants;
    using GisMapSharedData.DataContracts.Building;

    using Interfaces;
    
    using MapItems;
    using MapLayers;

    public class MapBuildingsController :
        ViewModelBase
        , IMapBuildingsController
        , IDisposable
    {
        /// <summary>
        /// The only required dependency: the server clients, scheduler, UI context and error
        /// reporting all come through it.
        /// </summary>
        private readonly IGisMapModel _model;

        private IMapBuilding _activeBuilding;
        private IBuildingMapLayer _buildingsLayer;

        public MapBuildingsController([NotNull] IGisMapModel model, IBuildingsAwareIndexer buildingIndexer) : this(model)
        {
        }

        public MapBuildingsController([NotNull] IGisMapModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            _model = model;
        }

        public event EventHandler<VisibilityChangedEventArgs> ItemsVisibilityChanged;
        public event EventHandler<ActiveLevelChangedEventArgs> ActiveLevelChanged;

        public IGisMapModel Model => _model;
                
        /// <summary>
        /// Computed from the model controller on each read, so OnSetupModeChanged has to raise the
        /// change notification for bindings.
        /// </summary>
        public bool IsSetupMode => Model.ModelController.IsApplicationInSetupMode;

        /// <summary>
        /// Null until a layer is assigned; until then IsLayerVisible reads false and ignores
        /// writes.
        /// </summary>
        [CanBeNull]
        public IBuildingMapLayer BuildingsLayer
        {
            get => _buildingsLayer;
            set => SetProperty(ref _buildingsLayer, value);
        }
        
        public MapBuildingsCollection Buildings => Model.Buildings;

        public event EventHandler OnBuildingsLayerLoaded;


        /// <summary>
        /// The setter is private, so the value changes only through ActivateBuildingAsync and
        /// DeactivateActiveBuilding.
        /// </summary>
        public IMapBuilding ActiveBuilding
        {
            get => _activeBuilding;
            private set
            {
                var currentlyActiveBuilding = _activeBuilding;
                // The notifications below run only when SetProperty returns true.
                if (SetProperty(ref _activeBuilding, value))
                {
                    // Both the new and the previous building are told, so each can refresh its
                    // active-dependent state. The level event then carries the new building's
                    // selected level, or null after deactivation.
                    _activeBuilding?.OnIsActiveChanged();
                    if (currentlyActiveBuilding != null)
                    {
                        currentlyActiveBuilding.OnIsActiveChanged();
                    }
                    OnActiveLevelChanged(ActiveBuilding?.SelectedLevel);
                }
            }
        }

        /// <summary>
        /// Writing only takes effect, and only notifies, when a layer has been assigned.
        /// </summary>
        public bool IsLayerVisible
        {
            get => BuildingsLayer?.IsVisible ?? false;
            set
            {
                if (BuildingsLayer != null)
                {
                    BuildingsLayer.IsVisible = value;
                    OnPropertyChanged(nameof(IsLayerVisible));
                }
            }
        }

        public bool HasActiveBuilding => ActiveBuilding != null;

        public bool IsBuildingsEnabled => _model.ServerCapabilities.HasCapability(ServerCapabilities.Buildings, 1);

        /// <summary>
        /// Level changes on a building that is not active raise nothing, so ActiveLevelChanged only
        /// ever describes the active building.
        /// </summary>
        public void OnSelectedLevelChanged(MapBuilding building, MapLevel selectedLevel)
        {
            if (building.IsActive)
            {
                OnActiveLevelChanged(selectedLevel);
            }
        }

        /// <summary>
        /// Returns false when the layer is hidden or any step throws (the exception is reported
        /// first). Otherwise it returns true, including for a null building, which only deactivates
        /// the current one.
        /// </summary>
        public async Task<bool> ActivateBuildingAsync(IMapBuilding building)
        {
            try
            {
                if (!BuildingsLayer.IsVisible)
                {
                    return false;
                }

                // Deactivating first lets dirty setup-mode edits be saved before the building
                // loses active status; activating the building that is already active skips this.
                if (this.ActiveBuilding != building)
                {
                    DeactivateActiveBuilding();
                }

                ActiveBuilding = building;

                // Levels load on first activation and reload after a failure; any other load state
                // is left alone.
                if (_activeBuilding != null && (_activeBuilding.LevelsLoadState == LoadStates.NotLoaded
                    || _activeBuilding.LevelsLoadState == LoadStates.Faulted))
                {
                    await _activeBuilding.LoadLevelsAsync(_model.LoadTokenFactory(null), null);
                }
            }
            catch (Exception ex)
            {
                _model.ReportDataError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does nothing when the model is disposed or no building is active. In setup mode, a
        /// building that is dirty anywhere in its tree causes the whole map to be saved
        /// synchronously before the active building is cleared.
        /// </summary>
        public void DeactivateActiveBuilding()
        {
            try
            {
                if (Model.IsDisposed || ActiveBuilding == null)
                {
                    return;
                }

                if (Model.ModelController.IsApplicationInSetupMode)
                {
                    if (ActiveBuilding?.IsDirtyRecursive ?? false)
                    {
                        Model.SaveMap(Model.UiContext);
                    }
                }

                ActiveBuilding = null;
            }
            catch (Exception ex)
            {
                _model.ReportDataError(ex);
            }            
        }

        /// <summary>
        /// Requires a current synchronization context, because
        /// TaskScheduler.FromCurrentSynchronizationContext throws without one. The add runs on the
        /// model's scheduler, and the first continuation selects whatever AddLevelAsync returned
        /// unless the add failed. The second continuation reports any failure raised by that
        /// selection step.
        /// </summary>
        public Task AddLevelToBuildingAsync([NotNull] IMapBuilding building, [NotNull] MapLevel newLevel, UIContext context)
        {
            if (building == null) throw new ArgumentNullException(nameof(building));
            if (newLevel == null) throw new ArgumentNullException(nameof(newLevel));

            // StartNew with an async lambda returns an outer task, so it is unwrapped to complete
            // only when the add finishes.
            return Task.Factory.StartNew(async () => await building.AddLevelAsync(newLevel, context),
                CancellationToken.None, TaskCreationOptions.None, _model.TaskScheduler)
                    .Unwrap()
                    .ContinueWith(task =>
                    {
                        if (_model.ReportIfTaskFailed(task))
                            return;

                        building.SelectLevelBy(task.Result);

                    }, TaskScheduler.FromCurrentSynchronizationContext())
                    .ContinueWith(task => _model.ReportIfTaskFailed(task), TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Runs DoUpdateBuildingRecursive on the model's scheduler and skips it if the model is
        /// already disposed. The continuation on the caller's context records the outcome in the
        /// building's SaveState.
        /// </summary>
        private Task DoUpdateBuildingRecursiveAsync([NotNull] IMapBuilding building, [NotNull] IEnumerable<MapLevel> levels, UIContext context)
        {
            if (building == null) throw new ArgumentNullException(nameof(building));
            if (levels == null) throw new ArgumentNullException(nameof(levels));

            return Task.Factory.StartNew(
                () =>
                        {
                            if (_model.IsDisposed)
                            {
                                return;
                            }
                            DoUpdateBuildingRecursive(building, levels, context);
                        },
               CancellationToken.None, TaskCreationOptions.None, _model.TaskScheduler)
                .ContinueWith(
                    (task, dummy) =>
                        {
                            // The task's exception is an AggregateException, so the original error
                            // is its inner exception. A failure marks both the building and the
                            // whole model as Faulted.
                            if (task.IsFaulted)
                            {
                                ((MapBuilding)building).SaveState = SaveStates.Faulted;
                                Model.SaveState = SaveStates.Faulted;
                                Model.ReportDataError(task.Exception.InnerException);
                            }
                            else if (!task.IsCanceled)
                            {
                                ((MapBuilding)building).SaveState = SaveStates.Persisted;
                            }
                        },
                    TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Runs synchronously: it saves the building through Save(context) and sends it as a
        /// single-key UpdateBuildings request, then sends all dirty levels in one UpdateLevels
        /// request. Each response is passed to VersionHelper.ReportUnsupportedData under this type
        /// and an operation name.
        /// </summary>
        private void DoUpdateBuildingRecursive(IMapBuilding building, IEnumerable<MapLevel> levels, UIContext context)
        {
            // The use of ToArray force evaluation of the enumeration now.
            var buildingData = building.Save(context) as MapBuildingData;

            //Then, notify the server
            var bldngs = new GisMapSharedData.DataContracts.UpdateBuildingsParams { Keys = new[] { buildingData } };
            var bldngsResp = Model.BuildingClient.UpdateBuildings(bldngs);
            _model.VersionHelper.ReportUnsupportedData(GetType(), "UpdateBuildings", bldngsResp);

            // When no level is dirty, Keys is an empty array and UpdateLevels is still called.
            var levelParams = levels.Where(i => i.IsDirty).Select(i => (MapLevelData)i.Save(context)).ToArray();
            var data = new GisMapSharedData.DataContracts.UpdateLevelsParams { Keys = levelParams };

            var levelsResp = _model.BuildingClient.UpdateLevels(data);
            _model.VersionHelper.ReportUnsupportedData(GetType(), nameof(DoUpdateBuildingRecursiveAsync), levelsResp);
        }

        /// <summary>
        /// Being async void, the method returns to its caller at the first await, and the delete's
        /// outcome or exception is not returned to the caller.
        /// </summary>
        public async void DeleteBuildingAsync([CanBeNull] IMapBuilding buildingToDelete)
        {
            if (buildingToDelete == null)
            {
                return;
            }

            // Deactivating first saves dirty setup-mode edits and clears the active state before
            // the building is removed.
            if (buildingToDelete.IsActive)
            {
                DeactivateActiveBuilding();
            }

            await _model.ModelController.DeleteBuildingsAsync(new List<IMapBuilding> { buildingToDelete }, _model.UiContext);
        }

        public Task DeleteLevelsAsync([NotNull] IMapBuilding building, [NotNull] IEnumerable<MapLevel> levels, UIContext context = null)
        {
            if (building == null) throw new ArgumentNullException(nameof(building));
            if (levels == null) throw new ArgumentNullException(nameof(levels));

            var cts = new CancellationTokenSource();

            // Captured before the task starts so the selection can be restored later. For example,
            // with levels A, B and C and B selected, deleting B keeps index 1, and
            // SelectLevelBy(1) is called after B has been removed.
            var selectedLevelIndex = building.Levels.IndexOf(building.SelectedLevel);

            // Compares by Id rather than by reference; the null-conditional keeps a building with
            // no selected level from throwing.
            var deletingSelectedLevel = levels.Any(i => i.Id == building.SelectedLevel?.Id);

            return Task.Factory.StartNew(
                () =>
                {
                    ((MapBuilding)building).SaveState = SaveStates.Saving;

                    // The use of ToArray forces evaluation of the enumeration now.
                    var keys = levels.Select(x => x.Id).ToArray();

                    var levelsData = new GisMapSharedData.DataContracts.DeleteLevelsParams { Keys = keys };

                    Model.BuildingClient.DeleteLevels(levelsData);
                    // Returns the level objects themselves, not their keys, so the continuation
                    // removes those same instances.
                    return levels;
                },
               cts.Token, TaskCreationOptions.None, _model.TaskScheduler)
                .ContinueWith(
                    (task, dummy) =>
                    {
                        if (task.IsFaulted)
                        {
                            ((MapBuilding)building).SaveState = SaveStates.Faulted;
                            Model.SaveState = SaveStates.Faulted;
                            Model.ReportDataError(task.Exception.InnerException);
                        }
                        else if (!task.IsCanceled)
                        {
                            ((MapBuilding)building).SaveState = SaveStates.Persisted;
                            // Levels are removed from the building and disposed only after the
                            // server delete has succeeded.
                            task.Result.ForEach(level =>
                            {
                                building.Levels.Remove(level);
                                (level as IDisposable)?.Dispose();
                            });
                            // ActiveLevelChanged is raised with null through the model's
                            // BuildingsController before any new level is selected.
                            _model.BuildingsController.OnActiveLevelChanged(null);
                            if (deletingSelectedLevel)
                            {
                                building.SelectLevelBy(selectedLevelIndex);
                            }
                        }
                    },
                    TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// IsSetupMode is computed from the model, so raising its change notification is all that
        /// is needed.
        /// </summary>
        public void OnSetupModeChanged(bool isEnteringSetup)
        {
            OnPropertyChanged(nameof(IsSetupMode));
        }

        protected virtual void OnItemsVisibilityChanged(IEnumerable<MapItem> items)
            => ItemsVisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(items));

        public void OnActiveLevelChanged([CanBeNull] MapLevel level)
            => ActiveLevelChanged?.Invoke(this, new ActiveLevelChangedEventArgs(level));

        /// <summary>
        /// Forwards to OnBuildingsLayerLoaded handlers when called.
        /// </summary>
        public void BuildingsLayerLoaded()
        {
            OnBuildingsLayerLoaded?.Invoke(this, EventArgs.Empty);           
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
