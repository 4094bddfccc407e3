using System;
using System.Globalization;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using ReportContracts = VideoOS.Event.Server.WebService.InterCommunication;

namespace VideoOS.EventServer.Reporting
{
    /// <summary>
    /// One report request waiting in the report retriever's queue for a primary server: who asked,
    /// in which culture and time zone, for which servers, and how long the worker may wait.
    /// </summary>
    internal class ReportRetrieverQueueItem
    {
        public ReportRetrieverQueueItem(Guid queueId, IUser[] userIds, CultureInfo cultureInfo, TimeZoneInfo timeZone,
            ReportContracts.IntercommunicationReportRequest request, ConfigHost[] configHosts, int timeout, Guid wcfSessionId)
        {
            QueueId = queueId;
            UserIds = userIds;
            CultureInfo = cultureInfo;
            TimeZone = timeZone;
            Request = request;
            ConfigHosts = configHosts;
            Timeout = timeout;
            WcfSessionId = wcfSessionId;
        }

        public Guid QueueId { get; }

        public IUser[] UserIds { get; }

        public CultureInfo CultureInfo { get; }

        public TimeZoneInfo TimeZone { get; }

        public ReportContracts.IntercommunicationReportRequest Request { get; }

        public ConfigHost[] ConfigHosts { get; }

        public int Timeout { get; }

        public Guid WcfSessionId { get; }
    }
}
