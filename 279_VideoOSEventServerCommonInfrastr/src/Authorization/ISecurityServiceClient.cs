/*
 * Wraps a security service channel: it can be opened, closed or aborted, its communication state
 * read, and permission queried for a list of objects.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    using System.Net;
    using System.ServiceModel;
    using VideoOS.EventServer.Common.Domain;
    using VideoOS.Management.VmoClient.Proxy;

    public interface ISecurityServiceClient
    {
        CommunicationState State { get; }

        void Abort();

        void Close();

        bool[] HasPermissionByObjectList(
            string namespaceId,
            string identity,
            string actionId,
            string[] objectList);

        void Open();
    }
}
