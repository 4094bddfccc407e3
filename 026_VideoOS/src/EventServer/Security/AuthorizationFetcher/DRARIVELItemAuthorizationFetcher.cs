/*
 * Users are added and removed by SID, and each entry pairs the user with the object ids computed
 * for it when it was added or last changed. Start registers one receiver for system configuration
 * changes; Close removes it and forgets all users, so after Close the users must be added again.
 * On each change every user's set is recomputed and compared with the stored one, and only a set
 * that differs is stored and queued to the packet handler.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Security.AuthorizationFetcher
{
    /// <summary>
    /// Keeps, for each observed user, the items of one plug-in's item kinds that the user may see
    /// (read permission, by the platform's CheckPermission). When the system configuration changes
    /// the lists are built again, and a user whose list changed is signalled to the host as the
    /// access control fetcher signals it.
    /// </summary>
    public class DRARIVELItemAuthorizationFetcher : IItemAuthorizationFetcher
    {
        private readonly PluginDefinition _pluginDefinition;
        private readonly ConfigHost _configHost;
        private readonly IPacketHandler _packetHandler;
        private readonly IDrarivelMessageHandler _drarivelMessageHandler;
        private readonly ConcurrentDictionary<string, Tuple<IUser, HashSet<Guid>>> _users = new ConcurrentDictionary<string, Tuple<IUser, HashSet<Guid>>>();
        private object _configurationChangedReceiver;

        public DRARIVELItemAuthorizationFetcher(PluginDefinition pluginDefinition, ConfigHost configHost, IAuditLogger auditLogger, IPacketHandlerProvider packetHandlerProvider, IDrarivelMessageHandler drarivelMessageHandler, IConfigFilterManager configFilterManager)
        {
            _pluginDefinition = pluginDefinition ?? throw new ArgumentNullException(nameof(pluginDefinition));
            _configHost = configHost ?? throw new ArgumentNullException(nameof(configHost));
            // The packet handler is chosen by the config host's type and stays fixed for the life
            // of the fetcher.
            _packetHandler = (packetHandlerProvider ?? throw new ArgumentNullException(nameof(packetHandlerProvider))).GetPacketHandler(configHost.Type);
            _drarivelMessageHandler = drarivelMessageHandler ?? throw new ArgumentNullException(nameof(drarivelMessageHandler));
        }

        public void Start()
        {
            // Registers at most once, so calling Start again while started adds no second
            // receiver.
            if (_configurationChangedReceiver == null)
                _configurationChangedReceiver = _drarivelMessageHandler.RegisterReceiver(ConfigurationChanged, new MessageIdFilter(MessageId.System.SystemConfigurationChangedIndication), EnvironmentManager.MessageReceiverHint.None);
        }

        public void Close()
        {
            if (_configurationChangedReceiver != null)
            {
                _drarivelMessageHandler.UnRegisterReceiver(_configurationChangedReceiver);
                _configurationChangedReceiver = null;
            }
            _users.Clear();
        }

        public void AddUser(IUser user)
        {
            if (user == null)
                throw new ArgumentNullException("user");
            if (user.Sid == null)
                throw new ArgumentNullException("user, Sid is null.");
            // TryAdd keeps the first entry for a SID: adding the same user again neither replaces
            // the user nor recomputes its items.
            _users.TryAdd(user.Sid, Tuple.Create(user, AllowedItems(user)));
        }

        public void RemoveUser(IUser user)
        {
            if (user == null)
                throw new ArgumentNullException("user");
            if (user.Sid == null)
                throw new ArgumentNullException("user, Sid is null.");
            _users.TryRemove(user.Sid, out _);
        }

        private HashSet<Guid> AllowedItems(IUser user)
        {
            // Null item nodes, or a null item list for a kind, count as empty, so a plug-in
            // without nodes gives every user an empty set.
            var items = (_pluginDefinition.ItemNodes ?? new List<VideoOS.Platform.Admin.ItemNode>())
                .SelectMany(node => VideoOS.Platform.Configuration.Instance.GetItemsByKind(node.ItemKind) ?? new List<Item>());
            // Before the GENERIC_READ check the SID is upper-cased with the invariant culture, and
            // a null MemberOf becomes no groups. Only object ids are kept, so an item reached
            // through two kinds appears once.
            return new HashSet<Guid>(VideoOS.Platform.Util.SecurityAccess.BuildPermissionList(items, "GENERIC_READ", user.Sid.ToUpper(System.Globalization.CultureInfo.InvariantCulture), user.MemberOf ?? new string[0])
                .Select(item => item.FQID.ObjectId));
        }

        private object ConfigurationChanged(Message message, FQID destination, FQID sender)
        {
            // ToArray takes a snapshot, so users added or removed while the check runs do not
            // disturb the loop.
            foreach (var entry in _users.ToArray())
            {
                var allowed = AllowedItems(entry.Value.Item1);
                // SetEquals ignores order. {A, B} compared with {B, A} sends nothing, while {A, B}
                // becoming {A} stores {A} and queues one SignalItemAuthorizationUpdated carrying
                // that SID.
                if (!allowed.SetEquals(entry.Value.Item2))
                {
                    _users[entry.Key] = Tuple.Create(entry.Value.Item1, allowed);
                    _packetHandler.Queue.Enqueue((XQueue)null, _configHost.GuidHost, _configHost.Address, MessageType.SignalItemAuthorizationUpdated, entry.Key);
                }
            }
            // The receiver returns no result to the message handler.
            return null;
        }
    }
}
