/*
 * Wraps the plug-in item, capturing its identity fields and name now and reading its other values
 * later.
 */
using VideoOS.EventServer.Maps.Domain.Drarivel;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    public class MapPlugInInternalItemFactory : IMapPlugInInternalItemFactory
    {
        #region Public methods

        public IMapPlugInInternalItem CopyObject(IMapPluginItem item)
        {
            return new MapPlugInInternalItem(item);
        }

        #endregion Public methods
    }
}
