/*
 * Represents a building level with its map items and converts it to and from MapLevelData. The
 * contract constructor copies matching properties and maps each contract item to an
 * IBuildingMapItem through DatagramClassFactory. WcfObject copies the properties back and converts
 * each item through its own WcfObject. AuditLogAsync logs level additions, removals, renames and
 * changes, as well as items added or removed, found by comparing Ids with the previous level.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    [Datagram(typeof(MapLevelData))]
    public class Level : ILevel, IWcfObjectConvertible<MapLevelData>
    {
        public Level()
        {
            CopyPropertyHelper.AddPropertyMap<Level, MapLevelData>();
        }

        /// <summary>
        /// A null contract throws; when the contract's MapItems is null, no item sequence is built
        /// here.
        /// </summary>
        public Level(MapLevelData level)
        {
            if (level == null)
            {
                throw new System.ArgumentNullException(nameof(level));
            }

            CopyPropertyHelper.AddPropertyMap<Level, MapLevelData>();
            CopyPropertyHelper.CopyMatchingProperties(level, this, true);

            if (level.MapItems != null)
            {
                // Select is deferred, so MapItems is a lazy sequence: CreateBusinessObject runs
                // again for each contract item on every enumeration, which is why item comparisons
                // go by Id.
                MapItems = level.MapItems.Select(DatagramClassFactory<IBuildingMapItem>.CreateBusinessObject);
            }
        }

        private void WcfObjectCopyData(MapLevelData level)
        {
            CopyPropertyHelper.CopyMatchingProperties(this, level, true);
            // A null MapItems becomes an empty array, so the contract never carries null items;
            // otherwise ToArray materializes the converted items.
            level.MapItems = MapItems != null ? MapItems.Select(x => x.WcfObject).ToArray() : System.Array.Empty <BuildingMapItemData>();
        }

        public System.Guid Id { get; set; }
        public System.Guid BuildingId { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public int Order { get; set; }
        public IEnumerable<IBuildingMapItem> MapItems { get; set; }

        /// <summary>
        /// Builds a new contract object on every read. Virtual so that UnknownLevel can refuse
        /// conversion.
        /// </summary>
        public virtual MapLevelData WcfObject
        {
            get
            {
                MapLevelData level = new MapLevelData();

                WcfObjectCopyData(level);

                return level;
            }
        }

        /// <summary>
        /// serviceContainer, parameters and parameters.Building are required for every action,
        /// because each entry names the owning building. Actions other than Added, Removed and
        /// Changed log nothing.
        /// </summary>
        public virtual async Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, LevelAuditParameters parameters)
        {
            if (serviceContainer == null)
            {
                throw new System.ArgumentNullException(nameof(serviceContainer));
            }

            if (parameters == null)
            {
                throw new System.ArgumentNullException(nameof(parameters));
            }

            if (parameters.Building == null)
            {
                throw new System.ArgumentNullException(nameof(parameters), $"{nameof(parameters.Building)} can not be null");
            }

            if (auditAction == AuditAction.Added)
            {
                await serviceContainer.AuditLogger.LogLevelAddedAsync(userIds, Id, Name, parameters.Building.Name);

                // An added level also logs each of its items as added to it; a removal logs only
                // the level.
                if (MapItems != null)
                {
                    foreach (var mapItem in MapItems)
                    {
                        await serviceContainer.AuditLogger.LogMapItemAddedToLevelAsync(userIds, mapItem.Id, Name, parameters.Building.Name);
                    }
                }
            }
            else if (auditAction == AuditAction.Removed)
            {
                await serviceContainer.AuditLogger.LogLevelRemovedAsync(userIds, Id, Name, parameters.Building.Name);
            }
            else if (auditAction == AuditAction.Changed)
            {
                // Without an old level, a Changed audit writes no entries.
                if (parameters.OldLevel != null)
                {
                    // Exactly one of the renamed or changed entries is written, depending on
                    // whether the name differs.
                    if (parameters.OldLevel.Name != Name)
                    {
                        await serviceContainer.AuditLogger.LogLevelRenamedAsync(userIds, Id, parameters.OldLevel.Name, Name, parameters.Building.Name);
                    }
                    else
                    {
                        await serviceContainer.AuditLogger.LogLevelChangedAsync(userIds, Id, Name, parameters.Building.Name);
                    }

                    // When MapItems is null, no item entries are written.
                    if (MapItems != null)
                    {
                        BuildingMapItemComparer buildingMapItemComparer = new BuildingMapItemComparer();
                        // A missing old item list counts as empty, so every current item is logged
                        // as added.
                        var oldMapItems = parameters.OldLevel.MapItems ?? System.Array.Empty<IBuildingMapItem>();

                        // Except uses the Id comparer and returns distinct results. With current
                        // items {A, B} and old items {B, C}, A is logged as added here and C as
                        // removed in the next loop; a duplicated Id is logged once.
                        foreach (var buildingMapItem in MapItems.Except(oldMapItems, buildingMapItemComparer))
                        {
                            await serviceContainer.AuditLogger.LogMapItemAddedToLevelAsync(userIds, buildingMapItem.Id, Name, parameters.Building.Name);
                        }

                        foreach (var buildingMapItem in oldMapItems.Except(MapItems, buildingMapItemComparer))
                        {
                            await serviceContainer.AuditLogger.LogMapItemRemovedFromLevelAsync(userIds, buildingMapItem.Id, Name, parameters.Building.Name);
                        }
                    }
                }
            }
        }
    }
}
