using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Drarivel;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    /// <summary>
    ///     Extened interface for map plugin context menu items to support internal mut plugin invocation.
    /// </summary>
    public interface IMapPlugInInternalContextMenuItem : IMapPluginContextMenuItem
    {
        /// <summary>
        ///     Converts context menu item to service context menu.
        /// </summary>
        /// <returns>service context menu item</returns>
        MapPlugInContextMenuItem ToServiceContextMenu();
    }
}
