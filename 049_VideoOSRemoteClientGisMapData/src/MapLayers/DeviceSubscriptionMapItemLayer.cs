/*
 * Base for layers that show one map item per device and keep those items in a building-aware
 * indexer used for clustering and per-building lookup. Once items finish loading, the layer
 * subscribes to collection changes and builds the index. After that, user-created additions and
 * all removals are mirrored into the indexer, and each reload of the buildings layer triggers a
 * full rebuild. Alarms from the observable given to the constructor reach the device items through
 * LayerAlarmNotification, and enabling them is skipped in setup mode. Disposal detaches every
 * handler and disposes the indexer only when the layer created it.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Common.MapRendering;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.Server.Common.Logging;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
  public abstract class DeviceSubscriptionMapItemLayer : MapItemLayer, IIndexerHost, IAlarmEnablingOnLayer
  {
    private readonly LayerAlarmNotification _layerAlarmNotification;
    /// <summary>
    /// Guards RebuildIndex against re-entry while AddItems or the ItemsChanged handlers are still
    /// running.
    /// </summary>
    private bool _isIndexing;
    private bool _disposed;
    /// <summary>
    /// Snapshot of the point items present after the last rebuild or collection change. A Reset
    /// carries no OldItems, so this snapshot is the only way to tell which items left.
    /// </summary>
    private List<IPointMapItem> _indexedItems = new List<IPointMapItem>();
    /// <summary>
    /// True only when the constructor built the default indexer; an injected indexer is never
    /// disposed by this layer.
    /// </summary>
    private readonly bool _ownsIndexer;

    protected DeviceSubscriptionMapItemLayer([NotNull]IGisMapModel model, Guid idSeed, [NotNull]IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber, [CanBeNull] IBuildingsAwareIndexer indexer) : base(model, idSeed)
    {
      alarmsNotificationSubscriber.NullCheck(nameof(alarmsNotificationSubscriber));
      AlarmsNotificationSubscriber = alarmsNotificationSubscriber;
      // Items.OfType is a deferred LINQ query, so each enumeration of it reflects the collection's
      // contents at that moment.
      _layerAlarmNotification = new LayerAlarmNotification(Items.OfType<DeviceMapItem>(), alarmsNotificationSubscriber);
      Indexer = indexer ?? new BuildingsAwareIndexer(model.BuildingsController, 3, 21);
      _ownsIndexer = indexer == null;
      // Removed again in Dispose, so the buildings controller does not keep calling into a
      // disposed layer.
      model.BuildingsController.OnBuildingsLayerLoaded += OnBuildingsControllerOnBuildingsLayerLoaded;
    }

    [NotNull]
    public IObservable<IEnumerable<AlarmViewModel>> AlarmsNotificationSubscriber { get; }

    [NotNull]
    public IBuildingsAwareIndexer Indexer { protected set; get;}

    public abstract Guid ClusterIconId { get; }

    public abstract IDictionary<Guid, ImageSource> DeviceIcons { get; }

    public abstract Guid DefaultDeviceIconId { get; }

    /// <summary>
    /// Gives the managed UI time to actually display something before taking more CPU on refreshing the map.
    /// </summary>
    private int UIWaitTimeToRefreshInMs
    {
      get { return 50; }
    }

    public override bool IsBuildingAware
    {
      get { return true; }
    }

    /// <summary>
    /// Linear scan over items of the given subtype; returns false for an empty layer or when no
    /// item of that type has the id.
    /// </summary>
    public bool HasDevice<TDeviceMapItem>(Guid deviceId) where TDeviceMapItem : DeviceMapItem
    {
      foreach (TDeviceMapItem deviceMapItem in Items.OfType<TDeviceMapItem>())
      {
        if (deviceMapItem.DeviceId == deviceId)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// No Fetching state is set here: LoadState goes straight to DataReady once the base load
    /// completes.
    /// </summary>
    public override async Task<bool> LoadAsync(object datagram, UIContext context)
    {
            bool res = await base.LoadAsync(datagram, context);
            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            IsDirty = false;
            return res;
        }
    /// <summary>
    /// Wraps the single item in an array for the indexer's batch call. DeleteDeviceMapItems later
    /// hands deleted items back through IncludeExcludedItems.
    /// </summary>
    internal void ExcludeFromClustering<TDeviceMapItem>(TDeviceMapItem deviceMapItem) where TDeviceMapItem : DeviceMapItem
    {
      Indexer.ExcludeFromClustering(new IPointMapItem[] { deviceMapItem });
    }

    internal override IEnumerable<IPointMapItem> GetItemsInBuilding(IMapBuilding building)
    {
      return Indexer.GetItemsIn(building);
    }

    public List<ClusterData> GetClusters(MapRectangle extent, double scale, List<IMapBuilding> buildingsInExtent, List<IMapBuilding> buildingsTooSmallToRender)
    {
      return Indexer.GetClusters(extent, scale, buildingsInExtent, buildingsTooSmallToRender);
    }

    /// <summary>
    /// The handler is attached only after the loaded items are in Items, so a single RebuildIndex
    /// indexes them in one batch.
    /// </summary>
    protected override void OnDoneLoadingItems()
    {
      Items.CollectionChanged += Items_CollectionChanged;
      RebuildIndex();
    }

    private void OnBuildingsControllerOnBuildingsLayerLoaded(object sender, EventArgs e)
    {
      RebuildIndex();
    }
    /// <summary>
    /// Starts with an empty handler, so raising the event needs no null check.
    /// </summary>
    public event EventHandler ItemsChanged = (a, b) => { };

    /// <summary>
    /// Indexes every point item now in Items, refreshes the snapshot and raises ItemsChanged. It
    /// returns at once while a rebuild is already running or after the model is disposed. Failures
    /// are logged and swallowed, and the finally block resets _isIndexing so later rebuilds are not
    /// blocked.
    /// </summary>
    public void RebuildIndex()
    {
      if (_isIndexing || !CanBuildIndex())
      {
        return;
      }

      _isIndexing = true;
      try
      {
        Indexer.AddItems(Items.OfType<IPointMapItem>());
        _indexedItems = Items.OfType<IPointMapItem>().ToList();
        OnItemsChanged();
      }
      catch (Exception exception)
      {
        Model.Logger.LogError("Failed to initialize {Namespace} for instance {TypeName}. Exception: {Exception}.",
          Indexer.GetType().Namespace, GetType().Name, exception);
      }
      finally
      {
        _isIndexing = false;
      }
    }

    private bool CanBuildIndex()
    {
      return !Model.IsDisposed;
    }

    private void OnItemsChanged()
    {
      ItemsChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Only items created by the user are indexed on Add, because loaded items are indexed by
    /// RebuildIndex. On Reset, which carries no OldItems, the items that left the collection are
    /// removed from the indexer.
    /// </summary>
    private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      bool itemsChanged = false;

      if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
      { 
        List<IPointMapItem> newItems = e.NewItems.OfType<IPointMapItem>()
          .Where(item => item.ConstructorAction == MapItemConstructorActions.CreatedByUser).ToList();

        if (newItems.Any())
        {
          Indexer.AddItems(newItems);
          itemsChanged = true;
        }
      }
      else if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset)
      {
        if (e.OldItems != null || e.Action == NotifyCollectionChangedAction.Reset)
        {
          // Example: the snapshot holds A, B and C, and after a Reset Items holds only C. Except
          // yields A and B, which are then removed from the indexer.
          List<IPointMapItem> removedItems = e.Action == NotifyCollectionChangedAction.Reset
            ? _indexedItems.Except(Items.OfType<IPointMapItem>()).ToList()
            : e.OldItems.OfType<IPointMapItem>().ToList();

          if (removedItems.Any())
          {
            Indexer.RemoveItems(removedItems);
            itemsChanged = true;
          }
        }
      }

      // The snapshot is refreshed after every event, including actions ignored above such as
      // Replace or Move, so the next Reset compares against current contents.
      _indexedItems = Items.OfType<IPointMapItem>().ToList();

      if (itemsChanged)
        OnItemsChanged();
    }

    /// <summary>
    /// Returns before any deletion happens, and must be called on a thread with a synchronization
    /// context, since FromCurrentSynchronizationContext requires one. Saving is set on the model's
    /// scheduler first. The continuation then runs on the caller's context: it waits 50 ms, deletes
    /// each TDeviceMapItem in turn, returns those items to clustering, marks the state Persisted
    /// and removes every given item, other types included. Any failure sets Faulted and is reported
    /// to the model.
    /// </summary>
    protected void DeleteDeviceMapItems<TDeviceMapItem, TDevice>(IEnumerable<IMapItem> items, UIContext context)
      where TDeviceMapItem : DeviceMapItem
      where TDevice : Device
    {
      items.NullCheck(nameof(items));

      var tokenSource = new CancellationTokenSource();

      Task.Factory.StartNew(() =>
      {
        SaveState = SaveStates.Saving;
      }, tokenSource.Token, TaskCreationOptions.None, Model.TaskScheduler).ContinueWith(async (task, dummy) =>
      {
        try
        {
          //Allow UI time to react before jamming it with more work...
          await Task.Delay(UIWaitTimeToRefreshInMs, tokenSource.Token);

          // The sequence is materialized once, so both the deletion loop and RemoveItems work on
          // the same items.
          List<IMapItem> itemsToRemove = items.ToList();
          List<TDeviceMapItem> tdeviceMapItemsToRemove = itemsToRemove.OfType<TDeviceMapItem>().ToList();
          foreach (TDeviceMapItem tdeviceMapItemToRemove in tdeviceMapItemsToRemove)
          {
            await tdeviceMapItemToRemove.DeleteAsync<TDevice>(context);
          }
          Indexer.IncludeExcludedItems(tdeviceMapItemsToRemove);
          SaveState = SaveStates.Persisted;
          RemoveItems(itemsToRemove, context);
        }
        catch (Exception exception)
        {
          SaveState = SaveStates.Faulted;
          Model.ReportDataError(exception);
        }

      }, TaskContinuationOptions.OnlyOnRanToCompletion,
        TaskScheduler.FromCurrentSynchronizationContext());
    }

    protected Task<bool> LoadDeviceMapItemsAsync<TDeviceMapItem, TDeviceMapItemData>(UIContext context, IEnumerable<Device> devices)
      where TDeviceMapItem : DeviceMapItem
      where TDeviceMapItemData : DeviceMapItemData, new()
    {
      Items.AddRange(devices.Select(device =>
      {
        // Items are created by reflection, so TDeviceMapItem needs a constructor taking this layer
        // and a MapItemConstructorActions value. The Loaded action keeps Items_CollectionChanged
        // from indexing these items on Add.
        var deviceMapItem = (TDeviceMapItem)Activator.CreateInstance(typeof(TDeviceMapItem), this, MapItemConstructorActions.Loaded);
        ((MapItem)deviceMapItem).Load(new TDeviceMapItemData { DeviceId = device.DeviceId }, context);
        return deviceMapItem;
      }));
      // Order matters: alarms are enabled, then items are marked ready, then OnDoneLoadingItems
      // attaches the collection handler and builds the index. All the work runs synchronously, and
      // the returned task is already complete.
      EnableAlarmsNotification();
      ItemsLoadState = LoadStates.DataReady;
      OnDoneLoadingItems();
      return Task.FromResult(true);
    }

    public bool AlarmsEnabled => _layerAlarmNotification.AlarmsEnabled;

    public void EnableAlarmsNotification()
    {
      // In setup mode the call returns without enabling; DisableAlarmsNotification has no such
      // check.
      if (Model.ModelController.IsApplicationInSetupMode)
        return;

      _layerAlarmNotification.Enable();
    }

    public void DisableAlarmsNotification()
    {
      _layerAlarmNotification.Disable(true);
    }

    public void HighlightDeviceAsRelated(Guid relatedDeviceIdentifier, IEnumerable<AlarmViewModel> alarms)
    {
      // Only the first device item with the id is used; an unknown id leaves every item unchanged.
      DeviceMapItem highlightOnDevice = Items.OfType<DeviceMapItem>().FirstOrDefault(x => x.DeviceId.Equals(relatedDeviceIdentifier));
      if (highlightOnDevice != null)
      {
        foreach (var alarm in alarms)
        {
          highlightOnDevice.Show(alarm);
        }
      }
    }

    public void UnhighlightDeviceAsRelated(Guid relatedDeviceIdentifier, IEnumerable<AlarmViewModel> alarms)
    {
      DeviceMapItem highlightOnDevice = Items.OfType<DeviceMapItem>().FirstOrDefault(x => x.DeviceId.Equals(relatedDeviceIdentifier));
      if (highlightOnDevice != null)
      {
        foreach (var alarm in alarms)
        {
          highlightOnDevice.Hide(alarm);
        }
      }
    }

    /// <summary>
    /// Cleanup runs only once, and only when disposing is true; a call with disposing false returns
    /// before anything, base.Dispose included. Handlers are detached before the base class
    /// disposes.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (_disposed || !disposing)
      {
        return;
      }

      _disposed = true;

      Items.CollectionChanged -= Items_CollectionChanged;
      _layerAlarmNotification.Disable(false);
      Model.BuildingsController.OnBuildingsLayerLoaded -= OnBuildingsControllerOnBuildingsLayerLoaded;
      if (_ownsIndexer)
        (Indexer as IDisposable)?.Dispose();
      base.Dispose(disposing);
    }
  }
}
