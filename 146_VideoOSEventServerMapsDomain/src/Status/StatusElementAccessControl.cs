using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.EventServer.Maps.Domain.Status
{
	/// <summary>
	/// Class to hold status for element of type AccessControl
	/// </summary>
    public class StatusElementAccessControl : StatusElement
    {
        private readonly IUser[] _userIds;
        private readonly IMapPlugInProvider _mapPluginManager;
        private readonly IPermissionManager _permissionManager;
        private readonly IItemRepository _itemStatus;
        private readonly IAccessControlManager _accessControlManager;

		/// <summary>
		/// StatusElementAccessControl constructor
		/// </summary>
		/// <param name="visualElementStorage"></param>
		/// <param name="userIds"></param>
		/// <param name="mapPluginManager"></param>
		/// <param name="permissionManager"></param>
		/// <param name="itemStatus"></param>
		/// <param name="accessControlManager"></param>
        public StatusElementAccessControl(IVisualElementStorage visualElementStorage, IUser[] userIds, 
			IMapPlugInProvider mapPluginManager, IPermissionManager permissionManager, 
			IItemRepository itemStatus, IAccessControlManager accessControlManager)
            : base(visualElementStorage)
        {
            _userIds = userIds;
            _mapPluginManager = mapPluginManager;
            _permissionManager = permissionManager;
            _itemStatus = itemStatus;
            _accessControlManager = accessControlManager;
        }

        #region Private helpers
        /// <summary>
        /// Only door-category access control items yield children: the door's access point units
        /// that the item repository can resolve. In every other case the list is empty.
        /// </summary>
        private List<PlugInItem> GetChildren(BaseItem baseItem)
        {
            List<PlugInItem> children = new List<PlugInItem>();

            PlugInItem plugInItem = baseItem as PlugInItem;
            if (plugInItem != null && plugInItem.DrarivelItem != null)
            {
                AccessControlIntegrationItem item = plugInItem.DrarivelItem as AccessControlIntegrationItem;
                if (item != null && item.ContainsAccessControlCategory(CategoryHandler.CategoryUnitTypeDoor))
                {
                    var accessControlSystem = _accessControlManager.GetAccessControlSystem(item.FQID.ServerId.Id);
                    if (accessControlSystem != null)
                    {
                        AccessControlUnit doorUnit = accessControlSystem.GetAccessControlSystemManager().GetAccessControlElement(item.FQID.ObjectId) as AccessControlUnit;
                        if (doorUnit != null)
                        {
                            var accessPoints = new List<AccessControlUnit>(
                                DoorHelper.GetAllDoorAccessPointUnits(doorUnit));

                            // Access points with no repository entry, or one that is not a
                            // PlugInItem, are dropped.
                            children.AddRange(
                                accessPoints.ConvertAll(
                                    x => _itemStatus.GetItem(x.Id) as PlugInItem).Where(x => x != null));
                        }
                    }
                }
            }
            return children;
        }
        #endregion

        #region Overrides from StatusElement

		/// <summary>
		/// Update status information
		/// </summary>
		/// <param name="rights">List of what the user has rights for</param>
        public override void UpdateState(HashSet<string> rights)
        {
            if (rights == null)
                throw new ArgumentNullException("rights");

            base.UpdateState(rights);

            BaseItem statusItem = _itemStatus.GetItem(Id);
            if (statusItem != null)
            {
                // The collection is computed before the suppress check, so alarms from access
                // points are still summed when the door's status is suppressed.
                IEnumerable<PlugInItem> plugInformationCollection = GetChildren(statusItem).Where(x=> _permissionManager.CheckReadPermission(_userIds, x.PlugInType, x.Id) == AuthorizationType.Allowed && !x.HasSuppressStatusItem()).ToList();

                // Suppression forces Ok and skips both the door's own state and the access point
                // states.
                if (statusItem.HasSuppressStatusItem())
                {
                    State = VisualElementStateTypes.Ok;
                }
                else
                {
                    // Any operational state other than Disabled, Error or Warning maps to Ok.
                    MapPluginOperationalState operationalState = _mapPluginManager.GetItemOperationalState(Type, Id);

                    switch (operationalState)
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

					// Door has no direct corresponding map item (map symbol)
					// Combine status of children here - check for both disabled and warning
                    if (State != VisualElementStateTypes.Error && plugInformationCollection.Any())
                    {
                        // If any AP is in Warning or Error priority will be to show 
                        // that state rather than others due to Unknown, Disabled or just missed some child
                        // state will not be overridden by Ok.

                        // Priority is Error > Warning > Disabled > the door's own state. Error
                        // stops the scan, and Warning is never downgraded by a later Disabled
                        // child.
                        foreach (PlugInItem plugInInformation in plugInformationCollection)
                        {
                            operationalState = _mapPluginManager.GetItemOperationalState(plugInInformation.PlugInType, plugInInformation.Id);
                            if (operationalState == MapPluginOperationalState.Error)
                            {
                                State = VisualElementStateTypes.Error;
                                break;
                            }
                            else if (operationalState == MapPluginOperationalState.Disabled)
                            {
                                // Do not change state to Disabled if existing child is in Warning as Warning is state with higher priority.
                                // In all other cases, override state with disabled.
                                if(State != VisualElementStateTypes.Warning)
                                    State = VisualElementStateTypes.Disabled;
                            }
                            else if (operationalState == MapPluginOperationalState.Warning)
                            {
                                // Always override state with warning.
                                State = VisualElementStateTypes.Warning;
                            }
                        }
                    }
                }

                // The alarm sums use the same filtered access point set as the state check, so
                // counts from unreadable or suppressed access points are left out.
                if (rights.Contains("AlarmReadRights"))
                {
                    NewAlarms = statusItem.NewAlarms;
                    InProgressAlarms = statusItem.InProgressAlarms;

                    // Door doesn't have how map overlays logical folders, 
                    // therefore this logic is not handled by map status overlay feature. Because of this,
                    // alarms for access points need an exeption.

                    // Add alarms for access points.
                    plugInformationCollection.ToList().ForEach(
                        x =>
                        {
                            NewAlarms += x.NewAlarms;
                            InProgressAlarms += x.InProgressAlarms;
                        });
                }
            }
        }

		/// <summary>
		/// Get status details for this StatusElement
		/// </summary>
		/// <param name="language"></param>
		/// <returns></returns>
        public override string GetStatusDetails(string language)
        {
            // Details come from the plug-in manager, not from the base XML writer.
            return _mapPluginManager.GetItemStatusDetails(Type, Id, language);
        }
        #endregion
    }
}
