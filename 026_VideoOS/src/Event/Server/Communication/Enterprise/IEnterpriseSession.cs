/*
 * Represents one connection to a remote server: Connect takes host config and a reply queue, and
 * Queue accepts commands such as disconnect.
 */
using VideoOS.Event.Server.Communication.Data;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication.Enterprise
{
    public interface IEnterpriseSession
    {
        bool Connect(ConfigHost configHost, XQueue queue);

        XQueue Queue { get; }

        string GetMasterToken();
    }
}
