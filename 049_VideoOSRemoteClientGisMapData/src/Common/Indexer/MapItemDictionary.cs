using System;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    /// <summary>
    /// A dictionary that contains map item elements for a region in a Grid.
    /// </summary>
    public class MapItemDictionary : SafeDictionary<Guid, IPointMapItem>
    {
        public MapItemDictionary() : base()
        {
        }

        public MapItemDictionary(SafeDictionary<Guid, IPointMapItem> dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Copies only the id-to-item entries. The items themselves are shared with the original.
        /// </summary>
        internal MapItemDictionary Copy()
        {
            return new MapItemDictionary(this);
        }
    }
}
