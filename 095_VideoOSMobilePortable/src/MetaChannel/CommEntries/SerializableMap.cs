/*
 * Converts MapItem trees to SerializableItem trees and back, recursing into children. Map types
 * are translated through the MapItemTypesHelper dictionaries, with Unknown used when no mapping
 * exists. Detail entries and properties are copied one-for-one in both directions.
 */
using System.Collections.Generic;
using System.Linq;

using VideoOS.Mobile.Portable.Maps;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Class for serialization MapItem (IMapItem)
    /// </summary>
    public class SerializableMap
    {
        /// <summary>
        /// Eager ToList, so the whole tree is converted during the call; a null sequence throws
        /// from Select.
        /// </summary>
        public static List<SerializableItem> GetItems(IEnumerable<MapItem> maps)
        {
            var result = 
                maps.Select(GetSerializedItem).ToList();
            return result;
        }

        public static SerializableItem GetSerializedItem(MapItem mapItem)
        {
            var item = new SerializableItem {Id = mapItem.Id, Name = mapItem.Name};
            // An unmapped map type is written as Unknown, so a later GetMapItem cannot restore the
            // original type.
            if (MapItemTypesHelper.MapToSerializedItemDict.ContainsKey(mapItem.Type))
            {
                item.SetItemType(MapItemTypesHelper.MapToSerializedItemDict[mapItem.Type]);
            }
            else
            {
                item.SetItemType(SerializableItemTypes.Unknown);
            }
            if (mapItem.DetailsDict != null)
            {
                foreach (var kvPair in mapItem.DetailsDict)
                {
                    if (!item.Properties.ContainsKey(kvPair.Key))
                    {
                        item.Properties.Add(kvPair.Key, kvPair.Value);
                    }
                    else
                    {
                        item.Properties[kvPair.Key] = kvPair.Value;
                    }
                }
            }
            // ToList is used only to test for emptiness; the children are then enumerated a second
            // time to convert them.
            if (mapItem.Childrens != null && 
                mapItem.Childrens.ToList().Count > 0)
            {
                foreach (MapItem child in mapItem.Childrens)
                {
                    item.Children.Add(GetSerializedItem(child));
                }
            }

            return item;
        }

        public static MapItem GetMapItem(SerializableItem item)
        {
            MapItem retItem = null;
            if (item != null)
            {
                // DetailsDict is always a new dictionary, so the result has one even when the item
                // has no properties.
                retItem = new MapItem {Id = item.Id, Name = item.Name, DetailsDict = new Dictionary<string, string>()};
                var itemType = item.GetItemType();
                if (MapItemTypesHelper.SerializedItemToMapDict.ContainsKey(itemType))
                {
                    retItem.Type = MapItemTypesHelper.SerializedItemToMapDict[itemType];
                }
                else
                {
                    retItem.Type = MapItemTypes.Unknown;
                }
                foreach (var kvPair in item.Properties)
                {
                    if (!retItem.DetailsDict.ContainsKey(kvPair.Key))
                    {
                        retItem.DetailsDict.Add(kvPair.Key, kvPair.Value);
                    }
                    else
                    {
                        retItem.DetailsDict[kvPair.Key] = kvPair.Value;
                    }
                }
                if (item.Children != null && item.Children.Count>0)
                {
                    foreach (var child in item.Children)
                    {
                        // A null child gives null from GetMapItem, and that null is added as a
                        // sub-item.
                        retItem.SubItems.Add(GetMapItem(child));
                    }
                }
            }
            return retItem;
        }
    }
}
