using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.Repositories;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.ObservableCollections;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.GisMapSharedData.DataContracts.Utility;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    /// <summary>
    /// Base class for MapLayers
    /// </summary>
    [Datagram(typeof(MapLayerData))]
    public abstract partial class MapLayer : ViewModelBase, IMapLayer
    {
        /// <summary>
        /// Event invoked when selection of layer changes
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> SelectedItemsChanged = delegate { };

        private string _name;
        private string _overwrittenName;

        private bool _isVisible = true;
        private string _note;
        private MapRectangle _extent;

        private readonly BulkObservableCollection<IMapItem> _items = new BulkObservableCollection<IMapItem>();
        private readonly BulkObservableCollection<IMapItem> _selectedItems = new BulkObservableCollection<IMapItem>();
        private readonly List<PendingItemsGroup> _pendingItemsGroups = new List<PendingItemsGroup>();

        /// <summary>
        /// IsDirty og Dirty flags
        /// After the model is saved, all data or object lists
        /// contained in layers and repositories will be marked Dirty = false
        /// </summary>
        protected bool _isDirty;

        private SaveStates _saveState;
        private Exception _lastFetchException;
        private bool _rejectedByMapControl;
        private bool _isGeographic;
        private bool _disposed;

        /// <summary>Repository helper</summary>
        protected RepositoryHelper _repositoryHelper = new RepositoryHelper();


        /// <summary>Context menu items stored in this resource dictionary will be added to the context menu for map items created by this layer</summary>
        public const string MapItemContextMenuKey = "MapItemContextMenu";
        private static readonly ResourceDictionaryCache _resourceDictionaryCache = new ResourceDictionaryCache();
        private ISelectableMapItem __contextMenuOrigin;

        /// <summary>
        /// Constructor
        /// Using this contruction a new instanceId will be made.</summary>
        /// <param name="model">Reference to map model</param>
        protected MapLayer([NotNull] IGisMapModel model)
            : this(model, Guid.NewGuid())
        {
        }

        /// <summary>
        /// Constructor
        /// Using this contruction the instanceId are provided.</summary>
        /// <param name="model">Reference to map model</param>
        /// <param name="instanceId">Unique id on layer. Will only be given a value for Door and RemoteCameras layers.</param>
        protected MapLayer([NotNull] IGisMapModel model, Guid instanceId)
            : this()
        {
            model.NullCheck(nameof(model));
            Model = model;
            Id = instanceId;
            LoadState = LoadStates.Init;

            SelectedItems.CollectionChanged += SelectedItemsOnCollectionChanged;
        }

        #region Command handling
        private MapLayer()
        {
            ZoomToCommand = new DelegateCommand(_ => RaiseZoomToRequestedEvent());
            NavigateToLocationCommand = new DelegateCommand(_ => RaiseNavigateToLocationEvent());
            // Only enabled for a single selection; Single() throws on zero or several selected
            // items, and the cast throws if the item is not a DeviceMapItem.
            AcknowledgeAlarmsCommand = new DelegateCommand(_ => AlarmInteraction.Acknowledge((DeviceMapItem)SelectedItems.Single()));
            // Same rule as the device command, but the single selected item must be an
            // AccessControlUnitMapItem.
            AcknowledgeAcAlarmsCommand = new DelegateCommand(_ => AlarmInteraction.Acknowledge((AccessControlUnitMapItem)SelectedItems.Single()));
            EditItemCommand = new DelegateCommand(_ => ((IEditableMapItem)SelectedItems.Single()).BeginEdit(MapItemEditContext.UserRequested));
            // Items that are not deletable are silently skipped, so a mixed selection deletes only
            // the deletable part.
            DeleteItemsCommand = new DelegateCommand(_ => Model.ModelController.DeleteMapItems(SelectedItems.OfType<IDeletableMapItem>()));
        }

        /// <summary>Event raised when request for zooming on map is received</summary>
        public event EventHandler<ZoomToMapRectangleRequestedEventArgs> ZoomToMapRectangleRequested;

        /// <summary>Event raised when request for navigating to lat/long position is received</summary>
        public event EventHandler<NavigateToPositionEventArgs> NavigateToPosition;

        /// <summary>Command used for zooming to one or more selected mapItems</summary>
        public ICommand ZoomToCommand { get; }

        /// <summary>Command used for navigating to lat/long position for one selected mapItem</summary>
        public ICommand NavigateToLocationCommand { get; }

        /// <summary>Command used for acknowledging alarms on selected device mapItem</summary>
        public ICommand AcknowledgeAlarmsCommand { get; }

        /// <summary>Command used for acknowledging alarm on selected ACAlarm</summary>
        public ICommand AcknowledgeAcAlarmsCommand { get; }

        /// <summary>Command used for starting edit on selected (editable) mapItem</summary>
        public ICommand EditItemCommand { get; }

        /// <summary>Command used for deleting selected (deletable) mapItems</summary>
        public ICommand DeleteItemsCommand { get; }

        /// <summary>Check for acknowledge possibility</summary>
        public bool CanAcknowledgeAlarms
        {
            get
            {
                // Checked first so that Single() below only runs when exactly one item is
                // selected.
                if (Model.ModelController.IsApplicationInSetupMode || !SingleSelection)
                {
                    return false;
                }

                // Only one object can be selected so use Single() to check implementation
                switch (SelectedItems.Single())
                {
                    // Any other item type falls through to false.
                    case DeviceMapItem deviceMapItem: return deviceMapItem.CanAcknowledgeAlarms;
                    case AccessControlUnitMapItem acDeviceMapItem: return acDeviceMapItem.CanAcknowledgeAlarms;
                }
                return false;
            }
        }

        /// <summary>
        /// The MapItem for which the contextmenu was opened, or null if the the contextmenu is closed
        /// </summary>
        public ISelectableMapItem ContextMenuOrigin
        {
            get => __contextMenuOrigin;
            set => SetProperty(ref __contextMenuOrigin, value);
        }
        #endregion

        #region Property Accessor methods

        /// <summary>
        /// Public access property to Visible Map layer list
        /// </summary>
        [NotNull]
        public IGisMapModel Model { get; private set; }

        /// <summary>
        /// Indicates the visibility state of this layer.
        /// </summary>
        [Datafield]
        public virtual bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                // The |= keeps the layer dirty once any property changed; setting the same value
                // again does not clear it.
                IsDirty |= SetProperty(ref _isVisible, value, nameof(IsVisible));

                // Making a geographic layer visible hides the other geographic layers, so only one
                // is shown at a time. Loading also goes through here, so a loaded visible
                // geographic layer enforces the same rule.
                if (IsDirty && IsVisible && IsGeographic)
                {
                    Model.EnsureThatOnlyThisGeographicLayerIsVisible(this);
                }
            }
        }

        /// <summary>
        /// Observable collection of all items attached to the layer
        /// </summary>
        [Datafield]
        public BulkObservableCollection<IMapItem> Items => _items;

        /// <summary>Typed access to SelectedItems</summary>
        /// <returns>SelectedItems converted to a List of T</returns>
        public List<ISelectableMapItem> GetSelectedItems()
        {
            return SelectedItems.OfType<ISelectableMapItem>().ToList();
        }

        /// <summary>
        /// Gets the items selected within the layer.
        /// </summary>
        /// <remarks>Do NOT remove or add items in this collection directly! use ShiftSelect / ShiftDeselect methods in GisMapModel.
        /// Use this collection only for binding (scrollto etc).</remarks>
        public BulkObservableCollection<IMapItem> SelectedItems => _selectedItems;

        /// <summary>Is there only one item selected?</summary>
        public bool SingleSelection => _selectedItems.Count == 1;

        /// <summary>Is there more than one item selected?</summary>
        public bool MultiSelection => _selectedItems.Count > 1;

        /// <summary>
        /// Gets the name of the map layer.
        /// </summary>
        [Datafield]
        public string Name
        {
            // An overwritten name always wins over the stored name, but Save writes _name, so the
            // override is never persisted.
            get => _overwrittenName ?? _name;

            set
            {
                // While a name override is set, assignments are ignored entirely, including the
                // one from LoadAsync.
                if (_overwrittenName == null)
                {
                    IsDirty |= SetProperty(ref _name, value, nameof(Name));
                }
            }
        }

        /// <summary>
        /// Gets the name of this layer to display it inside a flyout.
        /// </summary>
        public virtual string FlyoutName => Name;

        /// <summary>
        /// A bool value indicates whether current layer is building-aware
        /// </summary>
        public virtual bool IsBuildingAware => false;

        /// <summary>
        /// Property that should be set when the name of the layer should be overridden.
        /// When the value is not null the Name property will return this value ignoring the Name member var.
        /// This property can is both getter and setter. The setter will, unlike the Name property, fire the PropertyChanged on Name
        /// </summary>
        protected string OverwrittenName
        {
            get => _overwrittenName;
            set
            {
                // No dirty flag here, because the override is display-only and not part of the
                // saved data.
                _overwrittenName = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Gets or sets the note for the map layer.
        /// </summary>
        [Datafield]
        public string Note
        {
            get { return _note; }
            set { IsDirty |= SetProperty(ref _note, value, nameof(Note)); }
        }

        /// <summary>
        /// Gets or sets the browse rectangle for the map layer form small 
        /// screen to large screen. This is based on the items (including pictures)
        /// layers should select the bounding box of the items.
        /// This box might deviate from the MapLocation for items with Pixel coordinates.
        /// </summary>
        [Datafield]
        public MapRectangle Extent
        {
            get { return _extent; }
            set { IsDirty |= SetProperty(ref _extent, value, nameof(Extent)); }
        }

        /// <summary>
        /// If this layer has been removed then this will be flagged here
        /// This is due to not using a observale collection
        /// </summary>
        public bool RejectedByMapControl
        {
            get => _rejectedByMapControl;
            set => SetProperty(ref _rejectedByMapControl, value, nameof(RejectedByMapControl));
        }

        /// <summary>
        /// Get or set the ItemsLoadState for the layer.
        /// </summary>
        protected LoadStates ItemsLoadState { get; set; }

        /// <summary>
        /// Get or set the RepositoryLoadState for the layer.
        /// </summary>
        protected internal LoadStates RepositoryLoadState { get; set; }

        /// <summary>
        /// Returns an exception that is implemented in the later states in IPersistableAsync, which occurred
        /// during the download process.
        /// Please note that this is the latest exception; the LoadAsync method can produce many exceptions.
        /// </summary>
        public Exception LastFetchException
        {
            get => _lastFetchException;
            protected internal set
            {
                // Marshalled to the dispatcher because load failures are recorded from background
                // continuations, and the change notification must reach bound UI on its own
                // thread.
                Model.Dispatcher.InvokeOrCall(new Action(() => SetProperty(ref _lastFetchException, value, nameof(LastFetchException))));
            }
        }

        /// <summary>
        /// The LoadState property returns the loading state of the layer
        /// </summary>
        public LoadStates LoadState { get; protected set; }

        /// <summary>
        /// Gets the unique id of this map layer
        /// </summary>
        [Datafield]
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets the IsDirty flag.
        /// </summary>
        /// <returns>true if the layer i dirty.</returns>
        public virtual bool IsDirty
        {
            get => _isDirty;

            protected set => _isDirty = value;
        }

        /// <summary>
        /// Gets the recursiv IsDirty flag, will return true if anthing in the layer or one ore more
        /// of the contained items is Dirty.Dirty.
        /// </summary>
        /// <returns>true if the layer i dirty.</returns>
        public bool IsDirtyRecursive
        {
            get
            {
                if (IsDirty)
                {
                    return true;
                }

                // Only direct items are checked; pending items that are not yet stored do not
                // count as dirty.
                return Items.Any(x => x.IsDirty);
            }
        }

        /// <summary>
        /// Gets or sets the the saving state of the IPersistable.
        /// </summary>
        public SaveStates SaveState
        {
            get => _saveState;
            set
            {
                // The model is notified only on an actual change, so it can combine the save
                // states of all children without duplicate calls.
                if (SetProperty(ref _saveState, value, nameof(SaveState)))
                {
                    Model.OnChildSaveStateChanged();
                }
            }
        }

        /// <summary>
        /// The layer is indecating if it is a geographic layer.
        /// </summary>
        public bool IsGeographic => _isGeographic;

        /// <summary>
        /// Gets the version of this Layer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public Version Version => GisMapModel.ModelVersion;

        /// <summary>
        /// Gets the unknown data for this layer.
        /// </summary>
        public DataProperty[] UnknownData { get; protected set; }
        #endregion

        /// <summary>
        /// Loads the Layer from Datagram
        /// </summary>
        /// <param name="datagram">The datagram.</param>
        /// <param name="context">Object that allows for UI interaction</param>
        /// <returns></returns>
        [Obsolete("Use async version of this method.")]
        public virtual bool Load([NotNull] object datagram, UIContext context)
        {
            // Layers must be loaded through LoadAsync; this synchronous entry point always throws.
            throw new InvalidOperationException($"{GetType().Name} implements IPersistableAsync. Use {nameof(LoadAsync)} instead!");
        }

        /// <summary>
        /// Load of the layer
        /// </summary>
        /// <param name="datagram">The wcf layer object</param>
        /// <param name="context">Context for performing UI operations - if any occur<br />
        /// May be null when loading repositories</param>
        public virtual async Task<bool> LoadAsync([NotNull] object datagram, [NotNull] UIContext context)
        {
            datagram.NullCheck(nameof(datagram));
            context.NullCheck(nameof(context));

            // A disposed model must not be repopulated, so the load reports failure without
            // touching any state.
            if (Model.IsDisposed)
            {
                return false;
            }

            var layerData = (MapLayerData)datagram;
            // These property setters mark the layer dirty while loading; the dirty flag is cleared
            // after the items are loaded.
            Id = layerData.Id;
            Name = layerData.Name;
            Note = layerData.Note;
            IsVisible = layerData.IsVisible;
            // A missing extent becomes MapRectangle.Empty rather than null, so readers never need
            // a null check.
            Extent = layerData.Extent != null ? (MapRectangle)layerData.Extent : MapRectangle.Empty;
            UnknownData = layerData.UnknownData;

            // Set on the field, so the visibility rule in IsVisible above uses the flag value that
            // was current before this load.
            _isGeographic = LayerModifiersUtil.IsGeographic(layerData.Modifiers);

            // example: Load levels from map layer if this layer is a building or floorplan
            (this as ILevelBoundMapEntity)?.BindFrom(datagram);

            // Items already in memory skip the server fetch and count as a successful load; the
            // server is only asked when the layer is empty.
            var loadedOk = Items.Any() || await LoadItemsAsync(context);

            // A cancelled load throws before IsDirty is cleared, so a half-loaded layer still
            // reads as dirty.
            context.Token.ThrowIfCancellationRequested();
            IsDirty = false;

            return loadedOk;
        }

        /// <summary>
        /// Creates MapLayer datagram from this layer.
        /// </summary>
        /// <param name="context">Object that allows for UI interaction</param>
        public virtual object Save(UIContext context)
        {
            MapLayerData datagram = DatagramClassFactory<MapLayerData, MapLayer>.CreateDatagram(this, context);

            datagram.Id = Id;
            datagram.MapId = Model.Id;
            // Writes the stored name, not the Name property, so an overwritten display name is
            // never sent to the server.
            datagram.Name = _name;
            datagram.Note = _note;
            datagram.IsVisible = _isVisible;
            datagram.Extent = (VideoOS.GisMapSharedData.DataContracts.Rectangle)Extent;
            // The base layer is never bound to a level; level-bound layers are expected to fill
            // this in from their own data.
            datagram.LevelId = Guid.Empty;
            if (IsGeographic)
            {
                // Only the geographic bit is ever set, starting from 0, so any other modifier bits
                // read during load are not kept.
                datagram.Modifiers = (int)LayerModifiersUtil.Set(0, LayerModifiersUtil.LayerModifierMasks.IsGeographicMask);
            }

            datagram.UnknownData = UnknownData;

            // Cleared here as the datagram is built, not when the server confirms the save.
            IsDirty = false;

            return datagram;
        }

        /// <summary>
        /// Transfers any pending items to the recipient layer.
        ///
        /// Used, when MapLayer needs to be recreated with another base type, but with with the same properties.
        /// Does not care about any items in the layer, only pending items.
        /// Also only transfers the layers visual items. Not the items saved in the server.
        /// </summary>
        /// <param name="mapLayer">Recipient layer.</param>
        public void TransferPendingItemsToLayer(MapLayer mapLayer)
        {
            foreach (PendingItemsGroup pendingItemsGroup in _pendingItemsGroups)
            {
                // Passing a null context is allowed because the recipient either stores them as
                // pending again or saves them in the background.
                mapLayer.AddItems(pendingItemsGroup.MapItems, null, pendingItemsGroup.ConstructorAction);
            }
        }

        /// <summary>Update all dirty items in layer</summary>
        /// <param name="items">Items to update</param>
        /// <param name="context">Object that allows for UI interaction</param>
        public virtual void UpdateItems([NotNull] IEnumerable<IMapItem> items, UIContext context)
        {
            items.NullCheck(nameof(items));

            try
            {
                // Only dirty items are sent; if none are dirty, no server call is made and
                // SaveState stays unchanged.
                var datagrams = items.Where(mapItem => mapItem.IsDirty)
                                     .Select(mapItem => mapItem.Save(context) as MapItemData).ToList();

                if (!datagrams.Any())
                {
                    return;
                }

                var tokenSource = new CancellationTokenSource();
                // The server call runs on the model's task scheduler; the continuation comes back
                // to the caller's synchronization context, so this method must be called from the
                // UI thread.
                Task.Factory.StartNew(() =>
                {
                    SaveState = SaveStates.Saving;
                    var updateItemsParams = new UpdateItemsParams
                    {
                        Keys = datagrams.Where(i => !(i is ILocalDatagram)).ToArray()
                    };

                    var updateItemsResp = Model.ItemClient.UpdateItems(updateItemsParams);
                    Model.VersionHelper.ReportUnsupportedData(GetType(), nameof(Model.ItemClient.UpdateItems), updateItemsResp);
                    return updateItemsResp.Ids;
                }, tokenSource.Token, TaskCreationOptions.None, Model.TaskScheduler).ContinueWith(
                    (task, dummy) =>
                    {
                        if (task.IsFaulted)
                        {
                            SaveState = SaveStates.Faulted;
                            Model.ReportDataError(task.Exception.InnerException);
                        }
                        else if (!task.IsCanceled)
                        {
                            SaveState = SaveStates.Persisted;
                        }
                    }, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception e)
            {
                // Only catches errors raised while building the datagrams or starting the task,
                // not errors from the server call.
                Model.ReportDataError(e);
            }
        }

        /// <summary>Deletes the items asynchron from layer</summary>
        /// <param name="items">Items to delete</param>
        /// <param name="context"></param>
        public virtual void DeleteItems(IEnumerable<IMapItem> items, UIContext context)
        {
            items.NullCheck(nameof(items));
            var tokenSource = new CancellationTokenSource();
            Task.Factory.StartNew(() =>
            {
                SaveState = SaveStates.Saving;
                // The item ids are taken inside the background task, so the items sequence is
                // enumerated on the scheduler thread; pass a materialized list.
                var ids = items.Select(x => x.Id).ToArray();

                var deleteItemsParams = new DeleteItemsParams
                {
                    Keys = ids
                };

                Model.ItemClient.DeleteItems(deleteItemsParams);
                // The same items are passed on so the continuation can remove exactly what was
                // deleted on the server.
                return items;
            }, tokenSource.Token, TaskCreationOptions.None, Model.TaskScheduler).ContinueWith(
                (task, dummy) =>
                {
                    if (task.IsFaulted)
                    {
                        SaveState = SaveStates.Faulted;
                        Model.ReportDataError(task.Exception.InnerException);
                    }
                    else if (!task.IsCanceled)
                    {
                        SaveState = SaveStates.Persisted;
                        // Local removal happens only after the server accepted the delete, so the
                        // layer never shows an item as gone that still exists on the server.
                        RemoveItems(task.Result.ToList(), context);
                    }
                }, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        internal virtual IEnumerable<IPointMapItem> GetItemsInBuilding(IMapBuilding building)
        {
            return Enumerable.Empty<IPointMapItem>();
        }

        /// <summary>
        /// Performs the necessary model operations after the MapItems has been deleted from the server.
        /// </summary>
        /// <param name="deletedItems">Deleted items to remove from layer.</param>
        /// <param name="context">Object that allows for UI interaction</param>
        protected void RemoveItems(List<IMapItem> deletedItems, UIContext context)
        {
            // A null list is accepted and ignored.
            if (deletedItems == null)
            {
                return;
            }

            foreach (var item in deletedItems)
            {
                // Deselect first, so the selection never holds an item that has already left
                // Items.
                SelectedItems.Remove(item);

                if (item is IDependable dependentItem)
                {
                    if (dependentItem.Dependencies.Count > 0)
                    {
                        RemoveDependentItemsEventHandlers(dependentItem.Dependencies);
                        // The delete request for dependents goes to the layer of the first
                        // dependent, so all dependents of one item are assumed to live on the same
                        // layer.
                        dependentItem.Dependencies.First().Layer.DeleteItems(dependentItem.Dependencies.ToList(), context);
                        // Cleared so that the dependents are not deleted a second time if this
                        // item is processed again.
                        dependentItem.Dependencies.Clear();
                    }

                    // Only items that own dependents are closed here; dependent items are closed
                    // through the handler below.
                    item.Close();
                }

                if (item is IDependentItem)
                {
                    RemoveDependentItemsEventHandlers(new List<IMapItem> { item });
                }
            }

            // Removed from Items before being disposed, so collection-change handlers still see
            // live objects.
            RemoveItemsDirect(deletedItems);
            deletedItems.OfType<IDisposable>().ForEach(x => x?.Dispose());
        }

        /// <summary>
        /// Remove all items from the layers own collection does not involve
        /// the Model in any way.
        /// </summary>
        protected virtual void RemoveItemsDirect(List<IMapItem> deletedItems)
        {
            Items.RemoveRange(deletedItems, NotifyCollectionChangedAction.Remove);
        }

        private void RemoveDependentItemsEventHandlers(IEnumerable<IMapItem> items)
        {
            foreach (var item in items)
            {
                item.Close();
            }
        }

        private void SelectedItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectedItemsChanged(this, e);
        }

        internal virtual void AddItems([NotNull] IEnumerable<IMapItem> newItems, UIContext context, MapItemConstructorActions constructorAction)
        {
            newItems.NullCheck(nameof(newItems));

            // Materialized once, because the same items are used both for the pending check and
            // inside the background task.
            var items = newItems.ToArray();

            if (!items.Any())
            {
                return;
            }

            // if the layer hasn't been saved yet, keep the items in memory until it has been saved
            if (Model.Layers.All(x => x.Id != Id))
            {
                AddPendingItems(items, constructorAction);
                return;
            }

            Task.Factory.StartNew(() =>
            {
                SaveState = SaveStates.Saving;
                // Items are saved on the scheduler thread, so an item's Save must not need the UI
                // thread.
                var datagrams = items.ToList().ConvertAll(x => (MapItemData)x.Save(context));

                var addItemsParams = new AddItemsParams
                {
                    Keys = datagrams.Where(i => !(i is ILocalDatagram)).ToArray()
                };

                var addItemsResp = Model.ItemClient.AddItems(addItemsParams);
                Model.VersionHelper.ReportUnsupportedData(GetType(), nameof(Model.ItemClient.AddItems), addItemsResp);

                return (IEnumerable<MapItemData>)datagrams;
            }, CancellationToken.None, TaskCreationOptions.None, Model.TaskScheduler).ContinueWith((task, _) =>
            {
                if (task.IsFaulted)
                {
                    SaveState = SaveStates.Faulted;
                    Model.ReportDataError(task.Exception.InnerException);
                }
                else
                {
                    SaveState = SaveStates.Persisted;
                    // The layer is forced visible so that newly added items are seen at once, and
                    // this can hide another geographic layer.
                    if (!task.IsCanceled)
                    {
                        // Make sure the layer is visible
                        IsVisible = true;

                        // Add items to layer and model 
                        Model.LoadNewItems(task.Result, context, constructorAction, null);
                    }
                }
            }, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext())
            // Log error if processing the reply fails
            .ContinueWith((task, _) =>
                {
                    Model.Logger.LogError("Error during processing reply from server: {Exception}", task.Exception.Flatten());
                },
                CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted);
        }


        /// <summary>
        /// Add items that gets added to layer before it is created on the server
        /// </summary>
        public void AddPendingItems([NotNull] IEnumerable<IMapItem> items, MapItemConstructorActions constructorAction)
        {
            // Each call keeps its own group, so each batch is replayed later with its own
            // constructor action.
            _pendingItemsGroups.Add(new PendingItemsGroup(items.ToList(), constructorAction));
        }

        private class PendingItemsGroup
        {
            internal PendingItemsGroup(List<IMapItem> mapItems, MapItemConstructorActions constructorAction)
            {
                MapItems = mapItems;
                ConstructorAction = constructorAction;
            }

            internal List<IMapItem> MapItems { get; }
            internal MapItemConstructorActions ConstructorAction { get; }
        }


        /// <summary>
        /// Loads the list of map items asynchronously.
        /// The LoadState will be progressing to DataReady inside this method (indicating the load is done) or ErrorMode (indicating that the load failed)
        /// </summary>
        /// <param name="context">Object that allows for UI interaction</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected virtual async Task<bool> LoadItemsAsync(UIContext context)
        {
            // Item and repository states are tracked apart; CheckChildrenState only reports ready
            // when all three states are DataReady.
            ItemsLoadState = LoadStates.Fetching;
            var client = Model.ItemClient;
            var layer = new MapLayerBrowseData { Id = Id };
            var itemExceptions = new List<Exception>();

            try
            {
                // One bad item does not stop the load: its failure is recorded and it is dropped
                // by returning null, while the rest still load.
                MapItem ItemSelecter(MapItemData itemData)
                {
                    try
                    {
                        var mapItem = DatagramClassFactory<MapItemData, MapItem>.CreateFrom(itemData, context, this, MapItemConstructorActions.Loaded);
                        if (!mapItem.Load(itemData, context))
                        {
                            throw new ApplicationException("Failed to load data from datagram. Datagram: " + itemData);
                        }

                        return mapItem;
                    }
                    catch (Exception e)
                    {
                        // Setting Faulted here is then overwritten by the DataReady below, so a
                        // per-item failure ends with the layer ready and the error only in
                        // LastFetchException.
                        ItemsLoadState = LoadStates.Faulted;
                        CheckChildrenState();
                        itemExceptions.Add(e);
                    }

                    return null;
                }

                var gpByLayReq = new GetItemsByLayerParams
                {
                    Key = layer
                };

                var items = await client.GetItemsByLayerAsync(gpByLayReq);

                // A cancelled load throws into the catch below and is recorded as a fetch failure,
                // so LoadAsync returns false.
                context.Token.ThrowIfCancellationRequested();
                ItemsLoadState = LoadStates.DataReady;
                CheckChildrenState();

                // Items of classes this client does not know are skipped without an error.
                var newItems = items.Items
                    .Where(i => !(i is IUnknownClassData))
                    .Select(ItemSelecter)
                    .Where(i => i != null)
                    .ToList();

                AddItemsDirect(newItems);
                ItemsLoadState = LoadStates.DataReady;
                if (itemExceptions.Count > 0)
                {
                    // All per-item failures are kept together; the whole load still returns true.
                    LastFetchException = new AggregateException(itemExceptions);
                }
            }
            catch (Exception e)
            {
                ItemsLoadState = LoadStates.Faulted;
                LastFetchException = e;
                return false;
            }

            CheckChildrenState();
            // Subclass hook, run on the dispatcher thread after the items are in the collection.
            Model.Dispatcher.InvokeOrCall(new Action(OnDoneLoadingItems));
            return true;
        }

        /// <summary>Called when the items have been loaded into the MapLayer</summary>
        protected virtual void OnDoneLoadingItems()
        {
        }

        /// <summary>Add all items from the items list to the layers own collection does not involve
        /// the Model in anyway.</summary>
        protected virtual void AddItemsDirect(IEnumerable<IMapItem> candidateItems)
        {
            // A snapshot of all model items, so a dependent item can bind to a parent on any
            // layer. Items added in this batch are appended, so a parent earlier in the same batch
            // also counts.
            var existingItems = Model.GetItems().ToList();

            Items.AddRange(candidateItems.Select(
                    item =>
                    {
                        // A dependent whose parent is not loaded yet is left out here; it has
                        // already been put on the model's waiting list.
                        if (item is IDependentItem && (!BindDependentItem(item, existingItems)))
                        {
                            return null;
                        }

                        existingItems.Add(item);
                        return item;
                    })
                .Where(i => i != null));
        }

        /// <summary>
        /// Add repository data to the map layer.
        /// </summary>
        /// <param name="repository">Repository loaded from the map layer server</param>
        /// <param name="context">Object that allows for UI interaction</param>
        public virtual async Task AddRepositoryDataAsync([NotNull] Repository repository, UIContext context)
        {
            repository.NullCheck(nameof(repository));
            try
            {
                SaveState = SaveStates.Saving;

                // The repository is saved before the server call so the sent data and the data
                // loaded afterwards are the same.
                var wcfRepository = await repository.Save(context) as RepositoryData;

                var addRepositoryParams = new AddRepositoryParams
                {
                    Key = wcfRepository
                };

                var addRepositoryResp = await Model.RepositoryClient.AddRepositoryAsync(addRepositoryParams);
                Model.VersionHelper.ReportUnsupportedData(GetType(), nameof(Model.RepositoryClient.AddRepository), addRepositoryResp);

                SaveState = SaveStates.Persisted;
                await LoadRepositoryAsync(wcfRepository, context);
            }
            catch (Exception e)
            {
                SaveState = SaveStates.Faulted;
                LastFetchException = e;
                // Rethrown after the state is recorded, so callers also see the failure.
                throw;
            }
        }

        /// <summary>
        /// Load single repository into layer.
        /// </summary>
        internal async Task<bool> LoadRepositoryAsync(RepositoryData repository, UIContext context)
        {
            try
            {
                var repo = DatagramClassFactory<RepositoryData, Repository>.CreateFrom(repository, context, this);
                // A repository that fails to load returns false without changing
                // RepositoryLoadState; only exceptions mark it Faulted.
                return await repo.LoadAsync(repository, context);
            }
            catch (Exception)
            {
                RepositoryLoadState = LoadStates.Faulted;
                // The original exception is replaced by a fixed message, so its details are not
                // kept.
                LastFetchException = new Exception(GisMapData.resources.Strings.LoadingMapRepositoryError);
                CheckChildrenState();
            }

            return false;
        }

        internal bool BindDependentItem(IMapItem newItem, List<IMapItem> existingMapItems)
        {
            var dependentItem = (IDependentItem)newItem;
            // First check to see if the item is already in the items collection for existing layers
            var parentItem = existingMapItems.FirstOrDefault(i => i.Id == dependentItem.DependsOnId);
            // if null it's not loaded yet, so it goes to the waiting list so it can be bound when the parentitem is loaded
            if (parentItem == null)
            {
                Model.AddToDependentItemsWaitingList(dependentItem.DependsOnId, dependentItem);
                return false;
            }

            // The link is made in both directions: the child points at the parent, and a
            // dependable parent lists the child.
            dependentItem.DependsOn = parentItem;
            if (parentItem is IDependable dependableParent)
            {
                // register dependent item in list of parent item dependencies
                dependableParent.Dependencies.Add(newItem);
            }

            return true;
        }

        /// <summary>Keep track of the loaded status of the children (items and repositories)</summary>
        protected internal virtual void CheckChildrenState()
        {
            // Checked again inside the dispatched action, because the model can be disposed before
            // the queued call runs.
            if (Model.IsDisposed)
            {
                return;
            }

            Model.Dispatcher.InvokeOrCall(new Action(() =>
            {
                if (Model.IsDisposed)
                {
                    return;
                }

                // Any one faulted part makes the whole layer faulted. Faulted is checked before
                // ready, so a fault always wins.
                if (LoadState == LoadStates.Faulted ||
                    ItemsLoadState == LoadStates.Faulted ||
                    RepositoryLoadState == LoadStates.Faulted)
                {
                    // tell model not to expect data change notification
                    Model.OnChildLoadStateChanged(LoadStates.Faulted, false);
                    Model.ReportDataError(LastFetchException);
                    return;
                }

                if (LoadState == LoadStates.DataReady &&
                    ItemsLoadState == LoadStates.DataReady &&
                    RepositoryLoadState == LoadStates.DataReady)
                {
                    // tell model not to expect data change notification
                    Model.OnChildLoadStateChanged(LoadStates.DataReady, false);
                }
            }));
        }
        /// <summary>
        /// Determine the LayerType of the layer.
        /// </summary>
        /// <returns>True for background type layer</returns>
        public virtual bool IsBackgroundLayer()
        {
            return this is IFixedZOrderMapLayer &&
                   !(this is IFixedZOrderMapItemLayer);
        }

        /// <summary>
        /// Determine the LayerType of the layer.
        /// </summary>
        /// <returns>True for MapItem layers, such as Circle, Dashed Lines, Rectangles, Polygons and so on</returns>
        public virtual bool IsMapItemLayer()
        {
            return this is IFixedZOrderMapItemLayer;
        }

        #region IDispoable
        /// <summary>
        /// Cleanup of Map Items (delete any that needs cleanup - like video playback graphic items).
        /// </summary>
        /// <param name="disposing">True when called from Dispose, false when called from finalizer</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed cleanup is done, so finalizer calls (disposing false) and second calls
            // do nothing.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // Cleared while the handler is still attached, so SelectedItemsChanged subscribers see
            // the selection emptied.
            _selectedItems.Clear();
            _selectedItems.CollectionChanged -= SelectedItemsOnCollectionChanged;
            _items.OfType<IDisposable>().ForEach(i => i.Dispose());
            _items.Clear();

            // An empty id means the layer no longer matches any layer in Model.Layers.
            Id = Guid.Empty;
            SaveState = SaveStates.Unknown;
        }

        /// <summary>
        /// Release used items. Disconnect the databindings.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Decides if the exception can be suppressed by the model
        /// </summary>
        /// <param name="exception">Exception that has been caught.</param>
        /// <returns>if true is returned the expception will not be bubbled all the way to GisMapModel</returns>
        public virtual bool CanSuppress(Exception exception)
        {
            return false;
        }

        /// <summary>
        /// Rolls back unsaved data in the layer, to the latest known state.
        /// </summary>
        internal virtual void RollbackUnsavedData(MapLayerData datagram)
        {
            // Only visibility is rolled back; name, note and extent keep their unsaved values.
            if (!IsDirty)
            {
                return;
            }

            // Building layers keep their current visibility.
            if (!LevelBindingHelper.IsBuildingLayer(this))
            {
                IsVisible = datagram.IsVisible;
            }
        }

        /// <summary>
        /// Calculate a fixed layer id (from a seed-id provided by the caller), to ensure a unique lookup key for each layer type and instance.
        /// </summary>
        protected static Guid MakeLayerIdFromSeed([NotNull] IGisMapModel mapModel, Guid seedId)
        {
            mapModel.NullCheck(nameof(mapModel));
            // The id depends on both the map id and the seed, so the same seed gives a different
            // but repeatable layer id for each map.
            var c = new GuidAsBin(mapModel.Id);
            c.Combine(seedId);
            return c._guid;
        }

        /// <summary>
        /// Test if this is one of the fixed ids derived from the specified GisMapModelID
        /// </summary>
        internal static bool IsFixedLayerId([NotNull] IGisMapModel model, Guid idToTest)
        {
            model.NullCheck(nameof(model));
            var model_id_inverted = new GuidAsBin(model.Id);
            model_id_inverted.Combine(idToTest);
            // The layer id is recombined with the map id. If what comes out has every bit zero
            // except bits 32 to 47 of PartA, the layer id was made by MakeLayerIdFromSeed from a
            // seed that only uses those bits.
            return (model_id_inverted.PartA & 0xFFFF0000FFFFFFFFul) == 0 && model_id_inverted.PartB == 0;
        }

        /// <summary>
        /// This method is left here as a place to perform fix operations on datagram from
        /// previous releaeses. This can be done e.g. for version problems or corruptions.
        /// This method is called only when a layer has been loaded from the server.
        /// </summary>
        /// <param name="mapLayerData">MapLayerData datagram.</param>
        public virtual bool IsValid(MapLayerData mapLayerData)
        {
            // Layers that are not map-item layers are always valid. Map-item layers are valid only
            // when their id is one of the fixed ids for this map.
            return !IsMapItemLayer() || IsMapItemLayer() && IsFixedLayerId(Model, mapLayerData.Id);
        }

        /// <summary>
        /// Gets layer specific data for the delete confirmation dialog (the caption and confirmdialogtext).
        /// </summary>
        /// <param name="multipleItems">Used in determining the delete confirmation text</param>
        public virtual (string Caption, string Text) GetDeleteItemCaptionAndText(bool multipleItems)
        {
            // Layers that support deleting items must override this; the base always throws.
            throw new NotSupportedException(FormattableString.Invariant($"The '{GetType()}' does not support deletion of items"));
        }
    }
}
