using System;
using System.Threading.Tasks;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapBuildings;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A map item placed at a point (<see cref="MapItems.PointMapItem"/>): its position, icon and z-order, the
    /// building levels it stands on, and its edit, dim and selection states.
    /// </summary>
    public interface IPointMapItem : IMapItem, ISelectableMapItem, IEditableMapItem, IMapPosition
    {
        new MapPoint Position { get; set; }

        ImageSource IconImage { get; }

        Guid IconId { get; set; }

        int ZIndex { get; set; }

        bool IsDimmed { get; set; }

        IContextMenuAwareMapLayer ContextMenuAwareLayer { get; }

        Task ForceActivateAsync();

        bool AddItemToLevel(IMapLevel level, bool removeFromOtherLevels);

        bool RemoveFromAllLevels();
    }
}
