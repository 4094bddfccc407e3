/*
 * Supplies the cached authorization base class with the elements of the access control system
 * registered for this config host, and refreshes cached rights when the access control
 * configuration changes. AllItems and ItemExists both look the system up through
 * AccessControlManager.Instance by ConfigHost.GuidHost. When no system or manager is registered,
 * both report that nothing exists. PacketHandlerMessageTypes adds
 * AccessControlConfigurationChanged to the base list so that HandlerPackageHandlerMessage receives
 * that message. FetchCache fills the cache only for API users.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Security.Authorization;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.EventServer.Security.Authorization
{
    public class AccessControlItemAuthorization : CachedItemAuthorization, IAccessControlItemAuthorization
    {
        public AccessControlItemAuthorization(IPacketHandlerProvider packetHandlerProvider, VideoOS.EventServer.Common.Domain.ConfigHost configHost, ISecurityCommunication securityCommunication)
            : base(packetHandlerProvider, configHost, securityCommunication)
        {
        }

        /// <summary>
        /// Collect all access control elements
        /// </summary>
        /// <returns>Every element ID and its type Guid</returns>
        protected override ReadOnlyCollection<Tuple<string, Guid>> AllItems
        {
            get
            {
                List<Tuple<string, Guid>> items = new List<Tuple<string, Guid>>();
                // If no access control system or manager is found for this host, the result is an
                // empty read-only list rather than an exception.
                IAccessControlSystem accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(ConfigHost.GuidHost);
                if (accessControlSystem != null)
                {
                    AccessControlSystemManager accessControlItemRepository = accessControlSystem.GetAccessControlSystemManager();
                    if (accessControlItemRepository != null)
                    {
                        foreach (VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlElement accessControlElement in accessControlItemRepository.GetAccessControlElements())
                        {
                            // Element Guids are stored as strings because the base class keys
                            // items by string id, and the element's TypeId is kept as its kind.
                            items.Add(new Tuple<string, Guid>(accessControlElement.Id.ToString(), accessControlElement.TypeId));
                        }
                    }
                }
                return items.AsReadOnly();
            }
        }

        protected override bool ItemExists(string id)
        {
            // Ids that are not Guid text are reported as missing without querying the system; for
            // example, "door-1" returns false.
            if (!Guid.TryParse(id, out Guid itemGuid))
            {
                return false;
            }

            IAccessControlSystem accessControlSystem = AccessControlManager.Instance.GetAccessControlSystem(ConfigHost.GuidHost);
            if (accessControlSystem != null)
            {
                AccessControlSystemManager accessControlItemRepository = accessControlSystem.GetAccessControlSystemManager();
                if (accessControlItemRepository != null && accessControlItemRepository.GetAccessControlElement(itemGuid) != null)
                {
                    return true;
                }
            }
            return false;
        }

        protected override string Name
        {
            get { return "AccessControlItemAuthorization"; }
        }

        protected override IEnumerable<MessageType> PacketHandlerMessageTypes
        {
            get
            {
                List<MessageType> messageTypes = new List<MessageType>();
                // The base list is copied first so the messages the base class subscribes to stay
                // subscribed, and the access control message is appended.
                messageTypes.AddRange(base.PacketHandlerMessageTypes);
                messageTypes.Add(MessageType.AccessControlConfigurationChanged);
                return messageTypes;
            }
        }

        protected override void HandlerPackageHandlerMessage(Msg message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            // Base handling runs for every message before the access-control-specific case below.
            base.HandlerPackageHandlerMessage(message);

            switch (message.MessageId)
            {
                case MessageType.AccessControlConfigurationChanged:
                    string stringData = message.Data;
                    if (stringData != null)
                    {
                        // The message Data string is handed unchanged to SchedulePreFetchForUser,
                        // and a message with null Data is ignored.
                        SchedulePreFetchForUser(stringData);
                    }
                    break;
            }
        }

        public override void FetchCache(IUser user)
        {
            if (user == null) throw new ArgumentNullException("user");

            // Any other user type leaves the cache unfilled in this class.
            if (user.Type == UserType.API)
            {
                base.FetchCache(user);
            }
        }
    }
}
