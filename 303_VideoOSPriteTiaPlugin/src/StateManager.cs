/*
 * Tracks and publishes access control states for the configuration tree. Three static tables
 * declare every state type id with its display text, icon and categories, and the configuration
 * items' Status getters produce states made from those ids. GetStates answers queries by looking
 * items up through the system's configuration manager. The controller online and offline calls and
 * DoorStatusChanged push changes through FireStatesChanged. A per-door cache of the last published
 * state, guarded by a lock, suppresses door events when a door's set of state ids has not changed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Platform;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Plugin;
using TC = VideoOS.Platform.AccessControl.TypeCategories.ACBuiltInStateTypeCategories;

namespace VideoOS.PriteTia.Plugin
{
    /// <summary>
    /// State manager for this Access Control plugin. Provides handling of the states related to the system and provides changed state events.
    /// </summary>
    public class StateManager : ACStateManager
    {
        /// <summary>
        /// Keyed by door id and holds the last state fired for each door. The offline path removes
        /// entries, so the next update for those doors is always published.
        /// </summary>
        private readonly Dictionary<string, ACState> _previousStates = new Dictionary<string, ACState>();
        private ISystem _system;

        /// <summary>
        /// Builds a new array on each call. The ids must match those returned by the server item's
        /// Status.
        /// </summary>
        internal static ACStateType[] ServerStateTypes
        {
            get
            {
                return new[]
                {
                    new ACStateType("ServerConnected", StringResources.State_ServerConnected, ACBuiltInIconKeys.ServerConnected, Properties.Empty, new[] {TC.ServerStatusConnectionConnected}),
                    new ACStateType("ServerPartiallyConnected", StringResources.State_ServerPartiallyConnected, ACBuiltInIconKeys.ServerDisconnected, Properties.Empty, new[] {TC.Warning}),
                    new ACStateType("ServerConnectionFailed", StringResources.State_ServerNotConnected, ACBuiltInIconKeys.ServerDisconnected, Properties.Empty, new[] {TC.ServerStatusConnectionNotConnected, TC.Error})
                };
            }
        }

        internal static ACStateType[] AccessControllerStateTypes
        {
            get
            {
                return new[]
                {
                    new ACStateType("AccessControllerConnected", StringResources.State_AccessControllerConnected, ACBuiltInIconKeys.ControllerConnected, Properties.Empty, Categories.Empty),
                    new ACStateType("AccessControllerConnectionFailed", StringResources.State_AccessControllerNotConnected, ACBuiltInIconKeys.ControllerDisconnected, Properties.Empty, new[] {TC.Error})
                };
            }
        }

        /// <summary>
        /// Lists every id that a door's Status can emit, including the warning id, which can appear
        /// together with an alarm id.
        /// </summary>
        internal static ACStateType[] DoorStateTypes
        {
            get
            {
                return new[]
                {
                    new ACStateType("DoorPhysicalStateUnknown", StringResources.State_DoorPhysicalStateUnknown, ACBuiltInIconKeys.DoorUnknown, Properties.Empty, Categories.Empty),
                    new ACStateType("DoorOpen", StringResources.State_DoorPhysicalStateOpen, ACBuiltInIconKeys.DoorOpen, Properties.Empty, new[] {TC.DoorStateOpen}),
                    new ACStateType("DoorClosed", StringResources.State_DoorPhysicalStateClosed, ACBuiltInIconKeys.DoorClosed, Properties.Empty, new[] {TC.DoorStateClosed}),
                    new ACStateType("DoorFault", StringResources.State_DoorPhysicalStateFault, ACBuiltInIconKeys.DoorError, Properties.Empty, new[] {TC.Error}),
                    new ACStateType("DoorModeUnknown", StringResources.State_DoorModeUnknown, ACBuiltInIconKeys.DoorUnknown, Properties.Empty, Categories.Empty),
                    new ACStateType("DoorLocked", StringResources.State_DoorModeLocked, ACBuiltInIconKeys.DoorClosedLocked, Properties.Empty, new[] {TC.DoorStateLocked}),
                    new ACStateType("DoorUnlocked", StringResources.State_DoorModeUnlocked, ACBuiltInIconKeys.DoorClosedUnlocked, Properties.Empty, new[] {TC.DoorStateUnlocked}),
                    new ACStateType("DoorAccessed", StringResources.State_DoorModeAccessed, ACBuiltInIconKeys.DoorClosedUnlocked, Properties.Empty, new[] {TC.DoorStateUnlocked}),
                    new ACStateType("DoorBlocked", StringResources.State_DoorModeBlocked, ACBuiltInIconKeys.DoorClosedLocked, Properties.Empty, new[] {TC.DoorStateLocked}),
                    new ACStateType("DoorLockedDown", StringResources.State_DoorModeLockedDown, ACBuiltInIconKeys.DoorClosedLocked, Properties.Empty, new[] {TC.DoorStateLocked}),
                    new ACStateType("DoorLockedOpen", StringResources.State_DoorModeLockedOpen, ACBuiltInIconKeys.DoorClosedUnlocked, Properties.Empty, new[] {TC.DoorStateUnlocked}),
                    new ACStateType("DoorDoubleLocked", StringResources.State_DoorModeDoubleLocked, ACBuiltInIconKeys.DoorClosedLocked, Properties.Empty, new[] {TC.DoorStateLocked}),
                    new ACStateType("DoorForcedOpen", StringResources.State_DoorAlarmStateForcedOpen, ACBuiltInIconKeys.DoorError, Properties.Empty, new[] {TC.Error}),
                    new ACStateType("DoorOpenTooLong", StringResources.State_DoorAlarmStateOpenTooLong, ACBuiltInIconKeys.DoorError, Properties.Empty, new[] {TC.Error}),
                    new ACStateType("DoorOpenTooLongWarn", StringResources.State_DoorWarningStateOpenTooLong, ACBuiltInIconKeys.DoorError, Properties.Empty, new[] {TC.Warning})
                };
            }
        }

        /// <summary>
        /// Constructor for this StateManager
        /// </summary>
        /// <param name="system"></param>
        internal StateManager(ISystem system)
        {
            _system = system;
        }

        /// <inheritdoc />
        public override IEnumerable<ACState> GetStates(IEnumerable<string> operationableInstanceIds)
        {
            // Ids that don't resolve to a configuration item are skipped, so the result can be
            // shorter than the input. Each status is computed at the time of the call.
            return operationableInstanceIds.Select(id => _system.ConfigurationManager.LookupItem<ConfigurationItem>(id)).Where(item => item != null).Select(item => item.Status).ToArray();
        }

        internal void SetAccessControllerOffline(AccessControllerItem accessController)
        {
            // Marked disconnected first so that the server and controller statuses collected below
            // reflect the change.
            accessController.Connected = false;

            foreach (var door in accessController.Children)
            {
                // Removing the cached state makes the next DoorStatusChanged for this door fire
                // even if the door returns with the same state it had before going offline.
                door.ResetStatus();
                lock (_previousStates)
                {
                    _previousStates.Remove(door.Id);
                }
            }

            var states = new List<ACState>();
            // Publishes the server, the controller and every child door in one batch. The server
            // is included because its connected count has just changed.
            states.Add(accessController.Parent.Status);
            states.Add(accessController.Status);
            states.AddRange(accessController.Children.Select(door => door.Status));
            FireStatesChanged(states);
            ACUtil.Log(false, "AxisDoorController.StateManager", string.Format(CultureInfo.InvariantCulture, "Controller {0} ({1}) offline.", accessController.Name, accessController.Uri));
        }

        internal void SetAccessControllerOnline(AccessControllerItem accessController)
        {
            // Door states are not republished here; they reach subscribers through
            // DoorStatusChanged as updates arrive.
            accessController.Connected = true;
            var states = new List<ACState>();

            states.Add(accessController.Parent.Status);
            states.Add(accessController.Status);
            FireStatesChanged(states);
            ACUtil.Log(false, "AxisDoorController.StateManager", string.Format(CultureInfo.InvariantCulture, "Controller {0} ({1}) online.",
                accessController.Name, accessController.Uri));
        }

        internal void DoorStatusChanged(DoorItem door)
        {
            ACState newstatus;
            ACState oldstatus;
            lock (_previousStates)
            {
                // The read, the comparison and the store happen under one lock, as does the
                // removal in the offline path, so the two cannot interleave on the cache.
                newstatus = door.Status;

                if (_previousStates.TryGetValue(door.Id, out oldstatus))
                {
                    // Compares the id sets in both directions, so order and duplicates are
                    // ignored. Old DoorClosed, DoorLocked and new DoorLocked, DoorClosed produce
                    // no event and leave the cache unchanged. With no earlier entry, the state is
                    // always stored and fired.
                    if (!oldstatus.StateTypeIds.Except(newstatus.StateTypeIds).Any() && !newstatus.StateTypeIds.Except(oldstatus.StateTypeIds).Any())
                        return;
                }
                _previousStates[door.Id] = newstatus;
            }
            // Fired after the lock is released, so subscriber handlers don't hold up other door
            // updates.
            FireStatesChanged(new[] { newstatus });
            // The log recomputes door.Status, which can differ from the state just fired if the
            // door's fields changed in between.
            ACUtil.Log(false, "AxisDoorController.StateManager", string.Format(CultureInfo.InvariantCulture, "Status set on door '{0}' on controller {1} ({2}): {3}",
                door.Name, door.Parent.Name, door.Parent.Id, string.Join(", ", door.Status.StateTypeIds)));
        }
    }
}
