using System;

namespace VideoOS.Platform.AccessControl
{
    /// <summary>
    /// Defines the builtin icon keys used by the Access Control plugin, other icon keys may also exist.
    /// </summary>
    public sealed class ACBuiltInIconKeys
    {
        /// <summary>
        /// None.
        /// </summary>
        public static readonly String None = "None";
        /// <summary>
        /// Command.
        /// </summary>
        public static readonly String Command = "Command";
        /// <summary>
        /// Door closed.
        /// </summary>
        public static readonly String DoorClosed = "DoorClosed";
        /// <summary>
        /// Door closed and locked.
        /// </summary>
        public static readonly String DoorClosedLocked = "DoorClosedLocked";
        /// <summary>
        /// Door closed and unlocked.
        /// </summary>
        public static readonly String DoorClosedUnlocked = "DoorClosedUnlocked";
        /// <summary>
        /// Door open.
        /// </summary>
        public static readonly String DoorOpen = "DoorOpen";
        /// <summary>
        /// Door open and locked.
        /// </summary>
        public static readonly String DoorOpenLocked = "DoorOpenLocked";
        /// <summary>
        /// Door open and unlocked.
        /// </summary>
        public static readonly String DoorOpenUnlocked = "DoorOpenUnlocked";
        /// <summary>
        /// Door unknown state.
        /// </summary>
        public static readonly String DoorUnknown = "DoorUnknown";
        /// <summary>
        /// Door error.
        /// </summary>
        public static readonly String DoorError = "DoorError";
        /// <summary>
        /// Door.
        /// </summary>
        public static readonly String Door = DoorClosed;
        /// <summary>
        /// Server.
        /// </summary>
        public static readonly String Server = "Server";
        /// <summary>
        /// Server connected.
        /// </summary>
        public static readonly String ServerConnected = "ServerConnected";
        /// <summary>
        /// Server disconnected or has problem.
        /// </summary>
        public static readonly String ServerDisconnected = "ServerDisconnected";
        /// <summary>
        /// Server unknown state.
        /// </summary>
        public static readonly String ServerUnknown = "ServerUnknown";
        /// <summary>
        /// Controller.
        /// </summary>
        public static readonly String Controller = "Controller";
        /// <summary>
        /// Controller connected.
        /// </summary>
        public static readonly String ControllerConnected = "ControllerConnected";
        /// <summary>
        /// Controller disconnected or has problem.
        /// </summary>
        public static readonly String ControllerDisconnected = "ControllerDisconnected";
        /// <summary>
        /// Controller unknown state.
        /// </summary>
        public static readonly String ControllerUnknown = "ControllerUnknown";
        /// <summary>
        /// Access Point.
        /// </summary>
        public static readonly String AccessPoint = "AccessPoint";
        /// <summary>
        /// Door closed and locked, black and white.
        /// </summary>
        public static readonly String DoorClosedLockedBW = "DoorClosedLockedBW";
        /// <summary>
        /// Door open and locked, black and white.
        /// </summary>
        public static readonly String DoorOpenLockedBW = "DoorOpenLockedBW";
        /// <summary>
        /// Input.
        /// </summary>
        public static readonly String Input = "Input";
        /// <summary>
        /// Input connected.
        /// </summary>
        public static readonly String InputConnected = "InputConnected";
        /// <summary>
        /// Input connected and triggered.
        /// </summary>
        public static readonly String InputConnectedTriggered = "InputConnectedTriggered";
        /// <summary>
        /// Input disconnected or has problem.
        /// </summary>
        public static readonly String InputDisconnected = "InputDisconnected";
        /// <summary>
        /// Input triggered.
        /// </summary>
        public static readonly String InputTriggered = "InputTriggered";
        /// <summary>
        /// Input unknown state.
        /// </summary>
        public static readonly String InputUnknown = "InputUnknown";
        /// <summary>
        /// Output.
        /// </summary>
        public static readonly String Output = "Output";
        /// <summary>
        /// Output connected.
        /// </summary>
        public static readonly String OutputConnected = "OutputConnected";
        /// <summary>
        /// Output connected and triggered.
        /// </summary>
        public static readonly String OutputConnectedTriggered = "OutputConnectedTriggered";
        /// <summary>
        /// Output disconnected or has problem.
        /// </summary>
        public static readonly String OutputDisconnected = "OutputDisconnected";
        /// <summary>
        /// Output triggered.
        /// </summary>
        public static readonly String OutputTriggered = "OutputTriggered";
        /// <summary>
        /// Output unknown state.
        /// </summary>
        public static readonly String OutputUnknown = "OutputUnknown";
    }
}

