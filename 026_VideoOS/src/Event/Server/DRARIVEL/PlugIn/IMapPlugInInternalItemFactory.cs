using VideoOS.EventServer.Maps.Domain.Drarivel;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    /// <summary>
    /// Extened interface for item factory to create shallow copied plugin items.
    /// </summary>
    public interface IMapPlugInInternalItemFactory
    {
        /// <summary>
        /// Copies the given plugin item to a new instance.
        /// </summary>
        IMapPlugInInternalItem CopyObject(IMapPluginItem item);
    }
}
