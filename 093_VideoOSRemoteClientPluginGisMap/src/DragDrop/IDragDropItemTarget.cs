using System.Threading.Tasks;
using System.Windows;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapBuildings;

namespace VideoOS.RemoteClient.Plugin.GisMap.DragDrop
{
    /// <summary>
    /// Implemented by overlays that accept items dragged onto the map; CanDrop is asked first, and
    /// HandleDropAsync runs only for targets that accepted the drop.
    /// </summary>
    internal interface IDragDropItemTarget
    {
        /// <summary>
        /// Tells whether this overlay can process the type of draggable item
        /// contained in the DraggableItem.
        /// </summary>
        /// <param name="obj">The data which is being dragged from the source.
        /// This data contains all details about the draggable item.</param>
        /// <returns>true if this overlay claims it can successfully perform drop operation, false otherwise.</returns>
        bool CanDrop(IDataObject obj);

        /// <summary>
        /// When false, the target is not expected to receive a drop over a building, so mapLevel
        /// can be ignored.
        /// </summary>
        bool SupportsDropOnBuilding { get; }

        /// <summary>
        /// Implements a drop operation on a target overlay, given with the destination position in GIS coordinates,
        /// and the data being dropped. This implementation is associated with the DragDrop.Drop event.
        /// The specific logic to perform the drop operation is entirely within
        /// implementer's declaration, since it (deriving from this) manages the data, its behavior and its storage.
        /// </summary>
        /// <param name="e">Drop data arguments.</param>
        /// <param name="mapPoint">Destination coordinates in GIS space.</param>
        /// <param name="mapLevel">If drop is happening over a building.</param>
        /// <returns><see cref="Task"/></returns>
        Task HandleDropAsync(DragEventArgs e, MapPoint mapPoint, MapLevel mapLevel);

        /// <summary>
        /// Updates the drag cursor for the data being dragged over this target, usually in line
        /// with what CanDrop returns.
        /// </summary>
        void SetCursor(IDataObject data);
    }
}
