/*
 * Loads the data the clustering services start from. It reads the set of plugin kind ids, the
 * enabled items of those kinds across the whole world area, and the buildings of one map, each
 * paired with its levels. Each method creates its own component from a factory and disposes it
 * through using, also when an exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;

namespace VideoOS.EventServer.GisMap.Services.Clustering {
    /// <summary>
    /// Reads DRARIVEL plugin kinds, enabled items and buildings through components made fresh per call
    /// and disposed afterwards.
    /// </summary>
    public sealed class MapDataObtainer : IMapDataObtainer {
        private readonly Func<IDrarivelItemComponent> _componentFactory;
        private readonly Func<IBuildingComponent> _buildingComponentFactory;

        public MapDataObtainer(
            Func<IDrarivelItemComponent> drarivelItemComponentFactory,
            Func<IBuildingComponent> buildingComponentFactory
        ) {
            drarivelItemComponentFactory.ValidateNotNull(nameof(drarivelItemComponentFactory));
            buildingComponentFactory.ValidateNotNull(nameof(buildingComponentFactory));
            _componentFactory = drarivelItemComponentFactory;
            _buildingComponentFactory = buildingComponentFactory;
        }
        public async Task<ISet<Guid>> GetGisMapKindsAsync(CancellationToken token) {
            using(var component = _componentFactory()) {

                // The token is not passed to this call and is checked only after it returns.
                var quadaRo = await component.GetQuadaRo(null, null, true);
                token.ThrowIfCancellationRequested();

                // Kind ids from all returned entries are flattened into one set, so a kind listed
                // twice appears once.
                return new HashSet<Guid>(
                    quadaRo.SelectMany(p => p.Kinds).Select(k => k.Id).Distinct()
                );
            }
        }

        public async Task<IList<VideoOS.Platform.Item>> GetEnabledItemsAsync(ISet<Guid> gisMapKinds, CancellationToken token) {
            using(var component = _componentFactory()) {
                var allItems = new List<VideoOS.Platform.Item>();
                // Kinds are queried one at a time; disabled items are dropped, and an empty kind
                // set gives an empty list.
                foreach(var kind in gisMapKinds) {
                    var items = await component.QueryItemsByKindAndArea(kind, BusinessObjects.Rectangle.WorldArea, token);
                    allItems.AddRange(items.Where(item => item.Enabled));
                }
                return allItems;
            }
        }

        public async Task<IList<BuildingInfo>> GetBuildingsAsync(Guid mapId, CancellationToken token) {
            using(var component = _buildingComponentFactory()) {
                var buildings = await component.QueryBuildingsByMapId(mapId, token);
                var allBuildings = new List<BuildingInfo>();
                // Levels are fetched with one awaited query per building, so N buildings cost N +
                // 1 queries.
                foreach(var building in buildings) {
                    var levels = await component.QueryLevelsByBuildingId(building.Id, token);
                    allBuildings.Add(new BuildingInfo(building, levels));
                }
                return allBuildings;
            }
        }
    }
}