namespace VideoOS.Platform.AccessControl.TypeCategories
{
    /// <summary>
    /// Defines the builtin categories for event types used by the Access Control plugin, other categories may also exist.
    /// </summary>
    public sealed class ACBuiltInEventTypeCategories
    {
        /// <summary>
        /// Ignore
        /// </summary>
        public static readonly String Ignore = "BuiltInEventTypeCategories.Ignore";
        /// <summary>
        /// Error
        /// </summary>
        public static readonly String Error = "BuiltInEventTypeCategories.Error";
        /// <summary>
        /// Warning
        /// </summary>
        public static readonly String Warning = "BuiltInEventTypeCategories.Warning";
        /// <summary>
        /// Alarm
        /// </summary>
        public static readonly String Alarm = "BuiltInEventTypeCategories.Alarm";
        /// <summary>
        /// Credential Holder Access Granted
        /// </summary>
        public static readonly String CredentialHolderAccessGranted = "BuiltInEventTypeCategories.CredentialHolderAccessGranted";
        /// <summary>
        /// Credential Holder Access Denied
        /// </summary>
        public static readonly String CredentialHolderAccessDenied = "BuiltInEventTypeCategories.CredentialHolderAccessDenied";
        /// <summary>
        /// Access Request
        /// </summary>
        public static readonly String AccessRequest = "BuiltInEventTypeCategories.AccessRequest";
    }

    /// <summary>
    /// Defines the builtin categories for state types used by the Access Control plugin, other categories may also exist.
    /// </summary>
    public sealed class ACBuiltInStateTypeCategories
    {
        /// <summary>
        /// Error
        /// </summary>
        public static readonly String Error = "BuiltInStateTypeCategories.Error";
        /// <summary>
        /// Warning
        /// </summary>
        public static readonly String Warning = "BuiltInStateTypeCategories.Warning";
        /// <summary>
        /// Disabled
        /// </summary>
        public static readonly String Disabled = "BuiltInStateTypeCategories.Disabled";
        /// <summary>
        /// Server Status Connection Connected
        /// </summary>
        public static readonly String ServerStatusConnectionConnected = "BuiltInStateTypeCategories.ServerStatusConnectionConnected";
        /// <summary>
        /// Server Status Connection Not Connected
        /// </summary>
        public static readonly String ServerStatusConnectionNotConnected = "BuiltInStateTypeCategories.ServerStatusConnectionNotConnected";
        /// <summary>
        /// Door State Open
        /// </summary>
        public static readonly String DoorStateOpen = "BuiltInStateTypeCategories.DoorStateOpen";
        /// <summary>
        /// Door State Closed
        /// </summary>
        public static readonly String DoorStateClosed = "BuiltInStateTypeCategories.DoorStateClosed";
        /// <summary>
        /// Door State Locked
        /// </summary>
        public static readonly String DoorStateLocked = "BuiltInStateTypeCategories.DoorStateLocked";
        /// <summary>
        /// Door State Unlocked
        /// </summary>
        public static readonly String DoorStateUnlocked = "BuiltInStateTypeCategories.DoorStateUnlocked";
    }

    /// <summary>
    /// Defines the builtin properties for state types used by the Access Control plugin.
    /// </summary>
    public sealed class ACBuiltInStateProperties
    {
        /// <summary>
        /// Server Status Connection Message
        /// <example>
        /// <c>
        /// var serverStatusConnectionMessage = property.Value;
        /// </c>
        /// </example>
        /// </summary>
        public static readonly String ServerStatusConnectionMessage = "BuiltInStateProperties.ServerStatusConnectionMessage";
    }

    /// <summary>
    /// Defines the builtin categories for command types used by the Access Control plugin, other categories may also exist.
    /// </summary>
    public sealed class ACBuiltInCommandTypeCategories
    {
        /// <summary>
        /// Access Request
        /// </summary>
        public static readonly String AccessRequest = "BuiltInCommandTypeCategories.AccessRequest";
        /// <summary>
        /// Grant Access
        /// </summary>
        public static readonly String GrantAccess = "BuiltInCommandTypeCategories.GrantAccess";
    }

    /// <summary>
    /// Defines the builtin categories for unit types used by the Access Control plugin, other categories may also exist.
    /// </summary>
    public sealed class ACBuiltInUnitTypeCategories
    {
        /// <summary>
        /// Door
        /// </summary>
        public static readonly String Door = "BuiltInUnitTypeCategories.Door";
        /// <summary>
        /// Access Point
        /// </summary>
        public static readonly String AccessPoint = "BuiltInUnitTypeCategories.AccessPoint";
    }

    /// <summary>
    /// Defines the builtin categories for server types used by the Access Control plugin, other categories may also exist.
    /// </summary>
    public sealed class ACBuiltInServerTypeCategories
    {
    }
}
