using System.Windows.Controls;

using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DrarivelItemMarker;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.ContextMenuUtils
{
    /// <summary>
    /// Describes an object that will create part of a TreeView context menu for a DRARIVEL item.
    /// </summary>
    internal interface IDrarivelItemContextMenuElement
    {
        /// <summary>
        /// Creates part of the ContextMenu depending on the drarivel item type.
        /// </summary>
        /// <param name="marker">DrarivelItem marker.</param>
        /// <param name="itemConfig">DrarivelItem configuration.</param>
        /// <returns>MenuItem.</returns>
        MenuItem Create(IDrarivelItemMarker marker, IMIPItem itemConfig);
    }
}
