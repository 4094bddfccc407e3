using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Maps;

namespace VideoOS.Mobile.Portable.Maps
{
    /// <summary>
    /// Base class for IMapItem types. Derived classes should implement functionality for each map item type.
    /// </summary>
    /// <remarks>
    /// NOTE: this is still WiP!
    /// </remarks>
    public class MapItem : IMapItem
    {
        public MapItemTypes Type { get; set; }
        public string Name { get; set; }
        public Guid Id { get; set; }
        /// <summary>
        /// Readonly field, so the list can be filled but never replaced; Childrens exposes this
        /// same list.
        /// </summary>
        public readonly List<MapItem> SubItems = new List<MapItem>() ;
        /// <summary>
        /// A live view of SubItems, so later additions show through it.
        /// </summary>
        public IEnumerable<IMapItem> Childrens { get { return SubItems; } }


        /// <summary>
        /// Key / Value details dictionary. All details of a map entity is only loadable / retrievable / storable when it is really used (not for a Map item that is just used to display a map).
        /// </summary>
        public Dictionary<string, string> DetailsDict { get; set; }

        /// <summary>
        /// Key / Value details dictionary. All details of a map entity is only loadable / retrievable / storable when it is really used (not for a Map item that is just used to display a map).
        /// </summary>
        public ICollection<KeyValuePair<string, string>> Details
        {
            // Returns DetailsDict itself, so it is null while the details are not loaded.
            get
            {
                return DetailsDict;
            }
        }
    }
}
