/*
 * Models the access control configuration tree as a typed hierarchy. A server holds controllers, a
 * controller holds doors, a door holds access points, and an access point holds id points. Each
 * node keeps a typed link to its parent and a list of typed children, which the shared generic
 * base creates empty. The server, controller and door nodes build an ACState from their current
 * fields each time Status is read, so no state is stored. The state type id strings produced here
 * have to match the ids declared in the state manager's state type tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.PriteTia.Communication.Pacs;

namespace VideoOS.PriteTia.Plugin
{
    /// <summary>
    /// Super class for holding config items with belonging children of type <see cref="TChild"/>
    /// </summary>
    /// <typeparam name="TChild">Type of children of this item</typeparam>
    /// <typeparam name="TParent">Type of the Parent of this item</typeparam>
    internal abstract class ConfigurationItem<TParent, TChild> : ConfigurationItem
    {
        #region Internal properties
        /// <summary>
        /// Set once in the constructor. The server node passes null, so code walking upward from a
        /// server must not dereference it.
        /// </summary>
        internal TParent Parent { get; private set; }
        /// <summary>
        /// Created empty for each instance and filled by callers after construction; the server's
        /// Status getter reads it live.
        /// </summary>
        internal List<TChild> Children { get; private set; }
        #endregion

        #region Constructors

        internal ConfigurationItem(string id, string name, TParent parent) : base(id, name)
        {
            Parent = parent;
            Children = new List<TChild>();
        }
        #endregion

    }

    /// <summary>
    /// Class representing the server in the configuration tree. Contains a list of child controllers.
    /// </summary>
    internal class ServerItem : ConfigurationItem<object, AccessControllerItem>
    {
        #region Overrides

        /// <inheritdoc />
        internal override ACState Status
        {
            get
            {
                // Both counts are taken on every read. With no children both are zero, so an empty
                // server reports connected. With 3 controllers of which 2 are connected, neither
                // count matches the other and the partial branch formats its message from 2 and 3.
                var controllers = Children.Count();
                var connectedControllers = Children.Count(ac => ac.Connected);
                if (controllers == connectedControllers)
                {
                    var state = new ACProperty(VideoOS.Platform.AccessControl.TypeCategories.ACBuiltInStateProperties.ServerStatusConnectionMessage, StringResources.Property_ConnectedMsg);
                    return new ACState(Id, new[] { "ServerConnected" }, ACBuiltInIconKeys.ServerConnected, new[] { state });
                }

                if (connectedControllers > 0)
                {
                    // The connected count is passed before the total, so the resource string's
                    // placeholders must expect them in that order.
                    var msg = string.Format(System.Globalization.CultureInfo.CurrentCulture, StringResources.Property_PartiallyConnectedMsg, connectedControllers, controllers);
                    var state = new ACProperty(VideoOS.Platform.AccessControl.TypeCategories.ACBuiltInStateProperties.ServerStatusConnectionMessage, msg);
                    // A partial connection shares the disconnected icon with the failed case; only
                    // the state type id and message differ.
                    return new ACState(Id, new[] { "ServerPartiallyConnected" }, ACBuiltInIconKeys.ServerDisconnected, new[] { state });
                }

                {
                    // Reached only when at least one controller exists and none is connected.
                    var state = new ACProperty(VideoOS.Platform.AccessControl.TypeCategories.ACBuiltInStateProperties.ServerStatusConnectionMessage, StringResources.Property_NotConnectedMsg);
                    return new ACState(Id, new[] { "ServerConnectionFailed" }, ACBuiltInIconKeys.ServerDisconnected, new[] { state });
                }
            }
        }

        #endregion Overrides

        #region Constructors

        /// <summary>
        /// The server is the root of the tree, so its parent is null.
        /// </summary>
        internal ServerItem(string id, string name) : base(id, name, null)
        {
        }
        #endregion
    }

    /// <summary>
    /// Class representing a door controller item in the configuration tree. Contains a list of child doors.
    /// </summary>
    internal class AccessControllerItem : ConfigurationItem<ServerItem, DoorItem>
    {
        #region Internal properties
        /// <summary>
        /// Starts false and is switched by the state manager's online and offline calls; the parent
        /// server's Status counts controllers where this is true.
        /// </summary>
        internal bool Connected { get; set; }
        #endregion

        #region Overrides
        internal override ACState Status
        {
            get
            {
                if (Connected)
                {
                    return new ACState(Id, new[] { "AccessControllerConnected" }, ACBuiltInIconKeys.ControllerConnected, Properties.Empty);
                }
                else
                {
                    return new ACState(Id, new[] { "AccessControllerConnectionFailed" }, ACBuiltInIconKeys.ControllerDisconnected, Properties.Empty);
                }
            }
        }
        #endregion Overrides

        #region Constructors

        internal AccessControllerItem(string id, string name, Uri uri, string macAddress, ServerItem parent) : base(id, name, parent)
        {
            Connected = false;
            // Uri and MacAddress are stored as given, without any check.
            Uri = uri;
            MacAddress = macAddress;
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// Get Uri to the controller
        /// </summary>
        internal Uri Uri { get; set; }

        /// <summary>
        /// Fetch or set MAC address of the controller
        /// </summary>
        internal string MacAddress { get; set; }

        #endregion
    }

    /// <summary>
    /// Class representing a Door item in the configuration tree. Contains a list of child access points.
    /// </summary>
    internal class DoorItem : ConfigurationItem<AccessControllerItem, AccessPointItem>
    {
        #region Internal properties


        /// <summary>
        /// Mode, State, AlarmState and Warning together are the only input to Status; ResetStatus
        /// returns them to unknown, unknown, normal and false.
        /// </summary>
        internal DoorMode Mode { get; set; }

        internal DoorPhysicalState State { get; set; }

        internal DoorAlarmState AlarmState { get; set; }

        internal bool Warning { get; set; }

        #endregion

        #region Overrides

        internal override ACState Status
        {
            get
            {
                // Create a list of Property Type Ids: "DoorOpen", "DoorForcedOpen", "DoorUnlocked", "DoorAccessed", etc
                List<string> propertyTypeIds = new List<string>();

                // Mode and physical state each add exactly one id, even when unknown, so a door
                // state always has at least two ids. Example: Locked, Open, DoorForcedOpen and no
                // warning give DoorLocked, DoorOpen, DoorForcedOpen with the error icon.
                propertyTypeIds.Add(GetDoorMode(Mode));
                propertyTypeIds.Add(GetDoorPhysicalState(State));
                if (Warning)
                    propertyTypeIds.Add("DoorOpenTooLongWarn");

                // A normal alarm state adds no id, so the helper's fallback is not reached for
                // Normal.
                if (AlarmState != DoorAlarmState.Normal)
                    propertyTypeIds.Add(GetDoorAlarmState(AlarmState));

                return new ACState(Id, propertyTypeIds, GetDoorStateIconKey(Mode, State, AlarmState, Warning), Properties.Empty);
            }
        }
        #endregion Overrides

        #region Constructors

        internal DoorItem(string id, string name, AccessControllerItem parent) : base(id, name, parent)
        {
        }
        #endregion

        internal void ResetStatus()
        {
            // The state manager calls this when the controller goes offline, so doors show unknown
            // values instead of their last reported ones.
            Mode = DoorMode.Unknown;
            State = DoorPhysicalState.Unknown;
            AlarmState = DoorAlarmState.Normal;
            Warning = false;
        }

        private static string GetDoorStateIconKey(DoorMode mode, DoorPhysicalState state, DoorAlarmState alarmState, bool warning)
        {
            // Any alarm or the warning takes priority over physical state and mode when the icon
            // is chosen.
            if (alarmState != DoorAlarmState.Normal || warning)
                return ACBuiltInIconKeys.DoorError;

            switch (state)
            {
                case DoorPhysicalState.Open:
                case DoorPhysicalState.Closed:
                    // For an open or closed door, the mode picks the locked or unlocked icon and
                    // the physical state picks open or closed. Closed with Unlocked gives
                    // DoorClosedUnlocked, while Open with an unknown mode gives DoorUnknown.
                    switch (mode)
                    {
                        case DoorMode.Locked:
                        case DoorMode.LockedDown:
                        case DoorMode.DoubleLocked:
                        case DoorMode.Blocked:
                            return state == DoorPhysicalState.Open ? ACBuiltInIconKeys.DoorOpenLocked : ACBuiltInIconKeys.DoorClosedLocked;

                        case DoorMode.Unlocked:
                        case DoorMode.LockedOpen:
                        case DoorMode.Accessed:
                            return state == DoorPhysicalState.Open ? ACBuiltInIconKeys.DoorOpenUnlocked : ACBuiltInIconKeys.DoorClosedUnlocked;

                        case DoorMode.Unknown:
                        default:
                            return ACBuiltInIconKeys.DoorUnknown;
                    }
                case DoorPhysicalState.Fault:
                    return ACBuiltInIconKeys.DoorError;
                case DoorPhysicalState.Unknown:
                default:
                    return ACBuiltInIconKeys.DoorUnknown;
            }
        }

        /// <summary>
        /// The returned strings must match the ids in the state manager's door state type table.
        /// Unlisted modes map to DoorModeUnknown.
        /// </summary>
        private static string GetDoorMode(DoorMode mode)
        {
            switch (mode)
            {
                case DoorMode.Locked:
                    return "DoorLocked";
                case DoorMode.Unlocked:
                    return "DoorUnlocked";
                case DoorMode.Accessed:
                    return "DoorAccessed";
                case DoorMode.Blocked:
                    return "DoorBlocked";
                case DoorMode.LockedDown:
                    return "DoorLockedDown";
                case DoorMode.LockedOpen:
                    return "DoorLockedOpen";
                case DoorMode.DoubleLocked:
                    return "DoorDoubleLocked";
                default:
                    return "DoorModeUnknown";
            }
        }

        private static string GetDoorPhysicalState(DoorPhysicalState state)
        {
            switch (state)
            {
                case DoorPhysicalState.Open:
                    return "DoorOpen";
                case DoorPhysicalState.Closed:
                    return "DoorClosed";
                case DoorPhysicalState.Fault:
                    return "DoorFault";
                default:
                    return "DoorPhysicalStateUnknown";
            }
        }

        /// <summary>
        /// Status calls this only when the alarm state is not Normal.
        /// </summary>
        private static string GetDoorAlarmState(DoorAlarmState state)
        {
            switch (state)
            {
                case DoorAlarmState.DoorForcedOpen:
                    return "DoorForcedOpen";
                case DoorAlarmState.DoorOpenTooLong:
                    return "DoorOpenTooLong";
                default:
                    return string.Empty;
            }
        }
    }

    internal class AccessPointItem : ConfigurationItem<DoorItem, IdPointItem>
    {
        internal AccessPointItem(string id, string name, DoorItem parent) : base(id, name, parent)
        {
        }
    }

    internal class IdPointItem : ConfigurationItem<AccessPointItem, object>
    {
        /// <summary>
        /// Id points are created with an empty name.
        /// </summary>
        internal IdPointItem(string id, AccessPointItem parent) : base(id, string.Empty, parent)
        {
        }
    }
}
