/*
 * Builds item authorization objects and the security communication they depend on, choosing the
 * implementation from the ConfigHost's server type. Event server hosts get VMSItemAuthorization
 * with a Vmo read communication. Access control system hosts get AccessControlItemAuthorization
 * with SecurityCommunicationDB bound to the host Guid. Any other type yields null, so callers must
 * handle a null result. Event trigger authorization is always VMSItemAuthorization with
 * VmoEventTriggerSecurityCommunication, whatever the server type.
 */
using System;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.Event.Server.Security;

namespace VideoOS.EventServer.Security.Authorization
{
    public class ItemAuthorizationFactory : IItemAuthorizationFactory
    {
        public IItemAuthorization CreateDefaultItemAuthorization()
        {
            return new DefaultItemAuthorization();
        }

        /// <summary>
        /// userRepository is not checked here, but for both supported server types
        /// CreateSecurityCommunication throws ArgumentNullException if it is null.
        /// </summary>
        public ICachedItemAuthorization CreateCachedIEventReadtemAuthorization(ItemRepository itemStatus, IPacketHandlerProvider packetHandlerProvider, IUserRepository userRepository, ConfigHost configHost)
        {
            if (configHost == null)
                throw new ArgumentNullException(nameof(configHost));

            switch (configHost.Type)
            {
                case ConfigHost.ServerType.EventServer:
                    return new VMSItemAuthorization(itemStatus, packetHandlerProvider, configHost, CreateSecurityCommunication(userRepository, configHost));
                case ConfigHost.ServerType.AccessControlSystem:
                    return new AccessControlItemAuthorization(packetHandlerProvider, configHost, CreateSecurityCommunication(userRepository, configHost));
                default:
                    return null;
            }
        }

        public ICachedItemAuthorization CreateCachedEventTriggerItemAuthorization(ItemRepository itemStatus, IPacketHandlerProvider packetHandlerProvider, IUserRepository userRepository, ConfigHost configHost)
        {
            if (configHost == null)
                throw new ArgumentNullException(nameof(configHost));

            // Unlike the read variant, the server type is not consulted here, and the trigger
            // communication is built from configHost alone.
            return new VMSItemAuthorization(itemStatus, packetHandlerProvider, configHost, new VmoEventTriggerSecurityCommunication(configHost));
        }

        public IItemAuthorization CreateDRARIVELItemAuthorization()
        {
            return new DRARIVELItemAuthorization();
        }

        public ISecurityCommunication CreateSecurityCommunication(IUserRepository userRepository, ConfigHost configHost)
        {
            if (userRepository == null)
                throw new ArgumentNullException(nameof(userRepository));
            if (configHost == null)
                throw new ArgumentNullException(nameof(configHost));

            // Server types other than the two handled below fall through to the null return.
            switch (configHost.Type)
            {
                case ConfigHost.ServerType.EventServer:
                    return new VmoItemReadSecurityCommunication(configHost);

                case ConfigHost.ServerType.AccessControlSystem:
                    return new SecurityCommunicationDB(userRepository, configHost.GuidHost);
            }
            return null;
        }

        public ISecurityCommunication CreateEventTriggerSecurityCommunication(IUserRepository userRepository, ConfigHost configHost)
        {
            if (userRepository == null)
                throw new ArgumentNullException(nameof(userRepository));
            if (configHost == null)
                throw new ArgumentNullException(nameof(configHost));

            // Both arguments are checked, but only configHost is passed to the communication
            // object.
            return new VmoEventTriggerSecurityCommunication(configHost);
        }
    }
}
