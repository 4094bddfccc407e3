/*
 * Creates a MapPlugInTypeEventHandler around the given permission manager, so it starts with empty
 * tables and the default item and icon factories.
 */
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    public class MapPlugInTypeEventHandlerFactory : IMapPlugInTypeEventHandlerFactory
    {
        public IMapPlugInTypeEventHandler NewObject(IPermissionManager permissionManager)
        {
            return new MapPlugInTypeEventHandler(permissionManager);
        }
    }
}
