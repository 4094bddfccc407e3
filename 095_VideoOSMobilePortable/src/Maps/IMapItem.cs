using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Maps
{
    /// <summary>
    /// An item of a map (the map itself, a camera, a hotzone...) with its sub-items.
    /// </summary>
    public interface IMapItem
    {
        MapItemTypes Type { get; }
        string Name { get; }
        Guid Id { get; }
        IEnumerable<IMapItem> Childrens { get; }
        ICollection<KeyValuePair<string, string>> Details { get; }
    }
}
