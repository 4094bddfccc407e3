/*
 * Supplies the FQID of the server.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Communication
{
    using VideoOS.Platform;

    public interface IServerFqidProvider
    {
        FQID GetServerFqid();
    }
}
