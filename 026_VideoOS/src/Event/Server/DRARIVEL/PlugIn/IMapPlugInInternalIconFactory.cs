using VideoOS.EventServer.Maps.Domain.Drarivel;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    /// <summary>
    ///     Extened interface for icon factory to create shallow copied icon instances.
    /// </summary>
    public interface IMapPlugInInternalIconFactory
    {
        /// <summary>
        ///     Copies the given icon to a new instance.
        /// </summary>
        /// <param name="icon">icon</param>
        /// <returns>new icon instance with the same values as the original icon</returns>
        IMapPluginIcon CopyObject(IMapPluginIcon icon);
    }
}
