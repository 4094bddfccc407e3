/*
 * Declares the fixed string identifiers this plugin uses for object types, door commands, door,
 * controller and server statuses, configuration property keys and log locations, together with a
 * connection-change delegate and the ISystem interface. ISystem gathers the parsed SystemConfig
 * and the command, configuration, connection, credential holder, event and state managers behind
 * one contract, and adds one operation that takes the current access controller items.
 */
using System;
using VideoOS.PriteTia.Communication;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.PriteTia.Plugin
{
    /// <summary>
    /// Reports a change for the controller at the given Uri; connected is true when it is now
    /// connected and false when it is not.
    /// </summary>
    public delegate void AccessControllerConnectedStateChange(Uri uri, bool connected);

    /// <summary>
    /// The two values are distinct, so a receiver can tell a successful connection from a failed
    /// one by comparing strings.
    /// </summary>
    internal static class AccessControllerStatusId
    {
        internal const string Connected = "AccessControllerConnected";
        internal const string ConnectionFailed = "AccessControllerConnectionFailed";
    }

    /// <summary>
    /// Each value is identical to its member name. Release, LockDownRelease and LockOpenRelease are
    /// commands of their own, each listed beside the state it undoes.
    /// </summary>
    internal static class DoorCommandId
    {
        internal const string Lock = "Lock";
        internal const string Unlock = "Unlock";
        internal const string Access = "Access";
        internal const string DoubleLock = "DoubleLock";
        internal const string Block = "Block";
        internal const string Release = "Release";
        internal const string LockDown = "LockDown";
        internal const string LockDownRelease = "LockDownRelease";
        internal const string LockOpen = "LockOpen";
        internal const string LockOpenRelease = "LockOpenRelease";
    }

    /// <summary>
    /// Ids fall into four groups: physical state, mode, alarm and warning. Values carry a "Door"
    /// prefix and do not match the member names, for example PhysicalStateOpen is "DoorOpen", so
    /// compare against the constant and not the name.
    /// </summary>
    internal static class DoorStatusId
    {
        internal const string PhysicalStateUnknown = "DoorPhysicalStateUnknown";
        internal const string PhysicalStateOpen = "DoorOpen";
        internal const string PhysicalStateClosed = "DoorClosed";
        internal const string PhysicalStateFault = "DoorFault";

        internal const string ModeUnknown = "DoorModeUnknown";
        internal const string ModeLocked = "DoorLocked";
        internal const string ModeUnlocked = "DoorUnlocked";
        internal const string ModeAccessed = "DoorAccessed";
        internal const string ModeBlocked = "DoorBlocked";
        internal const string ModeLockedDown = "DoorLockedDown";
        internal const string ModeLockedOpen = "DoorLockedOpen";
        internal const string ModeDoubleLocked = "DoorDoubleLocked";

        internal const string AlarmStateForcedOpen = "DoorForcedOpen";
        internal const string AlarmStateOpenTooLong = "DoorOpenTooLong";

        /// <summary>
        /// Differs from AlarmStateOpenTooLong only by the "Warn" suffix, which keeps the warning
        /// and alarm states apart.
        /// </summary>
        internal const string WarningStateOpenTooLong = "DoorOpenTooLongWarn";
    }

    /// <summary>
    /// UpdateExternalCommands receives the access controllers as an array.
    /// </summary>
    internal interface ISystem
    {
        SystemConfig Config { get; }
        CommandManager CommandManager { get; }
        ConfigurationManager ConfigurationManager { get; }
        ConnectionManager ConnectionManager { get; }
        CredentialHolderManager CredentialHolderManager { get; }
        EventManager EventManager { get; }
        StateManager StateManager { get; }
        void UpdateExternalCommands(AccessControllerItem[] accessControllers);
    }

    internal static class IconKey
    {
        public const string Missing = ""; //empty is the key for the missing icon
    }

    internal static class LogLocation
    {
        public const string CommandManager = "AxisDoorController.CommandManager";
        public const string ConfigurationManager = "AxisDoorController.ConfigurationManager";
        public const string ConnectionManager = "AxisDoorController.ConnectionManager";
        public const string EventManager = "AxisDoorController.EventManager";
        public const string StateManager = "AxisDoorController.StateManager";
        public const string CredentialHolderManager = "AxisDoorController.CredentialHolderManager";
    }

    internal static class ParentId
    {
        internal const string Empty = "";
    }

    /// <summary>
    /// SystemConfig.TryCreate matches these keys with ==, which is an ordinal, case-sensitive
    /// comparison. MacAddress maps to "MACAddress", whose case differs from the member name.
    /// </summary>
    internal static class PropertyKeys
    {
        public const string Address = "Address";
        public const string Port = "Port";
        public const string User = "User";
        public const string Pass = "Pass";
        public const string Uri = "Uri";
        public const string MacAddress = "MACAddress";
        public const string IdPoint = "IdPoint";
    }

    /// <summary>
    /// PartiallyConnected is a third state that sits between full connection and failure.
    /// </summary>
    internal static class ServerStatusId
    {
        internal const string Connected = "ServerConnected";
        internal const string PartiallyConnected = "ServerPartiallyConnected";
        internal const string ConnectionFailed = "ServerConnectionFailed";
    }

    internal static class TypeId
    {
        internal const string Server = "Server";
        internal const string AccessController = "AccessController";
        internal const string Door = "Door";
        internal const string AccessPoint = "AccessPoint";
    }
}
