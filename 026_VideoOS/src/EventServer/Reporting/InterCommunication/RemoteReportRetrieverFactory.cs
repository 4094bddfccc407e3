/*
 * Two internal contracts for getting reports from other servers: the factory builds a retriever
 * for one server ID and TimeSpan timeout, and the retriever then produces the report for a user,
 * culture and time zone.
 */
using System;
using VideoOS.EventServer.Common.Domain.Security;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication;
using VideoOS.EventServer.Common.Domain.Config;

namespace VideoOS.EventServer.Reporting.InterCommunication
{
    internal interface IRemoteReportRetrieverFactory
    {
        IRemoteReportRetriever Create(Guid ServerId, TimeSpan timeout);
    }

    internal interface IRemoteReportRetriever
    {
        /// <summary>
        /// This takes its own int timeout beside the TimeSpan given to Create, and a set of server
        /// IDs.
        /// </summary>
        IntercommunicationReport GenerateReportUserId(InterCommunicationUserID userId, string culture, string timeZoneId, IntercommunicationReportRequest request, Guid[] serverIds, int timeout);
    }
}
