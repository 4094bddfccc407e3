using System;
using System.Collections.Generic;

using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;
using VideoOS.Platform;

namespace VideoOS.Mobile.Mappings
{
    /// <summary>
    /// ItemMapper does lookups of item names from item ids
    /// </summary>
    public class ItemMapper
    {
        /// <summary>
        /// Setting name passed to DictionaryHelper to build the per-index key that holds the item
        /// kind's GUID.
        /// </summary>
        private readonly string _itemKindName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemMapper"/> class.
        /// </summary>
        /// <param name="itemKindName">The dict name of the item kind.</param>
        public ItemMapper(string itemKindName)
        {
            _itemKindName = itemKindName;
        }

        /// <summary>
        /// Map an item id to its name
        /// </summary>
        /// <param name="properties">All mapped properties from DictionaryHelper.mobileServerSettings</param>
        /// <param name="index">View index</param>
        /// <param name="itemValue">Item id</param>
        /// <returns>The sanitized item name</returns>
        public string MapName(Dictionary<string, string> properties, int index, string itemValue)
        {
            // Throws KeyNotFoundException if the indexed kind key is absent, and FormatException
            // if either GUID string is malformed. Neither is caught here.
            string recorderName = DictionaryHelper.GetParamPerIndexedValue(_itemKindName, index);
            Guid kindGuid = new Guid(properties[recorderName]);
            Guid itemGuid = new Guid(itemValue);
            // Characters <, > and ' are replaced with '_'. A GetItem result of null would throw
            // here.
            return Mobile.Portable.CharactersSanitizer.SanitizedCustom(VideoOS.Platform.Configuration.Instance.GetItem(itemGuid, kindGuid).Name, "<>\'", '_');
        }

    }
}
