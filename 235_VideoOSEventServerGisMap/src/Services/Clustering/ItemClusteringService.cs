/*
 * Keeps map items in spatial indexers for clustering: one indexer per item kind, plus a main
 * indexer that holds the items of all kinds. Init rebuilds both from platform items. Add, Move and
 * Delete then apply each change to the kind indexer and to the main one, keeping them in step.
 * Cluster queries go to the indexer of the requested kind, and lookups by id go to the main
 * indexer. New indexers come from the factory passed to the constructor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering;
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.EventServer.GisMap.Services.Clustering {

    public class ItemClusteringService : IItemClusteringService {
        private Func<IMapItemIndexer> _indexerFactory;

        public IMapItemIndexer MainIndexer { get; }
        public IDictionary<Guid, IMapItemIndexer> Indexers { get; } = new Dictionary<Guid, IMapItemIndexer>();

        public ItemClusteringService(Func<IMapItemIndexer> indexerFactory) {
            indexerFactory.ValidateNotNull(nameof(indexerFactory));
            _indexerFactory = indexerFactory;
            MainIndexer = indexerFactory();
        }

        public void Init(IEnumerable<VideoOS.Platform.Item> items) {
            items.ValidateNotNull(nameof(items));
            // Clearing first drops earlier kind indexers; without it, CreateIndexer would throw
            // from Dictionary.Add on a kind already seen.
            Clear();

            // Each item is wrapped once in MapItem, and the same wrapped objects are passed to
            // both the kind indexer and the main indexer.
            var indexersData = items.GroupBy(i => i.FQID.Kind);
            var allItems = new List<IMapItem>();
            foreach(var kindGroup in indexersData) {
                var kindItems = kindGroup.Select(i => new MapItem(i)).ToArray();
                CreateIndexer(kindGroup.Key, kindItems);
                allItems.AddRange(kindItems);
            }

            MainIndexer.InitializeIndex(allItems);
        }

        public void Clear() {
            Indexers.Clear();
            MainIndexer.Clear();
        }

        public IList<IMapItemCluster> GetClusters(GetDrarivelItemsByKindAndAreaParams input) {
            return GetClusters(input, new WholeCellClusterStrategy());
        }

        public IList<IMapItemCluster> GetClusters(GetDrarivelItemsByKindAndAreaParams input, IClusteringStrategy clusteringStrategy) {
            input.ValidateNotNull(nameof(input));
            // An unknown kind yields null here rather than an exception, so a query for a kind
            // with no items returns an empty list.
            var indexer = GetIndexer(input.Kind, silent: true);
            if (indexer == null) {
                //we need to return empty collection otherwise REST API service cannot serialize the result and fails with 500 error
                return Array.Empty<MapItemCluster>();
            }

            // The area is cast to MapRectangle, and the threshold, minimum scale and level offset
            // pass to the indexer unchanged; only the cluster list of the result is returned.
            var clusters = indexer.GetClusters((MapRectangle)input.Area, input.ClusteringThreshold, input.MinimumScaleToCluster, input.ClusterLevelOffset, clusteringStrategy);
            return clusters.MapItemClusters;
        }

        public void Move(IMapItem item, double longitude, double latitude) {
            item.ValidateNotNull(nameof(item));
            var indexer = GetIndexer(item.Kind);
            // The item is excluded from both indexers before its coordinates change and inserted
            // again afterwards, so each index places it at the new position. The kind indexer must
            // already exist, or GetIndexer throws.
            indexer.ExcludeItems(new[] { item });
            MainIndexer.ExcludeItems(new[] { item });
            item.Longitude = longitude;
            item.Latitude = latitude;
            indexer.InsertExcludedItems(new[] { item });
            MainIndexer.InsertExcludedItems(new[] { item });
        }

        public void Delete(VideoOS.Platform.FQID itemFqid) {
            itemFqid.ValidateNotNull(nameof(itemFqid));
            var indexer = GetIndexer(itemFqid.Kind);
            // Throws KeyNotFoundException if the kind has no indexer or the id is not in it.
            var item = GetItem(indexer, itemFqid.ObjectId);
            indexer.RemoveItems(new[] { item });
            MainIndexer.RemoveItems(new[] { item });
        }

        public void Add(IMapItem newItem) {
            newItem.ValidateNotNull(nameof(newItem));
            var kind = newItem.Kind;
            // The first item of a new kind creates an empty indexer for that kind.
            var indexer = GetIndexer(kind, silent: true) ?? CreateIndexer(kind);
            indexer.AddItems(new[] { newItem });
            // After AddItems, each index gets InsertExcludedItems, the same call Move uses to put
            // an item back.
            indexer.InsertExcludedItems(new[] { newItem });
            MainIndexer.AddItems(new[] { newItem });
            MainIndexer.InsertExcludedItems(new[] { newItem });
        }

        public bool HasItem(VideoOS.Platform.FQID itemFqid) {
            itemFqid.ValidateNotNull(nameof(itemFqid));
            // Presence is checked by object id in the main indexer only, whatever the kind.
            return MainIndexer.AllItems.ContainsKey(itemFqid.ObjectId);
        }

        public IMapItem GetItem(VideoOS.Platform.FQID itemFqid) {
            itemFqid.ValidateNotNull(nameof(itemFqid));
            return MainIndexer.AllItems.Get(itemFqid.ObjectId);
        }

        private static IMapItem GetItem(IMapItemIndexer indexer, Guid id) {
            if (!indexer.AllItems.TryGetValue(id, out var item)) {
                throw new KeyNotFoundException("Cannot find item with id " + id);
            }
            return item;
        }

        /// <summary>
        /// With silent set, an unknown kind returns null instead of throwing.
        /// </summary>
        private IMapItemIndexer GetIndexer(Guid kind, bool silent = false) {
            if (!Indexers.TryGetValue(kind, out var indexer)) {
                if (silent) {
                    return null;
                }
                throw new KeyNotFoundException("The indexer with kind " + kind + " is not found. Check an item of this kind was previously added.");
            }
            return indexer;
        }

        private IMapItemIndexer CreateIndexer(Guid typeId) => CreateIndexer(typeId, null);

        /// <summary>
        /// A null items argument builds an empty index. Dictionary.Add throws if the kind already
        /// has an indexer.
        /// </summary>
        private IMapItemIndexer CreateIndexer(Guid typeId, System.Collections.Generic.IEnumerable<IMapItem> items) {
            var indexer = _indexerFactory();
            if (items != null) {
                indexer.InitializeIndex(items);
            } else {
                indexer.InitializeIndex();
            }
            Indexers.Add(typeId, indexer);
            return indexer;
        }
    }
}
