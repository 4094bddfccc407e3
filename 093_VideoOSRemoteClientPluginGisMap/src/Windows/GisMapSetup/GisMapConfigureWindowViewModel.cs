/*
 * Backs the map configuration window: it builds editable lists of the map model's custom layers
 * and buildings, tracks which entries were edited or marked for deletion, and writes those changes
 * back to the model on save. LoadContent fills both lists once, at construction. The
 * CollectionChanged handlers and NotifyPropertyChange keep CanSave and the Save command's enabled
 * state current. ApplyConfiguration then deletes layers, updates names and visibility, reorders
 * the remaining custom layers, deletes buildings and saves the map, in that order. The window must
 * assign CloseAction before Save or Cancel runs, because both invoke it directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup.CustomLayers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

using Application = System.Windows.Application;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup
{
    using Application = System.Windows.Application;
    internal class GisMapConfigureWindowViewModel : ViewModelBase, IViewModel, IDisposable
    {
        private readonly int _helpId = 49;
        private IGisMapModel _gisMapModel;
        private bool _disposed = false;

        internal GisMapConfigureWindowViewModel([NotNull] IGisMapModel gisMapModel, IProgress<string> progress = null)
        {
            if(gisMapModel == null)
            {
                throw new ArgumentNullException(nameof(gisMapModel));
            }
            _gisMapModel = gisMapModel;

            HelpCommand = new DelegateCommand((_) =>
            {
                DoHelp();
            });
            SaveCommand = new DelegateCommand((src) =>
            {
                DoSave(src);
            }, ((src) => { return CanSave; }));
            CancelCommand = new DelegateCommand((src) =>
            {
                DoCancel(src);
            });

            LoadContent();
        }

        public DelegateCommand HelpCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand CancelCommand { get; }
        public System.Action CloseAction { get; set; }

        /// <summary>
        /// True when any layer or building entry is edited or marked for deletion; two empty lists
        /// give false.
        /// </summary>
        public bool CanSave => CustomLayers.Any(i => i.IsDirty || i.IsDeleted) || Buildings.Any(i => i.IsDirty || i.IsDeleted);

        [NotNull]
        public ObservableCollection<DragListData> CustomLayers
        {
            get => customLayers;
            set 
            {
                if (value == customLayers)
                {
                    return;
                }

                // The CollectionChanged subscription moves from the old collection to the new one,
                // so only the current collection marks its items dirty. Assigning the same
                // instance returns early and leaves the subscription as it is.
                customLayers.CollectionChanged -= CustomLayers_CollectionChanged;
                customLayers = value;
                customLayers.CollectionChanged += CustomLayers_CollectionChanged;
            }
        }

        [NotNull]
        public ObservableCollection<DragListData> Buildings
        {
            get => buildings;
            set
            {
                if (buildings == value)
                {
                    return;
                }

                buildings.CollectionChanged -= Buildings_CollectionChanged;
                buildings = value;
                buildings.CollectionChanged += Buildings_CollectionChanged;
            }
        }

        [NotNull]
        private ObservableCollection<DragListData> customLayers = new ObservableCollection<DragListData>();
        
        private ObservableCollection<DragListData> buildings = new ObservableCollection<DragListData>();

        /// <summary>
        /// Both collections are filled before they are assigned through the setters, so building
        /// them raises no handled CollectionChanged event and marks nothing dirty. Custom layers
        /// are inserted at index 0, so the list shows them in reverse model order: model layers A,
        /// B, C appear as C, B, A, and ApplyConfiguration reverses them back before it works on
        /// them.
        /// </summary>
        private void LoadContent()
        {
            #region Load CustomLayers
            var computedCustomLayers = new ObservableCollection<DragListData>();

            foreach (var layer in ModelCustomLayers)
            {
                computedCustomLayers.Insert(0, new DragListData(this, layer));
            }

            CustomLayers = computedCustomLayers;
            #endregion

            var computedBuildings = new ObservableCollection<DragListData>();

            foreach (var building in _gisMapModel.Buildings)
            {
                // BuildingLayer is evaluated once per building. A model that has buildings but no
                // BuildingMapLayer therefore throws here, because First finds no match. With no
                // buildings, BuildingLayer is never evaluated.
                computedBuildings.Add(new DragListData(this, BuildingLayer, building));
            }

            var orderedBuildings = computedBuildings.OrderBy(x => x, new BuildingsComparer<DragListData>()).ToList();

            for (int i = 0; i < orderedBuildings.Count; i++)
            {
                // Each item of the sorted copy is moved into position i in turn, so afterwards
                // computedBuildings is in BuildingsComparer order without being replaced.
                computedBuildings.Move(computedBuildings.IndexOf(orderedBuildings[i]), i);
            }

            Buildings = computedBuildings;
        }

        /// <summary>
        /// Only layers that are neither fixed z-order, geographic nor building layers count as
        /// custom; these alone appear in the layers list and take part in reordering.
        /// </summary>
        private IEnumerable<MapLayer> ModelCustomLayers => _gisMapModel.Layers.Where(item => !(item is IFixedZOrderMapLayer) && !item.IsGeographic && !LevelBindingHelper.IsBuildingLayer(item));

        private IEnumerable<MapLayer> ModelIsGeographicLayers => _gisMapModel.Layers.Where(l => l.IsGeographic);
        
        private MapLayer BuildingLayer => _gisMapModel.Layers.First(l => l is BuildingMapLayer);

        private void CustomLayers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            MarkCollectionChangedItemsAsDirty(e);
        }
        
        private void Buildings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            MarkCollectionChangedItemsAsDirty(e);
        }

        /// <summary>
        /// Both added and removed items are flagged. A Move reports the moved item in both NewItems
        /// and OldItems, so a moved entry is marked dirty too.
        /// </summary>
        private void MarkCollectionChangedItemsAsDirty(NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems.OfType<DragListData>())
                {
                    item.IsDirty = true;
                }
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems.OfType<DragListData>())
                {
                    item.IsDirty = true;
                }
            }

            SaveCommand.FireCanExecuteChanged();
        }

        private void DoHelp()
        {
            ApplicationController.ShowHelp(_helpId);
        }

        /// <summary>
        /// Closes the window only when ApplyConfiguration reports success; on failure
        /// ReportException has already shown its message and the window stays open.
        /// </summary>
        private async void DoSave(object sender)
        {
            var result = await ApplyConfiguration();

            if (result)
            {
                CloseAction.Invoke();
            }
        }
        
        private void DoCancel(object sender)
        {
            CloseAction.Invoke();
        }

        /// <summary>
        /// Called from upper layers (Window OK button)
        /// </summary>
        public async Task<bool> ApplyConfiguration()
        {
            // An exception from any step skips the remaining steps, shows the failure message and
            // yields false. The wait cursor is restored in finally either way. CanSave is raised
            // afterwards so that the Save button reflects the cleared dirty flags.
            var result = true;

            try
            {
                Mouse.SetCursor(Cursors.Wait);
                
                // The list holds layers in reverse model order, so reversing it restores model
                // order before the delete, update and reorder steps run.
                var reversedLayers = ReverseCollection(CustomLayers);
                
                //first delete layers
                result = await DoDeleteCustomLayers(reversedLayers.Where(i => i.IsDeleted));
                
                //then update
                result |= DoUpdateCustomLayers(reversedLayers.Where(i => !i.IsDeleted));

                //and only after that we can process re-ordering
                result |= DoReorderCustomLayers(reversedLayers.Where(i => !i.IsDeleted).Select(i => new Tuple<Guid, string>(i.ItemId, i.Name)));
                    
                result |= await DoDeleteBuildings((Buildings.Where(i => i.IsDeleted)));
                    
                // The map is saved only after all layer and building changes have been applied to
                // the model, using a fresh load token.
                _gisMapModel.SaveMap(_gisMapModel.LoadTokenFactory());
                
                // SetIsDirty clears IsDirty on every custom layer entry; building entries keep
                // their flags.
                SetIsDirty(!result);
            }
            catch (Exception e)
            {
                ReportException(e);
                result = false;
            }
            finally
            {
                Mouse.SetCursor(null);
            }

            OnPropertyChanged(nameof(CanSave));
            return result;
        }

        private List<DragListData> ReverseCollection(ObservableCollection<DragListData> layers)
        {
            var reversedLayers = layers.ToList();
            reversedLayers.Reverse();
            return reversedLayers;
        }
        
        private void SetIsDirty(bool state)
        {
            foreach (var item in CustomLayers.OfType<DragListData>())
            {
                item.IsDirty = false;
            }
        }

        private void ReportException(Exception exception)
        {
            var message = Strings.ConfigureMapFailedSaveConfiguration;
            // Shows a fixed, localized failure text in an information box owned by the main
            // window.
            WpfMessageBox.Show(Application.Current.MainWindow, message, Strings.ConfigureMapWindowTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Information);
        }

        /// <summary>
        /// Returns true if new order of non-custom layers is invalid
        /// </summary>
        private bool DoReorderCustomLayers(IEnumerable<Tuple<Guid, string>> desiredLayersOrder)
        {
            // Custom layers are indexed directly after the geographic layers. With 2 geographic
            // layers and the desired order [X, Y], the targets are LP(2, X) and LP(3, Y).
            var customLayersBaseInd = ModelIsGeographicLayers.Count();

            // Sequence of LayerIds in desired order
            var desiredOrder = desiredLayersOrder.Select((layerData, ind) => new MapLayerZOrderHelper.LP(ind + customLayersBaseInd, layerData.Item1, layerData.Item2)).ToArray();

            var modelCustomLayers = ModelCustomLayers;

            // When the list's layer ids differ from the model's current custom layers as a set, no
            // reordering is attempted and false is returned.
            if (IsLayersCollectionChanged(modelCustomLayers.Select(l => l.Id), desiredOrder.Select(l => l.LayerId)))
            {
                return false;
            }

            return new MapLayerZOrderHelper(_gisMapModel.Layers).EnsureLayersOrderIsValidBy(desiredOrder.Select(i => new MapLayerZOrderHelper.LP(i.Index, i.LayerId, i.LayerName)));
        }

        private bool IsLayersCollectionChanged(IEnumerable<Guid> desiredIdsCollection, IEnumerable<Guid> candidateIdsCollection)
        {
            // Both sequences are sorted before the comparison, so order is ignored but counts
            // still matter: {A, B} matches {B, A}, while {A, A} does not match {A}.
            return !desiredIdsCollection.OrderBy(id => id).SequenceEqual(candidateIdsCollection.OrderBy(id => id));
        }        
        
        private bool DoUpdateCustomLayers(IEnumerable<DragListData> desiredLayersData)
        {
            // Returns true if any updated layer reports IsDirty after its name and visibility are
            // assigned. On reaching an entry whose id is not in the model, it stops and returns
            // the result so far, and layers updated earlier keep their new values.
            var result = false;

            foreach (var item in desiredLayersData)
            {
                var layer = _gisMapModel.Layers.FirstOrDefault(l => l.Id == item.ItemId);
                if (layer == null)
                {
                    // Problem - aborting any modifications, user will see modified configurations
                    return result;
                }

                layer.Name = item.Name;
                layer.IsVisible = item.LayerVisibility;
                result |= layer.IsDirty;
            }

            return result;
        }

        private async Task<bool> DoDeleteCustomLayers(IEnumerable<DragListData> layerIdsToDelete)
        {
            // The Select is deferred, so each id is resolved with First only when DeleteLayerAsync
            // enumerates the sequence. An id with no matching layer throws
            // InvalidOperationException at that point. Once the deletion completes, the method
            // returns true in every case.
            var model = layerIdsToDelete.Select(dragListData => _gisMapModel.Layers.First(l => l.Id == dragListData.ItemId));
                
            await _gisMapModel.DeleteLayerAsync(model, _gisMapModel.LoadTokenFactory());

            return true;
        }

        private async Task<bool> DoDeleteBuildings(IEnumerable<DragListData> buildingsIdsToDelete)
        {
            // ToList resolves every building before anything is deactivated or deleted, so an
            // unknown id throws from First first. Cast throws if it meets a model building that is
            // not a MapBuilding.
            var modelBuildings = buildingsIdsToDelete.Select(dragListData => _gisMapModel.Buildings.Cast<MapBuilding>().First(l => l.Id == dragListData.ItemId)).ToList();
            
            // The active building is deactivated before deletion if it is among those being
            // removed.
            DeactivateDeletedBuilding(modelBuildings);
            
            await _gisMapModel.ModelController.DeleteBuildingsAsync(modelBuildings, _gisMapModel.UiContext);
    
            return true;
        }

        private void DeactivateDeletedBuilding(IEnumerable<MapBuilding> buildingsToDelete)
        {
            // With no active building there is nothing to deactivate.
            if (_gisMapModel.BuildingsController.ActiveBuilding == null) return;
            
            if (buildingsToDelete.Any(b => b.Id == _gisMapModel.BuildingsController.ActiveBuilding.Id))
            {
                _gisMapModel.BuildingsController.DeactivateActiveBuilding();
            }
        }

        /// <summary>
        /// Each DragListData is constructed with this view model. Only changes to IsDirty or
        /// IsDeleted raise CanSave; any other property name is ignored.
        /// </summary>
        public void NotifyPropertyChange(string propName)
        {
            if (propName == nameof(DragListData.IsDirty) || propName == nameof(DragListData.IsDeleted))
            {
                OnPropertyChanged(nameof(CanSave));
            }
        }

        /// <summary>
        /// Buildings can be configured only while the buildings feature is enabled and a buildings
        /// layer exists.
        /// </summary>
        public bool CanConfigureBuildings => _gisMapModel.BuildingsController.IsBuildingsEnabled && _gisMapModel.BuildingsController.BuildingsLayer != null;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path detaches the handlers and sets _disposed, and repeated calls
        /// return early. The handlers are removed from whichever collections are current at that
        /// moment.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposed = true;

                customLayers.CollectionChanged -= CustomLayers_CollectionChanged;
                buildings.CollectionChanged -= Buildings_CollectionChanged;
            }
        }
    }
}
