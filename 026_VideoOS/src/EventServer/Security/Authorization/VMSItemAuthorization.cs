/*
 * Concrete multi-host cached authorization that reports its name as "VMSItemAuthorization" and
 * fills the cache only for BasicUser and User accounts. Item listing and host handling come from
 * MultiConfigHostCachedItemAuthorization.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Security;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Security;

namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// Caches rights to view
    /// </summary>
    public class VMSItemAuthorization : MultiConfigHostCachedItemAuthorization, IVMSItemAuthorization
    {
        protected override string Name
        {
            get { return @"VMSItemAuthorization"; }
        }

        public VMSItemAuthorization(IItemRepository itemStatus, IPacketHandlerProvider packetHandlerProvider, ConfigHost configHost, ISecurityCommunication securityCommunication)
            : base(itemStatus, packetHandlerProvider, configHost, securityCommunication)
        {
        }

        public override void FetchCache(IUser user)
        {
            if (user == null)
                throw new ArgumentNullException("user");

            // Other user types, such as API, skip the base fetch, so this class caches no rights
            // for them.
            if (user.Type == UserType.BasicUser || user.Type == UserType.User)
            {
                base.FetchCache(user);
            }
        }
    }
}
