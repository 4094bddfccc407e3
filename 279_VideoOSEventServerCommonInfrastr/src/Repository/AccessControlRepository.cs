/*
 * Maps access control element ids from the platform's access control systems to door unit ids,
 * collects the event types of every system, lists the access point units under a door plug-in
 * item, and finds the server id of a system. Every public method first checks the feature flag
 * given to the constructor. When the flag is off, it returns an empty result without touching any
 * manager: Guid.Empty, an empty array or sequence, or null. Most synchronous manager and item
 * repository calls are wrapped in Task.Run with ConfigureAwait(false), so they run on the thread
 * pool. The single-argument id lookup loops over the systems and calls the two-argument overload
 * for each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.EventServer.Common.Infrastructure.Repository
{
    public class AccessControlRepository: IAccessControlRepository
    {
        private readonly IItemRepository _itemRepository;
        private readonly ServerId _serverId;
        private readonly bool _isAccessControlFeatureEnabled;
        /// <summary>
        /// Only the constructor assigns this in this class, and the constructor rejects null, so
        /// the methods dereference it without a check.
        /// </summary>
        private IAccessControlManager _acMainManager;

        public AccessControlRepository(IItemRepository itemRepository, ServerId serverId, bool isAccessControlFeatureEnabled, IAccessControlManager acManager)
        {
            _itemRepository = itemRepository;
            _serverId = serverId;
            _isAccessControlFeatureEnabled = isAccessControlFeatureEnabled;
            // Only the manager is checked for null; the item repository and server id are stored
            // as given.
            _acMainManager = acManager ?? throw new ArgumentNullException(nameof(acManager));
        }

        public async Task<Guid> GetAccessControlElementIdAsync(Guid accesControlSystemId, Guid accessControlElementSourceId)
        {
            if (!_isAccessControlFeatureEnabled)
            {
                return Guid.Empty;
            }

            // The null-conditional means an unknown system id gives a null manager, which returns
            // Guid.Empty below.
            var system = (await Task.Run(() => _acMainManager.GetAccessControlSystem(accesControlSystemId)?.GetAccessControlSystemManager()).ConfigureAwait(false));
            if (system == null)
            {
                return Guid.Empty;
            }

            // The as-cast turns an element that is not an AccessControlUnit into null, so such an
            // element cannot count as a door or an access point.
            var element = (await Task.Run(() => system.GetAccessControlElement(accessControlElementSourceId) as AccessControlUnit).ConfigureAwait(false));
            AccessControlUnit doorUnit = null;
            // An access point resolves to its door ancestor and a door resolves to itself; any
            // other unit gives Guid.Empty. For example, a reader access point under a door with Id
            // D returns D.
            if (DoorHelper.IsAccessPointUnit(element))
            {
                doorUnit = DoorHelper.GetDoorAncestorUnit(element);
            }
            else if (DoorHelper.IsDoorUnit(element))
            {
                doorUnit = element;
            }
            return doorUnit?.Id ?? Guid.Empty;
        }

        public async Task<Guid> GetAccessControlElementIdAsync(Guid accessControlElementSourceId)
        {
            if (!_isAccessControlFeatureEnabled)
            {
                return Guid.Empty;
            }
            
            // Systems are tried in the order the manager returns them, and the first non-empty
            // door id wins. Each probe goes through the overload above, which checks the flag
            // again and looks the system up again by id.
            var actasks = _acMainManager.GetAccessControlSystems();
            foreach (var ac in actasks)
            {
                Guid systemId = ac.GetAccessControlSystemManager().Id;
                var updateObjectId = await GetAccessControlElementIdAsync(systemId, accessControlElementSourceId).ConfigureAwait(false);
                if (updateObjectId != Guid.Empty)
                {
                    return updateObjectId;
                }
            }

            return Guid.Empty;
        }

        public async Task<AccessControlEventTypeDto[]> GetAccessControlEventTypesAsync()
        {
            if (!_isAccessControlFeatureEnabled)
            {
                return Array.Empty<AccessControlEventTypeDto>();
            }
            List<AccessControlEventTypeDto> accessControlEventType = new List<AccessControlEventTypeDto>();
            // Event types from all systems are appended into one array with no de-duplication. An
            // event type offered by two systems therefore appears twice.
            var actasks = await Task.Run(() => _acMainManager.GetAccessControlSystems()).ConfigureAwait(false);
            foreach (var neAccessControlSystem in actasks)
            {
                var iLogItemSourceType = neAccessControlSystem.GetAccessControlSystemManager()
                    .GetAccessControlElements(typeof(AccessControlEventType)).OfType<AccessControlEventType>();
                foreach (var eventType in iLogItemSourceType)
                {
                    // Each event type's categories are copied into DTO arrays, so the result holds
                    // no platform objects.
                    accessControlEventType.Add(new AccessControlEventTypeDto()
                    {
                        Id = eventType.Id,
                        Name = eventType.Name,
                        AccessControlEventTypeCategories = eventType.Categories.Select(c => new AccessControlEventTypeCategoryDto()
                        {
                            Id = c.Id,
                            Name = c.Name
                        }).ToArray()
                    });
                }

            }

            return accessControlEventType.ToArray();
        }

        /// <summary>
        /// Returns the ids of every access point unit under the door that the plug-in item points
        /// to. Any failed condition along the way gives an empty list rather than an error.
        /// </summary>
        public async Task<IEnumerable<Guid>> GetAccessControlPointUnitsAsync(Guid accessControlIntegrationDrarivelItemId)
        {
            if (!_isAccessControlFeatureEnabled)
            {
                return Enumerable.Empty<Guid>();
            }

            var updateObjectIds = new List<Guid>();
            // Only plug-in items carrying a DRARIVEL item go further; any other item, or none, gives an
            // empty list.
            if (await Task.Run(()=> _itemRepository.GetItem(accessControlIntegrationDrarivelItemId)).ConfigureAwait(false) is PlugInItem {DrarivelItem: { } drarivelItem})
            {
                // The DRARIVEL item must be an AccessControlIntegrationItem that carries the door
                // category; other categories give an empty list.
                if (drarivelItem is AccessControlIntegrationItem accessControlIntegrationItem && accessControlIntegrationItem.ContainsAccessControlCategory(CategoryHandler.CategoryUnitTypeDoor))
                {
                    // The system is looked up by the item's FQID ServerId.Id, while the door
                    // element is looked up below by the item's FQID ObjectId.
                    var accessControl = await Task.Run(() => _acMainManager.GetAccessControlSystem(accessControlIntegrationItem.FQID.ServerId.Id)).ConfigureAwait(false);
                    if (accessControl != null)
                    {
                        var doorUnit = accessControl.GetAccessControlSystemManager()
                            .GetAccessControlElement(accessControlIntegrationItem.FQID.ObjectId) as AccessControlUnit;
                        if (doorUnit != null)
                        {
                            var doorAccessPointUnits =
                                new List<AccessControlUnit>(DoorHelper.GetAllDoorAccessPointUnits(doorUnit));
                            updateObjectIds.AddRange(doorAccessPointUnits.ConvertAll(x => x.Id));
                        }
                    }
                }

            }

            return updateObjectIds;
        }

        /// <summary>
        /// Finds the manager whose Id matches and returns the ServerId from its server element's
        /// DRARIVEL item FQID. If no system matches, it returns null.
        /// </summary>
        public async Task<ServerId> GetAccessControlSystemServerIdAsync(Guid accessControlSystemId)
        {
            if (!_isAccessControlFeatureEnabled)
            {
                return null;
            }
            var acSystems = await Task.Run(()=>_acMainManager.GetAccessControlSystems()).ConfigureAwait(false);
            foreach (var ac in acSystems)
            {
                var accessControl = ac.GetAccessControlSystemManager();
                if (accessControl.Id == accessControlSystemId)
                {
                    // The direct cast requires the server element to be an
                    // AccessControlOperationableInstance; any other type throws
                    // InvalidCastException to the caller.
                    return ((AccessControlOperationableInstance) accessControl.GetAccessControlServerElement())
                            .DrarivelItem.FQID.ServerId;
                }
            }
            return null;
        }
    }
}
