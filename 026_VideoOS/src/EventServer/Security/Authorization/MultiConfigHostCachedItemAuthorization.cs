/*
 * Base for cached authorization that covers a primary ConfigHost plus child hosts added later,
 * with items drawn from a shared item repository. The constructor seeds the host map with the
 * primary host, and AddConfigHost accepts only hosts whose parent is that primary. AllItems walks
 * the items of every known host under the lock, skips event trigger alarms, trigger events and
 * event types, and tags each item with the kind from KindProvider. ItemExists asks the repository
 * directly, so it does not depend on which hosts are in the map. Close runs base cleanup and then
 * empties the map, including the primary host.
 */
using System;
using System.Linq;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Security;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.Security.Authorization;

namespace VideoOS.EventServer.Security.Authorization
{
    public abstract class MultiConfigHostCachedItemAuthorization : CachedItemAuthorization, IMultiConfigHostCachedItemAuthorization
    {
        /// <summary>
        /// This is the Guid of the constructor's host, and a child host must name it as its
        /// GuidParent.
        /// </summary>
        private readonly Guid _primaryConfigHostId;
        private readonly Dictionary<Guid, ConfigHost> _configHosts;
        private readonly IItemRepository _itemStatus;
        /// <summary>
        /// Serialises every read and write of _configHosts made by AllItems, AddConfigHost,
        /// RemoveConfigHost, Close and ContainsConfigHost.
        /// </summary>
        private readonly object _configHostLock = new object();

        protected MultiConfigHostCachedItemAuthorization(
            IItemRepository itemStatus, IPacketHandlerProvider packetHandlerProvider, ConfigHost configHost, ISecurityCommunication securityCommunication)
            : base(packetHandlerProvider, configHost, securityCommunication)
        {
            if (configHost == null)
                throw new ArgumentNullException("configHost");

            _primaryConfigHostId = configHost.GuidHost;
            _configHosts = new Dictionary<Guid, ConfigHost>
            {
                { _primaryConfigHostId, configHost }
            };
            _itemStatus = itemStatus ?? throw new ArgumentNullException("itemStatus");
        }

        /// <summary>
        /// Collect all items of the known ConfigHosts
        /// </summary>
        /// <returns>Every item ID and its kind Guid</returns>
        protected override ReadOnlyCollection<Tuple<string, Guid>> AllItems
        {
            get
            {
                List<Tuple<string, Guid>> items = new List<Tuple<string, Guid>>();
                lock (_configHostLock)
                {
                    foreach (ConfigHost configHost in _configHosts.Values)
                    {
                        // Items are requested per host Guid, so only hosts currently in the map
                        // contribute items.
                        var itemIDs = _itemStatus.GetAllItemsForParent(configHost.GuidHost).Cast<string>();
                        foreach (string itemID in itemIDs)
                        {
                            // An id listed under a parent but no longer in the repository yields
                            // null and is skipped.
                            BaseItem item = _itemStatus.GetItem(itemID);
                            if (item != null && item.Type != ItemType.EventTriggerAlarm && item.Type != ItemType.EventTriggerEvent && item.Type != ItemType.EventType)
                            {
                                items.Add(new Tuple<string, Guid>(item.Id, KindProvider.GetKind(item)));
                            }
                        }
                    }
                }
                return items.AsReadOnly();
            }
        }

        protected override bool ItemExists(string id)
        {
            return _itemStatus.GetItem(id) != null;
        }

        /// <summary>
        /// Add on-hand ConfigHost
        /// </summary>
        /// <param name="configHost">ConfigHost that can be requested</param>
        public void AddConfigHost(ConfigHost configHost)
        {
            if (configHost == null)
                throw new ArgumentNullException(nameof(configHost));
            if (configHost.GuidParent != _primaryConfigHostId)
                throw new ArgumentException(@"configHost has wrong parent", nameof(configHost));

            lock (_configHostLock)
            {
                // Adding a Guid that is already present is ignored, so the first ConfigHost object
                // registered for it is kept.
                if (!_configHosts.ContainsKey(configHost.GuidHost))
                    _configHosts.Add(configHost.GuidHost, configHost);
            }
        }

        /// <summary>
        /// Remove cache and all cached users
        /// </summary>
        public override void Close()
        {
            base.Close();
            lock (_configHostLock)
            {
                // RemoveConfigHost takes the same lock again, which a Monitor allows for the
                // thread that owns it. The loop ends only after the primary host is gone too; a
                // primary with two children takes three passes.
                while (_configHosts.Count > 0)
                {
                    RemoveConfigHost(_configHosts.ElementAt(0).Value);
                }
            }
        }

        /// <summary>
        /// Remove ConfigHost
        /// </summary>
        /// <param name="configHost">Remove configHost that can be requested</param>
        public void RemoveConfigHost(ConfigHost configHost)
        {
            if (configHost == null)
                throw new ArgumentNullException(nameof(configHost));

            lock (_configHostLock)
            {
                // Removing a Guid that is not present does nothing, and nothing stops the primary
                // host being removed here.
                _configHosts.Remove(configHost.GuidHost);
            }
        }

        public bool ContainsConfigHost(Guid configHostId)
        {
            lock (_configHostLock)
            {
                return _configHosts.ContainsKey(configHostId);
            }
        }
    }
}
