/*
 * Shows access control units as one layer on the GIS map. Loading asks the access control
 * connector for units that have a position, creates one map item per unit, and keeps a
 * building-aware indexer in step with the layer's item collection. The background-disc and title
 * visibility flags go through the layer datagram on load, save and rollback, and mark the layer
 * dirty when they change. The constructor initializes the connector synchronously and attaches
 * alarm notification to the layer's items. OnDoneLoadingItems subscribes to collection changes and
 * then builds the index. Disposal unregisters from the connector and disposes the indexer only if
 * the layer created it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Automation;
using Microsoft.Extensions.Logging;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapLayers.VisibilityManagement;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;

/// <summary>
/// The attribute ties the layer to AccessControlUnitLayerData, which is the type that Save,
/// LoadAsync and RollbackUnsavedData cast the datagram to.
/// </summary>
[Datagram(typeof(AccessControlUnitLayerData))]
public class AccessUnitMapLayer : MapItemLayer, IAlarmEnablingOnLayer, IBackgroundDiskToggleable, ITitleToggleable, ILocalDatagram, IIndexerHost, IContextMenuAwareMapLayer
{
    /// <summary>
    /// Each instance holds its own connector: set in the constructor and replaced by
    /// LoadItemsAsync, and used for UnregisterMessageObject in Dispose.
    /// </summary>
    private IAccessControlConnector? _accessControlConnector;
    
    /// <summary>
    /// Returning true opts the layer into building handling: GetItemsInBuilding answers from the
    /// indexer, and the context menu gets building-level entries.
    /// </summary>
    public override bool IsBuildingAware => true;
    
    /// <summary>
    /// Holds either the model's shared indexer or one this layer created itself. _ownsIndexer
    /// records which, so Dispose knows whether to release it.
    /// </summary>
    public IBuildingsAwareIndexer Indexer { get; protected set; }
    
    /// <summary>
    /// Different image icon is shown for AcUnit instance clusters and we need to be able to differentiate.
    /// </summary>
    public static Guid ClusterImageId = Guid.Parse("A10E48AD-BED4-4622-84DA-9854AD49D5DC");
    /// <summary>
    /// Every instance returns the same static id, so a cluster of AC units can be told apart from
    /// other clusters when choosing its icon.
    /// </summary>
    public Guid ClusterIconId { get => ClusterImageId; }

    private readonly LayerAlarmNotification _layerAlarmNotification;
    
    /// <summary>
    /// Re-entrancy guard, so a RebuildIndex call made while one is already running returns at once.
    /// </summary>
    private bool _isIndexing;
    
    /// <summary>
    /// Snapshot of the point items as last indexed. A Reset event carries no OldItems, so this list
    /// is the only way to work out what was removed.
    /// </summary>
    private List<IPointMapItem> _indexedItems = new();
    
    /// <summary>
    /// True only when the model had no indexer and the layer built its own. A shared indexer
    /// belongs to the model and must not be disposed here.
    /// </summary>
    private readonly bool _ownsIndexer;
    
    /// <summary>
    /// Takes the connector from the model and falls through to the next overload.
    /// </summary>
    public AccessUnitMapLayer([NotNull] IGisMapModel model, IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber)
        : this(model, model.AccessControlConnector, alarmsNotificationSubscriber)
    {
    }

    /// <summary>
    /// Uses the predefined seed id as the instance id, so each layer built this way gets the same
    /// identity.
    /// </summary>
    public AccessUnitMapLayer([NotNull] IGisMapModel model, IAccessControlConnector acConnector,
        IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber)
        : this(model, PredefinedLayerSeedIds.AccessControlUnitLayerSeedId, acConnector, alarmsNotificationSubscriber)
    {
    }

    public AccessUnitMapLayer(
        IGisMapModel model,
        Guid instanceId,
        IAccessControlConnector acConnector,
        [NotNull] IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber)
        : base(model, instanceId)
    {
        // Name is resolved with the en-US culture so it stays the same across UI languages.
        // OverwrittenName below holds the localized text.
        Name = resources.Strings.ResourceManager.GetString(nameof(resources.Strings.AccessUnitItemsMapLayerName),
            new System.Globalization.CultureInfo("en-US"))!;
        OverwrittenName = resources.Strings.ResourceManager.GetString(nameof(resources.Strings.AccessUnitItemsMapLayerName), model.UiContext.CurrentUICulture)!; 
        RepositoryLoadState = LoadStates.DataReady;
        _accessControlConnector = acConnector;
        
        // Example: if model.Indexer is null, a new BuildingsAwareIndexer is created and
        // _ownsIndexer becomes true.
        Indexer = model.Indexer ?? new BuildingsAwareIndexer(model.BuildingsController);
        _ownsIndexer = model.Indexer == null;

        alarmsNotificationSubscriber.NullCheck();
        AlarmsNotificationSubscriber = alarmsNotificationSubscriber;
        // OfType is deferred, so the notification object sees AC unit items added later by
        // LoadItemsAsync, not just the empty collection that exists now.
        _layerAlarmNotification = new LayerAlarmNotification(Items.OfType<AccessControlUnitMapItem>(),  alarmsNotificationSubscriber);

        PrepareContextMenu();
        // Blocks until the connector finishes initializing. A cancellation propagates out of the
        // constructor, while other failures are only logged and the layer is still built.
        InitializeConnectorAsync(model.LoadCancellationTokenSource.Token).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Starts with a no-op handler. It is raised after an index rebuild and after collection
    /// changes that altered the index.
    /// </summary>
    public event EventHandler? ItemsChanged = (_, _) => { };

    #region Visibility Configurations
    
    private bool _isAcUnitBackgroundDiskVisible = true;
    private bool _isAcUnitTitleVisible = true;

    /// <summary>
    /// Indicates if the AcUnit background disc of this instance should be visible or not
    /// </summary>
    [Datafield]
    public bool IsAcUnitBackgroundDiskVisible
    {
        get => _isAcUnitBackgroundDiskVisible;
        // The compound OR only ever sets IsDirty, so a later assignment that changes nothing does
        // not clear an earlier dirty state.
        set => IsDirty |= SetProperty(ref _isAcUnitBackgroundDiskVisible, value);
    }

    /// <summary>
    /// Indicates if the AcUnit name of items of this layer should be visible or not
    /// </summary>
    [Datafield]
    public bool IsAcUnitTitleVisible
    {
        get => _isAcUnitTitleVisible;
        set => IsDirty |= SetProperty(ref _isAcUnitTitleVisible, value);
    }

    /// <summary>
    /// Exposes the AC-specific flag through the generic background-disc interface.
    /// </summary>
    public bool IsBackgroundDiskVisible => IsAcUnitBackgroundDiskVisible;

    /// <inheritdoc />
    public void SetBackgroundDiskVisibility(bool value, bool updateViewPoint = true)
    {
        SetAcUnitBackgroundDiskVisibility(value, updateViewPoint);
    }

    /// <summary>
    /// Exposes the AC-specific flag through the generic title interface.
    /// </summary>
    public bool IsTitleVisible => IsAcUnitTitleVisible;

    /// <inheritdoc />
    public void SetTitleVisibility(bool value, bool updateViewPoint = true)
    {
        SetAcUnitTitleVisibility(value, updateViewPoint);
    }

    #endregion
    
    [NotNull]
    public IObservable<IEnumerable<AlarmViewModel>> AlarmsNotificationSubscriber { get; } = null!;
    /// <summary>
    /// Reads the state held by the notification object. EnableAlarmsNotification and
    /// DisableAlarmsNotification change it.
    /// </summary>
    public bool AlarmsEnabled => _layerAlarmNotification.AlarmsEnabled;

    public override async Task<bool> LoadAsync(object datagram, UIContext context)
    {
        datagram.NullCheck();
        
        // A datagram of another type leaves layerData null, so the visibility flags keep their
        // current values and base.LoadAsync receives null.
        var layerData = datagram as AccessControlUnitLayerData;
        if (layerData != null)
        {
            // Visibility
            IsAcUnitBackgroundDiskVisible = layerData.IsACUnitBackgroundDiskVisible;
            IsAcUnitTitleVisible = layerData.IsACUnitTitleVisible;
        }
            
        // The flag setters above may have set IsDirty, so the flag is cleared after the base load
        // to mark the freshly loaded state as unchanged.
        var result = await base.LoadAsync(layerData!, context);
        
        LoadState = LoadStates.DataReady;
        CheckChildrenState();
        IsDirty = false;

        return result;
    }

    protected override Task<bool> LoadItemsAsync(UIContext context)
    {
        // Replaces the connector passed to the constructor with the model's current one, so
        // Dispose unregisters from the connector actually used for loading.
        _accessControlConnector = Model.AccessControlConnector;
        var acSystemManagers = _accessControlConnector.AccessControlSystemManagers.AsReadOnly();
        var acUnits = _accessControlConnector.GetAccessUnitsWithPosition(acSystemManagers);
        Items.AddRange(
            acUnits
                .Select(acUnit =>
                {
                    // Each unit gets a map item marked as Loaded. Items_CollectionChanged skips
                    // items marked this way, and they are indexed by RebuildIndex instead.
                    var mapItem = (AccessControlUnitMapItem?)Activator.CreateInstance(typeof(AccessControlUnitMapItem), this,
                        MapItemConstructorActions.Loaded);
                    mapItem?.Load(new AccessControlUnitMapItemData
                    {
                        ACUnitId = acUnit.Id,
                        ACSystemId = acUnit.AccessControlSystemManager.Id
                    }, context);

                    return mapItem;
                })!);
        // Alarms are enabled only after the items are added, so the notification sees the full set
        // of units.
        EnableAlarmsNotification();
        ItemsLoadState = LoadStates.DataReady;
        OnDoneLoadingItems();
        // All work is synchronous, so an already completed task is returned.
        return Task.FromResult(true);
    }

    protected override void OnDoneLoadingItems()
    {
        // Subscribing before RebuildIndex means changes made after the load are tracked
        // incrementally instead of through a full rebuild.
        Items.CollectionChanged += Items_CollectionChanged;
        RebuildIndex();
    }
    
    internal override void RollbackUnsavedData(MapLayerData datagram)
    {
        base.RollbackUnsavedData(datagram);
        // The cast throws if the datagram is not an AccessControlUnitLayerData.
        var data = (AccessControlUnitLayerData)datagram;
        IsAcUnitBackgroundDiskVisible = data.IsACUnitBackgroundDiskVisible;
        IsAcUnitTitleVisible = data.IsACUnitTitleVisible;
    }

    public void RebuildIndex()
    {
        // Skipped while a rebuild is in progress or once the model is disposed.
        if (_isIndexing || !CanBuildIndex())
		{
			return;
		}

        _isIndexing = true;
        
		try
        {
            // Adds every point item in Items and then takes the snapshot that later Reset events
            // are compared against.
            Indexer.AddItems(Items.OfType<IPointMapItem>());
            _indexedItems = Items.OfType<IPointMapItem>().ToList();
            OnItemsChanged();
        }
        catch (Exception ex)
        {
            // Failures are logged, not thrown, so a broken index never aborts loading.
            Model.Logger.LogError("Failed to initialize {Namespace} for instance {TypeName}. Exception: {Exception}.",
                Indexer.GetType().Namespace, GetType().Name, ex);
        }
        finally
        {
            // Resetting in finally makes sure a thrown exception cannot leave later rebuilds
            // blocked.
            _isIndexing = false;
        }
    }
    
    private bool CanBuildIndex() => !Model.IsDisposed;
    
    private void OnItemsChanged() => ItemsChanged?.Invoke(this, EventArgs.Empty);
    
    private void Items_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        var hasChanges = false;

        // Only items marked CreatedByUser are indexed here, because loaded items are already
        // indexed by RebuildIndex.
        if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
        {
            var newMapItems = e.NewItems.OfType<IPointMapItem>()
                .Where(item => item.ConstructorAction == MapItemConstructorActions.CreatedByUser)
                .ToList();
			
            if (newMapItems.Any())
            {
                Indexer.AddItems(newMapItems);
                hasChanges = true;
            }
        }
        else if ((e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null) || e.Action == NotifyCollectionChangedAction.Reset)
        {
            // For Reset, the removed items are those in the snapshot that are no longer in Items.
            // Example: snapshot {A, B, C} and Items {A} after the reset gives {B, C}.
            var removedMapItems = e.Action == NotifyCollectionChangedAction.Reset
                ? _indexedItems.Except(Items.OfType<IPointMapItem>()).ToList()
                : e.OldItems!.OfType<IPointMapItem>().ToList();
			
            if (removedMapItems.Any())
            {
                Indexer.RemoveItems(removedMapItems);
                hasChanges = true;
            }
        }

        // The snapshot is refreshed on every event, even when the indexer was not touched.
        _indexedItems = Items.OfType<IPointMapItem>().ToList();

        if (hasChanges)
        {
            OnItemsChanged();
        }
    }
    
    internal override IEnumerable<IPointMapItem> GetItemsInBuilding(IMapBuilding building)
    {
        // Answered from the indexer, so items that are not indexed are not returned.
        return Indexer.GetItemsIn(building);
    }

    public override object Save(UIContext context)
    {
        // The base result is cast to this layer's datagram type before the two visibility flags
        // are added.
        var data = ((AccessControlUnitLayerData)base.Save(context));
        data.IsACUnitBackgroundDiskVisible = IsAcUnitBackgroundDiskVisible;
        data.IsACUnitTitleVisible = IsAcUnitTitleVisible;
        return data;
    }

    public override void DeleteItems(IEnumerable<IMapItem> items, UIContext context)
    {
        items.NullCheck();
        var cts = new CancellationTokenSource();
        // The first step sets SaveState on the model's scheduler. The continuation runs on the
        // current synchronization context, and only if that step completed normally.
        Task.Factory.StartNew(() =>
        {
            SaveState = SaveStates.Saving;
        }, cts.Token, TaskCreationOptions.None, Model.TaskScheduler)
            .ContinueWith(async (task, dummy) =>
            {
                await Task.Delay(100, cts.Token); // workaround to make VM setup its context menu items before deleting
                try
                {
                    // The items are copied to a list once, so the deletes, the indexer call and
                    // RemoveItems all work on the same set.
                    var itemsThatWillBeRemoved = items.ToList();
                    // make sure AC server properly remove items...
                    var acUnits = itemsThatWillBeRemoved.OfType<AccessControlUnitMapItem>().ToList();
                    foreach (var acUnit in acUnits)
                    {
                        acUnit.Delete(context);
                    }
                    // The deleted units are passed to the indexer before they leave Items.
                    Indexer.IncludeExcludedItems(acUnits);
                    // SaveState becomes Persisted before RemoveItems runs. An exception in any
                    // step of the try sets it to Faulted and is reported to the model.
                    SaveState = SaveStates.Persisted;
                    RemoveItems(itemsThatWillBeRemoved, context);
                }
                catch (Exception ex)
                {
                    SaveState = SaveStates.Faulted;
                    Model.ReportDataError(ex);
                }
            }, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
    }

    protected override (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems)
    {
        // The caption and the text are each chosen from the multi-select or single-unit resource
        // strings.
        var deleteMapItemCaption = multipleItems
            ? resources.Strings.ItemDeleteCaption_RemoveAcUnitMultiSelection
            : resources.Strings.ItemDeleteCaption_RemoveAcUnit;
        var deleteMapItemText = multipleItems
            ? resources.Strings.ItemDeleteText_MultipleAcUnits
            : resources.Strings.ItemDeleteText_SingleAcUnit;
        return (deleteMapItemCaption, deleteMapItemText);
    }
    
    private async Task InitializeConnectorAsync(CancellationToken token)
    {
        try
        {
            await _accessControlConnector!.Initialize().ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown so that it reaches the blocking call in the constructor.
            throw;
        }
        catch (Exception ex)
        {
            // Other failures are logged. The layer then simply shows no AC units.
            Model.Logger.LogError("Failed to initialize the access control connector for {TypeName}. Access control units are not shown on the map. Exception: {Exception}.", GetType().Name, ex);
        }
    }

    /// <inheritdoc />
    public void SetAcUnitBackgroundDiskVisibility(bool value, bool updateViewPoint = true)
    {
        // Goes through the property, so the change also marks the layer dirty.
        IsAcUnitBackgroundDiskVisible = value;
    }

    /// <inheritdoc />
    public void SetAcUnitTitleVisibility(bool value, bool updateViewPoint = true)
    {
        IsAcUnitTitleVisible = value;
    }
    
    public void EnableAlarmsNotification()
    {
        // In setup mode alarm notification stays off.
        if (Model.ModelController.IsApplicationInSetupMode) return;
        _layerAlarmNotification.EnableAcUnit();
    }

    public void DisableAlarmsNotification()
    {
        // Passes true, whereas Dispose passes false to the same call.
        _layerAlarmNotification.DisableAcUnit(true);
    }
    
    private bool _disposed;

    protected override void Dispose(bool disposing)
    {
        // Runs only once and only for an explicit dispose. A finalizer call does nothing here.
        if (_disposed || !disposing)
            return;
        // Unregisters from whichever connector was set last, the constructor's or the one
        // LoadItemsAsync replaced it with.
        _accessControlConnector!.UnregisterMessageObject();
        Items.CollectionChanged -= Items_CollectionChanged;
        _disposed = true;
        // A shared indexer from the model is left alone.
        if (_ownsIndexer && Indexer is IDisposable indexer)
            indexer.Dispose();
        _layerAlarmNotification.DisableAcUnit(false);
        base.Dispose(true);
    }

    private void PrepareContextMenu()
    {
        // Loads the XAML resources that the AC unit context menu items rely on.
        AddResourceDictionary("resources/ContextMenu/AcUnitMapItemContextMenuItems.xaml");
    }

    public override ContextMenuData GetContextMenuData(ISelectableMapItem clickedItem,
        List<ISelectableMapItem> selectedItems, Func<string, object> resourceLookup)
    {
        var contextMenuData = base.GetContextMenuData(clickedItem, selectedItems, resourceLookup);
        var commandsMenuItems = new List<System.Windows.Controls.MenuItem>();
        // The cast assumes the clicked item is an AC unit map item and throws otherwise.
        var acUnitMapItem = (AccessControlUnitMapItem)clickedItem.MapItem;
        // Builds one menu item per command type the unit supports. Each command captures the
        // unit's system id, the unit id and the command type id.
        foreach (var commandType in acUnitMapItem.AcUnitItem.SupportedAccessControlCommandTypes)
        {
            var acSystemManager =
                Model.AccessControlConnector.AccessControlSystemManagers.FirstOrDefault(a => a.Id == acUnitMapItem.AcSystemId);
            // The unit's external id becomes the automation id of each command menu item.
            var externalId = acSystemManager!.GetExternalFromInternalId(acUnitMapItem.Id);
            var command = new DelegateCommand(_ =>
            {
                Model.AccessControlConnector.ExecuteCommand(
                    acUnitMapItem.AcSystemId,
                    acUnitMapItem.AcUnitId,
                    commandType.Id);
            }); 
            AddContextMenuItem(commandsMenuItems, commandType.Name, command, externalId);
        }

        // The command items come before the base items. Opening the menu records the clicked item
        // as ContextMenuOrigin, and closing it clears that again.
        var combinedContextMenuData = new ContextMenuData(commandsMenuItems.Concat(contextMenuData.MenuItems),
            _ =>
            {
                ContextMenuOrigin = clickedItem;
            }, _ =>
            {
                // hold no references to input parameter in dispose action
                ContextMenuOrigin = null;
            });
        // Appends the building-level visibility entries to the combined menu.
        return AddBuildingLevelContextMenuItems(resources.Strings.ContextMenu_BuildingAcUnitVisibleOnLevels, clickedItem, combinedContextMenuData);
    }
    
    private void AddContextMenuItem(List<System.Windows.Controls.MenuItem> menuItems, string header, System.Windows.Input.ICommand command, string automationId)
    {
        var menuItem = new System.Windows.Controls.MenuItem
        {
            Header = header,
            Command = command
        };
        // Setting the automation id lets UI automation tools find the menu item by the unit's
        // external id.
        menuItem.SetValue(AutomationProperties.AutomationIdProperty, automationId);
        menuItems.Add(menuItem);
    }
}
