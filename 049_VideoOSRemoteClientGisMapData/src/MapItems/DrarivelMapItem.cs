/*
 * Wraps a device item from the platform configuration as a selectable map point that can't be
 * edited, with icons looked up per layer. Load reads the cluster count and, for a single item
 * inside a known building, hands the item to every level of that building. Save writes the base
 * datagram. When a configuration item exists, Save also pushes the current latitude and longitude
 * to it on the model's task scheduler without waiting for the result. Both icon properties share
 * one lookup that fills static caches keyed by layer id, so every item on one layer reuses the
 * same converted image.
 */
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.UI.Common.WPF;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using System.Collections.Concurrent;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.Common.SharedComponent;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    /// <summary>
    /// An item that represents a DRARIVEL item (device item) placed on the map by us
    /// </summary>
    [Datagram(typeof(DrarivelItemData))]
    public class DrarivelMapItem : PointMapItem, IDeletableMapItem
    {
        /// <summary>
        /// Created lazily by ConfigAPIItem and reused afterwards; it stays null for items that are
        /// clusters.
        /// </summary>
        private DRARIVELItem
            _drarivelItem;

        /// <summary>
        /// Used for items read from the store; the map id and the device item id get the same Guid,
        /// so ConfigAPIItem can build the configuration item from Id.
        /// </summary>
        public DrarivelMapItem(IMapLayer hostLayer, Guid id, int clusterCount) : base(hostLayer, MapItemConstructorActions.Loaded)
        {
            DrarivelItemId = Id = id;
            ClusterCount = clusterCount;
        }

        /// <summary>
        /// Used when a device is newly placed at a position; ClusterCount keeps its default of
        /// zero, which still lets ConfigAPIItem create a configuration item.
        /// </summary>
        public DrarivelMapItem(IMapLayer hostLayer, Guid id, MapPoint position) : base(hostLayer, position, Guid.Empty)
        {
            DrarivelItemId = Id = id;
        }

        
        /// <summary>
        /// Static, so shared by every instance. Entries are keyed by layer id, filled on the first
        /// lookup and never removed here; when two threads race, TryAdd keeps the first image.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, BitmapFrame> _iconCache = new ConcurrentDictionary<Guid, BitmapFrame>();
        private static readonly ConcurrentDictionary<Guid, BitmapFrame> _smallIconCache = new ConcurrentDictionary<Guid, BitmapFrame>();

        /// <summary>
        /// Returns null when ClusterCount is 2 or more and no item was created earlier; for
        /// example, a cluster of 5 devices has no single configuration item, so Save skips the
        /// position update.
        /// </summary>
        public IMIPItem ConfigAPIItem
        {
            get
            {
                if (ClusterCount < 2 && _drarivelItem == null)
                {
                    _drarivelItem = new DRARIVELItem(Model.ServerId, Id);
                }

                return _drarivelItem;
            }
        }

        [Datafield]
        public Guid DrarivelItemId { get; set; }

        [Datafield]
        public int ClusterCount { get; set; }

        [Datafield]
        public override System.Windows.Media.ImageSource IconImage
        {
            get
            {
                return GetBitmapFrameFromCache(_iconCache);
            }
        }

        [Datafield]
        public ImageSource IconImageSmall
        {
            get
            {

                // Asks the converter for frame 4 of the kind icon and caches the result apart from
                // the full icon.
                return GetBitmapFrameFromCache(_smallIconCache, 4);
            }
        }

        public override bool CanSelect
        {
            // By default, the map item is NOT selectable, change if necessary
            get { return true; }
        }

        // This method must be overridden in all descendants so they can initialize the item's private fields.
        public override bool BeginEdit(MapItemEditContext context)
        {
            // Returns false for every context, so this item never enters edit mode.
            return false;
        }

        public override void EndEdit()
        {
        }

        public override bool Load([NotNull] object datagram, UIContext context)
        {
            datagram.NullCheck();

            // Base Load sets Id, name, note and unknown data before the cluster count is read
            // here.
            var result = base.Load(datagram, context);
            var drarivelItemData = (DrarivelItemData)datagram;
            
            if (drarivelItemData == null)
            {
                throw new ArgumentNullException(nameof(datagram));
            }

            ClusterCount = drarivelItemData.ClusterCount;

            // Only single items whose building is known to the model are handed to building
            // levels.
            TryTurnUnknownIntoLevelItems(drarivelItemData);
            
            // Cleared again so that changes made while loading do not count as an edit.
            IsDirty = false;
            return result;
        }

        public override object Save(UIContext context)
        {
            var drarivelItemData = (DrarivelItemData)base.Save(context);

            if (ConfigAPIItem != null)
            {
                // Only latitude and longitude come from Position; the other three fields of the
                // positioning information are zero.
                ConfigAPIItem.GisPoint = new PositioningInformation(Position.Latitude, Position.Longitude, 0, 0, 0)
                    .ToString();
                
                // The save runs on the model's scheduler and this method returns before it
                // finishes. Data errors are reported to the model; any other exception faults the
                // task, and the continuation passes that task to ReportIfTaskFailed.
                Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            ConfigAPIItem.Save();
                        }
                        catch (DRARIVELException exception)
                        {
                            Model.ReportDataError(exception);
                        }
                    }, CancellationToken.None, TaskCreationOptions.None, Model.TaskScheduler)
                    .ContinueWith(task => Model.ReportIfTaskFailed(task), Model.TaskScheduler);
            }

            IsDirty = false;
            return drarivelItemData;
        }

        public override async Task ForceActivateAsync()
        {
            await base.ForceActivateAsync();
            // Once the base activation completes, the item becomes the single selection.
            Select(new SelectionOptions(SelectionType.SingleItem));
        }
        
        /// <summary>
        /// On a cache miss, scans every kind of every plugin for one whose id equals the layer id
        /// and converts its icon. If no kind matches, or the conversion gives null, it returns null
        /// and caches nothing, so the next call searches again.
        /// </summary>
        private BitmapFrame GetBitmapFrameFromCache(ConcurrentDictionary<Guid, BitmapFrame> cache, int? frameIndex = null)
        {
            if (!cache.TryGetValue(Layer.Id, out var iconImage))
            {
                foreach (var plugin in Model.QuadaRo)
                {
                    foreach (var kinds in plugin.Kinds)
                    {
                        if (kinds.Id == Layer.Id)
                        {
                            // frameIndex chooses between the converter overload that takes an
                            // explicit frame and the one that doesn't.
                            iconImage = frameIndex.HasValue ? 
                                DrarivelKindIconConverter.ConvertDrarivelKindIcon(kinds.Icon, kinds.Name, Model.Logger, (int)frameIndex) :
                                DrarivelKindIconConverter.ConvertDrarivelKindIcon(kinds.Icon, kinds.Name, Model.Logger);
                            
                            if (iconImage != null)
                            {
                                cache.TryAdd(Layer.Id, iconImage);
                            }
                        }
                    }
                }
            }

            return iconImage;
        }

        private void TryTurnUnknownIntoLevelItems(DrarivelItemData data)
        {
            if (!IsIndividualItemInBuilding(data, out var building))
            {
                return;
            }

            // Each level decides for itself whether to adopt this item; the loop does not stop at
            // the first level.
            foreach (var level in building.Levels)
            {
                level.TryTurnUnknownToLevelItem(this);
            }
        }
        
        private bool IsIndividualItemInBuilding(DrarivelItemData data, out IMapBuilding building)
        {
            building = null;
            
            // Short-circuits in order: for example, ClusterCount 3 returns false without touching
            // the dictionary, and an empty BuildingId also returns false with building left null.
            return data.ClusterCount == 1 &&
                    data.BuildingId != Guid.Empty &&
                    Model.BuildingsDictionary.TryGetValue(data.BuildingId, out building);
        }
    }
}
