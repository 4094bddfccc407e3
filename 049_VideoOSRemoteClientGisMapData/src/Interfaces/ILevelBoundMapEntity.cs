using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A map item that are bound to a level in the map. I.e. this items is only visible when this level is selected.
    /// </summary>
    public interface ILevelBoundMapEntity
    {
        /// <summary>
        /// The result reports whether the datagram could be bound.
        /// </summary>
        bool BindFrom(object datagram);

        /// <summary>
        /// The level the items in bound, or null if the item is not bound to a level.
        /// </summary>
        [CanBeNull]
        MapBuildings.MapLevel Level { get; set; }
    }
}
