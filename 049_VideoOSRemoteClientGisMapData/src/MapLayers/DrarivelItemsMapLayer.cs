using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers;

/// <summary>
/// Layer of plug-in items on the map. Keeps a set of the items' DrarivelItemId values beside Items so
/// HasItem is a set lookup; every path that adds or removes items also updates that set.
/// </summary>
[Datagram(typeof(DrarivelLayerData))]
public class DrarivelItemsMapLayer : MapLayer, IFixedZOrderMapItemLayer
{
    private VideoOS.Platform.ConfigurationItems.DRARIVELKind _drarivelKind;
    private bool _loadedItemsChangedChecked;

    /// <summary>
    /// Created on first use from the server id and this layer's Id, then reused for the layer's
    /// lifetime.
    /// </summary>
    public VideoOS.Platform.ConfigurationItems.DRARIVELKind DrarivelKind => _drarivelKind ??= new VideoOS.Platform.ConfigurationItems.DRARIVELKind(Model.ServerId, Id);

    public override bool IsBuildingAware => true;

    private readonly HashSet<Guid> _itemsGuids = new HashSet<Guid>();
    public event EventHandler<DrarivelMapItemAddedRemovedArgs> DrarivelItemAdded = (a, b) => { };
    public event EventHandler<DrarivelMapItemAddedRemovedArgs> DrarivelItemRemoved = (a, b) => { };

    /// <summary>
    /// Creates a DRARIVEL map item layer
    /// </summary>
    /// <param name="model"></param>
    public DrarivelItemsMapLayer(IGisMapModel model, Guid kind)
        : base(model, kind)
    {
    }

    /// <summary>
    /// Load the DRARIVEL map item layer data from the proxy class
    /// </summary>
    /// <param name="datagram">the data for this map layer as a server datagram</param>
    /// <param name="context">UI context - store globally changing variables that reflect the current state of the UI</param>
    public override async Task<bool> LoadAsync(object datagram, UIContext context)
    {
        // Throws before the cast; a datagram of another type becomes null and fails at the
        // AnyItemsOnMap read below.
        datagram.NullCheck(nameof(datagram));

        var data = datagram as DrarivelLayerData;
        // Cleared before the base load because the base load adds items through AddItemsDirect,
        // which refills the set.
        _itemsGuids.Clear();

        var result = await base.LoadAsync(data,  context);
        AnyItemsOnMap = data.AnyItemsOnMap;
        LoadState = LoadStates.DataReady;

        CheckChildrenState();
        IsDirty = false;

        return result;
    }

    /// <summary>
    /// Re-adds every item in Items, not only the candidates; the set ignores duplicates, so this
    /// stays correct.
    /// </summary>
    protected override void AddItemsDirect(IEnumerable<IMapItem> candidateItems)
    {
        base.AddItemsDirect(candidateItems);

        // Update the items guids
        foreach (var drarivelMapItem in Items.Cast<DrarivelMapItem>())
        {
            _itemsGuids.Add(drarivelMapItem.DrarivelItemId);
        }
    }

    protected override void RemoveItemsDirect(List<IMapItem> deletedItems)
    {
        base.RemoveItemsDirect(deletedItems);

        // Update the items guids
        foreach (var deletedItem in deletedItems)
        {
            // The cast throws if a non-DrarivelMapItem is deleted from this layer.
            _ = _itemsGuids.Remove(((DrarivelMapItem) deletedItem).DrarivelItemId);
        }
    }

    public void AddItem(DrarivelMapItem drarivelMapItem)
    {
        // Duplicate ids are not added twice, but the added event and the background check still
        // run.
        if (!HasItem(drarivelMapItem.DrarivelItemId))
        {
            Items.Add(drarivelMapItem);
            _itemsGuids.Add(drarivelMapItem.DrarivelItemId);
        }

        OnDrarivelItemAdded(drarivelMapItem);

        // Snapshot taken on the calling thread so the background task does not enumerate Items
        // while it changes.
        var visibleItems =Items.ToList();
        // Call on background thread as this might take some time and boot slow startup time
        _ = Task.Run(async () => await LoadedItemsChangedAsync(visibleItems));
    }

    public override object Save(UIContext context)
    {
        // The visibility is written to the plug-in kind configuration and saved before the layer
        // datagram is built.
        DrarivelKind.DisplayOnGisMap = IsVisible;
        ((IConfigurationItem)DrarivelKind).Save();
        var drarivelLayerData = base.Save(context);

        return drarivelLayerData;
    }

    public override bool IsValid(MapLayerData mapLayerData)
    {
        return true;
    }

