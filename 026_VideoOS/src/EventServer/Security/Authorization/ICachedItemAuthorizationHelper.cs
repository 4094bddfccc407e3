/*
 * Bundles what an item authorization cache relies on: a clock and access checks inherited from
 * ITimeService and ISecurityService, host identity and configuration, communication control, a
 * sleep hook and per-user data fetchers.
 */
using System;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security.Authorization
{
    interface ICachedItemAuthorizationHelper : ITimeService, ISecurityService
    {
        IPacketHandler GetPacketHandler();

        Guid GuidHost { get; }
        string Authority { get; }

        Common.Domain.ConfigHost ConfigHost { get; }

        void CloseCommunication();
        void UpdateSecurityCommunication(SecurityCommunication newSecurityCommunication);

        void ThreadSleep(int milliseconds);

        IDataFetcher CreateDataFetcher(UserId userId);
    }
}
