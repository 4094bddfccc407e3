/*
 * Supplies the server configuration manager instance.
 */
namespace VideoOS.EventServer.Common.Infrastructure
{
    using VideoOS.EventServer.Common.Domain;

    public interface IServerConfigManagerProvider
    {
        IServerConfigManager GetServerConfigManager();
    }
}