    [Datafield]
    public bool AnyItemsOnMap { get; set; }

    public bool HasItem(Guid drarivelItemId)
    {
        return _itemsGuids.Contains(drarivelItemId);
    }

    public DrarivelMapItem GetItem(Guid drarivelItemId)
    {
        return Items.Cast<DrarivelMapItem>().FirstOrDefault(drarivelMapItem => drarivelMapItem.DrarivelItemId == drarivelItemId);
    }
    /// <summary>
    /// Asks the server at most once per empty run: the flag is set on the first empty call and
    /// cleared when items appear or by ForceLoadedItemsCheck.
    /// </summary>
    public async Task LoadedItemsChangedAsync(IEnumerable<IMapItem> visibleItems)
    {
        if (!visibleItems.Any() && !_loadedItemsChangedChecked)
        {
            _loadedItemsChangedChecked = true;

            // Only servers with DrarivelItems capability level 2 can answer the query; older ones make
            // AnyItemsOnMap true.
            if (Model.ServerCapabilities.HasCapability(GisMapSharedData.Constants.ServerCapabilities.DrarivelItems, 2))
            {
                // Only look for it when this is called as then we are at the correct zoomlevel
                try
                {
                    var reply = await Model.DrarivelClient.GetDrarivelItemsByKindAsync(new()
                    {
                        Kind = Id
                    });
                    AnyItemsOnMap = reply.AnyItemsOnMap;
                }
                catch (Exception ex)
                {
                    // A failed query is reported and AnyItemsOnMap keeps its previous value; the
                    // flag stays set, so no retry follows.
                    Model.ReportDataError(ex);
                }
            }
            else
            {
                AnyItemsOnMap = true; // In old version we gave loaded items changed when we changed visibility
            }
        }
        else if (visibleItems.Any())
        {
            _loadedItemsChangedChecked = false;
            AnyItemsOnMap = true;
        }
    }

    public void ForceLoadedItemsCheck()
    {
        _loadedItemsChangedChecked = false;
    }

    private void OnDrarivelItemAdded(DrarivelMapItem drarivelMapItem)
    {
        this.DrarivelItemAdded(this, new DrarivelMapItemAddedRemovedArgs(drarivelMapItem));
    }

    [SuppressMessage("CodeQuality", "IDE0079:Remove unnecessary suppression", Justification = "<Pending>")]
    [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
    public override void DeleteItems(IEnumerable<IMapItem> items, UIContext context)
    {
        // The first failing save stops the loop; items before it stay removed and later ones are
        // not tried.
        try
        {
            foreach (var item in items.OfType<DrarivelMapItem>())
            {
                // Remove the item when we save the config since we only use IMIPItem ( required by the datamodel).
                var drarivelItem = item.ConfigAPIItem;
                // The item is taken off the map by clearing its position and saving the
                // configuration, not by changing Items here.
                drarivelItem.GisPoint = "POINT EMPTY";
                drarivelItem.Save();
                DrarivelItemRemoved(this, new DrarivelMapItemAddedRemovedArgs(item));
            }
        }
        catch (Exception ex)
        {
            Model.ControllerManager.ServerCommandController.HandleCommandExceptionIfNessesary(ex, true, Guid.Empty,
                null);
        }
    }

    public override (string Caption, string Text) GetDeleteItemCaptionAndText(bool multipleItems)
    {
        string caption = multipleItems ? Strings.ItemDeleteCaption_RemovePlugInElementMultiSelection : Strings.ItemDeleteCaption_RemovePlugInElement;
        string text = multipleItems ? Strings.ItemDeleteText_MultiplePlugInElements : Strings.ItemDeleteText_SinglePlugInElement;

        return (caption, text);
    }

    private bool _disposed;
    protected override void Dispose(bool disposing)
    {
        // Runs once, and only from Dispose; a finalizer call does nothing here.
        if (_disposed || !disposing)
        {
            return;
        }
        _disposed = true;

        _itemsGuids.Clear();

        base.Dispose(disposing);
    }

    public override string ToString()
    {
        return FormattableString.Invariant($"Name:{Name} PluginName:{DrarivelKind.PluginName} IsBuildingAware:{IsBuildingAware}");
    }
}

/// <summary>
/// A drarivel item got added or removed to the Drarivel item layer - tell the world.
/// </summary>
public class DrarivelMapItemAddedRemovedArgs : EventArgs
{
    public DrarivelMapItem DrarivelMapItem { get; }

    public DrarivelMapItemAddedRemovedArgs(DrarivelMapItem drarivelMapItem)
    {
        DrarivelMapItem = drarivelMapItem;
    }
}
