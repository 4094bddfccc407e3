/*
 * Computes the map status of an access control item by combining the plug-in's operational state
 * for the item with the states of its door access point units, and adds up their alarm counts.
 * UpdateState first lets the base class update, then looks the item up in the shared ItemStatus by
 * Id. GetChildren resolves door units only when that item is a plug-in access control system with
 * the door category and its system manager is registered. A child affects the result only if the
 * user ids have read permission on it and it is not status-suppressed. GetStatusDetails passes
 * Type, Id and language straight to the map plug-in manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;

using VideoOS.EventServer.DRARIVEL.Plugin.Data;

using AccessControlSystem = VideoOS.Platform.AccessControl.Internal.AccessControlSystem.AccessControlIntegrationItem;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;

using MapPluginOperationalState = VideoOS.EventServer.Maps.Domain.Drarivel.MapPluginOperationalState;
using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;
namespace VideoOS.Event.Server.Map.Data
{
    public class StatusElementAccessControl : StatusElement
    {
        /// <summary>
        /// User ids checked for read permission on each child before that child's state may affect
        /// this element.
        /// </summary>
        private readonly UserId[] _userIds;

        private readonly IMapPlugInManager _mapPluginManager;
        private readonly PermissionManager _permissionManager;
        private readonly ItemStatus _itemStatus;

        public StatusElementAccessControl(IVisualElementStorage visualElementStorage, UserId[] userIds, IMapPlugInManager mapPluginManager, PermissionManager permissionManager, ItemStatus itemStatus) : base(visualElementStorage)
        {
            _userIds = userIds;
            _mapPluginManager = mapPluginManager;
            _permissionManager = permissionManager;
            _itemStatus = itemStatus;
        }

        /// <summary>
        /// Returns an empty list for anything that is not such a system, so callers can enumerate
        /// the result without a null check.
        /// </summary>
        private IEnumerable<PlugInItem> GetChildren(BaseItem baseItem)
        {
            List<PlugInItem> items = new List<PlugInItem>();

            PlugInItem pii = baseItem as PlugInItem;
            if (pii != null && pii.DrarivelItem != null)
            {
                AccessControlSystem accessControlSystem = pii.DrarivelItem as AccessControlSystem;
                if (accessControlSystem != null && accessControlSystem.ContainsAccessControlCategory(Platform.AccessControl.Internal.Util.CategoryHandler.CategoryUnitTypeDoor))
                {
                    // The next portion is for the AccessControl type
                    var accessControlManager = AccessControlManager.Instance.GetAccessControlSystem(accessControlSystem.FQID.ServerId.Id);
                    if (accessControlManager != null)
                    {
                        AccessControlUnit unit = accessControlManager.GetAccessControlSystemManager().GetAccessControlElement(accessControlSystem.FQID.ObjectId) as AccessControlUnit;
                        if (unit != null)
                        {
                            IEnumerable<AccessControlUnit> tmp = DoorHelper.GetAllDoorAccessPointUnits(unit);
                            List<AccessControlUnit> list = new List<AccessControlUnit>(tmp);
                            // Units whose Id is not found in the item status, or whose item is not
                            // a PlugInItem, are dropped by the null filter.
                            items.AddRange(list.ConvertAll(x => _itemStatus.Item(x.Id) as PlugInItem).Where(x => x != null));
                        }
                    }
                }
            }
            return items;
        }

        public override void UpdateState(HashSet<string> rights)
        {
            if(rights == null)
            {
                throw new ArgumentNullException("rights");
            }
            base.UpdateState(rights);

            // If the item is not found, nothing below runs and State stays as the base update left
            // it.
            BaseItem item = _itemStatus.Item(Id);
            if (item != null)
            {
                IEnumerable<PlugInItem> children = GetChildren(item);

                // A suppressed item shows Ok and its children's states are ignored, but the alarm
                // counts below are still added.
                if (item.HasSuppressStatusItem())
                {
                    State = VisualElementStateTypes.Ok;
                }
                else
                {
                    MapPluginOperationalState mapPluginState = _mapPluginManager.GetItemOperationalState(Type, Id);
                    switch (mapPluginState)
                    {
                        case MapPluginOperationalState.Disabled:
                            State = VisualElementStateTypes.Disabled;
                            break;
                        case MapPluginOperationalState.Error:
                            State = VisualElementStateTypes.Error;
                            break;
                        case MapPluginOperationalState.Warning:
                            State = VisualElementStateTypes.Warning;
                            break;
                        default:
                            State = VisualElementStateTypes.Ok;
                            break;
                    }
                    // Error is already the worst result, so children are only examined when the
                    // item itself is not in Error.
                    if (State != VisualElementStateTypes.Error && children.Count() > 0)
                    {
                        // This is a deferred query, so the permission and suppression checks run
                        // again each time children is enumerated, including in the alarm sum
                        // below.
                        children = children.Where(x => _permissionManager.CheckReadPermission(_userIds, x.PlugInType, x.Id) == Rights.RightType.Allow && !x.HasSuppressStatusItem());
                        // Precedence is Error over Warning over Disabled over Ok. Example: own
                        // state Ok with children Disabled then Warning gives Warning; own state
                        // Warning with a Disabled child stays Warning; the first child in Error
                        // ends the loop with Error.
                        foreach (PlugInItem pii in children)
                        {
                            mapPluginState = _mapPluginManager.GetItemOperationalState(pii.PlugInType, pii.Id);
                            if (mapPluginState == MapPluginOperationalState.Error)
                            {
                                State = VisualElementStateTypes.Error;
                                break;
                            }
                            else if (mapPluginState == MapPluginOperationalState.Disabled)
                            {
                                if (State != VisualElementStateTypes.Warning) // Warning is most critical state than disabled
                                {
                                    State = VisualElementStateTypes.Disabled;
                                }
                            }
                            else if (mapPluginState == MapPluginOperationalState.Warning)
                            {
                                State = VisualElementStateTypes.Warning;
                            }
                        }
                    }
                }

                // Adds the children's counts to the item's own. After the state loop only
                // permitted, unsuppressed children are counted, but when the item is suppressed or
                // in Error every resolved door unit is counted.
                if (rights.Contains("AlarmReadRights"))
                {
                    NewAlarms = item.NewAlarms;
                    InProgressAlarms = item.InProgressAlarms;
                    children.ToList().ForEach(x =>
                    {
                        NewAlarms += x.NewAlarms;
                        InProgressAlarms += x.InProgressAlarms;
                    });
                }
            }
        }

        /// <summary>
        /// The details text comes from the plug-in manager, not from the State computed in
        /// UpdateState.
        /// </summary>
        public override string GetStatusDetails(string language)
        {
            return _mapPluginManager.GetItemStatusDetails(Type, Id, language);
        }
    }
}
