/*
 * Combines the time and access-check services with the packet handler, host identity, config host
 * and security communication, and creates a data fetcher for each user.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Security;
using IUser = VideoOS.Common.UserAuthentication.IUser;

namespace VideoOS.Event.Server.Security.Authorization
{
    internal interface ICachedItemAuthorizationHelper : ITimeService, ISecurityService
    {
        IPacketHandler GetPacketHandler();

        Guid GuidHost { get; }

        string Authority { get; }

        ConfigHost ConfigHost { get; }

        void CloseCommunication();

        void UpdateSecurityCommunication(ISecurityCommunication newSecurityCommunication);

        /// <summary>
        /// Takes the delay in milliseconds.
        /// </summary>
        void ThreadSleep(int milliseconds);

        IDataFetcher CreateDataFetcher(IUser user);
    }
}
