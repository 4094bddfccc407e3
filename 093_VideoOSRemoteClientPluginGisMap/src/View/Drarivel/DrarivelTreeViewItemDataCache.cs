/*
 * Thread-safe cache of already-built child item lists, keyed by folder path, so a folder's
 * children can be reused instead of rebuilt.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.Drarivel
{
    public class DrarivelTreeViewItemDataCache
    {
        private ConcurrentDictionary<string, List<DrarivelTreeViewItemData>> _cache;
        internal DrarivelTreeViewItemDataCache()
        {
            _cache = new ConcurrentDictionary<string, List<DrarivelTreeViewItemData>>();
        }

        /// <summary>
        /// Returns null when nothing is cached for the path.
        /// </summary>
        public List<DrarivelTreeViewItemData> TryGetCachedDrarivelTreeViewItemData(string folderPath)
        {
            List<DrarivelTreeViewItemData> childItems = null;
            _cache.TryGetValue(folderPath, out childItems);

            return childItems;
        }

        /// <summary>
        /// The first list stored for a path wins. A later call returns false and keeps the old
        /// list, so only Clear lets entries be replaced.
        /// </summary>
        public bool TryCacheDrarivelTreeViewItemData(string folderPath, List<DrarivelTreeViewItemData> childItems)
        {
            return _cache.TryAdd(folderPath, childItems);
        }

        public void Clear()
        {
            _cache.Clear();
        }
    }
}
