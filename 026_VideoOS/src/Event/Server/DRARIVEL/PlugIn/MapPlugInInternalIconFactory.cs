/*
 * Wraps the given icon rather than copying it, so its values are still read from the passed icon.
 */
using VideoOS.EventServer.Maps.Domain.Drarivel;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    public class MapPlugInInternalIconFactory : IMapPlugInInternalIconFactory
    {
        #region Public methods

        public IMapPluginIcon CopyObject(IMapPluginIcon icon)
        {
            return new MapPlugInInternalIcon(icon);
        }

        #endregion Public methods
    }
}
