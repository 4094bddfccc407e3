/*
 * Declares a class in the viewer builder namespace that has no members and no behavior.
 */
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    class DrarivelPluginMappingsBuilder
    {

    }
}
