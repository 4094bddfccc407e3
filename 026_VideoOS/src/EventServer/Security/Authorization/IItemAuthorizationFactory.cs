using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// Builds the authorization variants, default, DRARIVEL, cached per item repository and event
    /// trigger, plus the security communications that the cached ones consult.
    /// </summary>
    public interface IItemAuthorizationFactory
    {
        /// <summary>
        /// Creates the default item authorization.
        /// </summary>
        IItemAuthorization CreateDefaultItemAuthorization();

        /// <summary>
        /// Creates the cached IEventReadtem authorization.
        /// </summary>
        /// <param name="itemStatus">The item status.</param>
        /// <param name="packetHandlerProvider">The packet handler provider.</param>
        /// <param name="userRepository">The user repository.</param>
        /// <param name="configHost">The configuration host.</param>
        ICachedItemAuthorization CreateCachedIEventReadtemAuthorization(ItemRepository itemStatus, IPacketHandlerProvider packetHandlerProvider,
            IUserRepository userRepository, ConfigHost configHost);

        /// <summary>
        /// Creates the DRARIVEL item authorization.
        /// </summary>
        IItemAuthorization CreateDRARIVELItemAuthorization();

        /// <summary>
        /// Creates the security communication.
        /// </summary>
        /// <param name="userRepository">The user repository.</param>
        /// <param name="configHost">The configuration host.</param>
        ISecurityCommunication CreateSecurityCommunication(IUserRepository userRepository, ConfigHost configHost);

        /// <summary>
        /// Creates the event trigger security communication.
        /// </summary>
        /// <param name="userRepository">The user repository.</param>
        /// <param name="configHost">The configuration host.</param>
        ISecurityCommunication CreateEventTriggerSecurityCommunication(IUserRepository userRepository, ConfigHost configHost);

        /// <summary>
        /// Creates the cached event trigger item authorization.
        /// </summary>
        /// <param name="itemStatus">The item status.</param>
        /// <param name="packetHandlerProvider">The packet handler provider.</param>
        /// <param name="userRepository">The user repository.</param>
        /// <param name="configHost">The configuration host.</param>
        ICachedItemAuthorization CreateCachedEventTriggerItemAuthorization(ItemRepository itemStatus, IPacketHandlerProvider packetHandlerProvider,
            IUserRepository userRepository, ConfigHost configHost);
    }
}
