/*
 * Base for every command. Each instance gets a fresh GUID token when it is constructed, and sinks
 * copy that token onto responses so a response can be matched back to its command. Token is the
 * only data contract member here. InvocationInfo is an untyped slot for callers, and the data
 * contract serializer leaves it out. The KnownType list lets the data contract serializer rebuild
 * each listed derived command wherever a CommandBase is declared.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Command that serves as a base for all commands.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(AuditLogCommand))]
    [KnownType(typeof(BackupConfigCommand))]
    [KnownType(typeof(DatabaseOperationCommand))]
    [KnownType(typeof(HardwareScanCommand))]
    [KnownType(typeof(HardwareSetupInformationCommand))]
    [KnownType(typeof(GetAbsolutePtzPositionCommand))]
    [KnownType(typeof(PtzReserveSessionCommand))]
    [KnownType(typeof(PtzReleaseSessionCommand))]
    [KnownType(typeof(PtzStopSessionCommand))]
    [KnownType(typeof(RecorderStatusCommand))]
    [KnownType(typeof(ReplaceHardwareCommand))]
    [KnownType(typeof(ServerFileSystemOperationCommand))]
    [KnownType(typeof(SynchronizeDevicePresetsCommand))]
    [KnownType(typeof(UpdateConfigurationManagerCommand))]
    [KnownType(typeof(UpdateSecurityManagerCommand))]
    [KnownType(typeof(DeleteConfigurationItemCommand))]
    [KnownType(typeof(ChangeHardwarePasswordCommand))]
    [KnownType(typeof(PingDeviceCommand))]
    [KnownType(typeof(GetHardwareNetworkSettingsCommand))]
    [KnownType(typeof(SetHardwareNetworkSettingsCommand))]
    [KnownType(typeof(GetHardwareUsersCommand))]
    [KnownType(typeof(AddHardwareUserCommand))]
    [KnownType(typeof(SetupInitialHardwareUserCommand))]
    [KnownType(typeof(DeleteHardwareUserCommand))]
    [KnownType(typeof(FirmwareUpgradeCommand))]
    [KnownType(typeof(UploadFileChunkCommand))]
    [KnownType(typeof(FileUploadToRecorderCommand))]
    [KnownType(typeof(CheckExternalRecorderRegistrationCommand))]
    [KnownType(typeof(CheckMsFailoverStatusCommand))]
    public abstract class CommandBase
    {
        /// <summary>
        /// Public constructor. To be used in inherited classes.
        /// </summary>
        public CommandBase()
        {}

        /// <summary>
        /// Gets or sets the token for the current command
        /// </summary>
        [DataMember]   
        public System.Guid Token
        {
            // DebuggerStepThrough makes the debugger step over these trivial accessors instead of
            // into them.
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _token;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _token = value;
            }
        }

        /// <summary>
        /// Gets or sets the invocation info for the command
        /// </summary>
        public object InvocationInfo
        {
            // Not a DataMember, so it is not carried when the command goes through data contract
            // serialization. Any object may be stored here.
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _invocationInfo;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _invocationInfo = value;
            }
        }

        private object _invocationInfo;
        // Each new command starts with its own token, though the setter can replace it. Data
        // contract deserialization does not run this initializer; it takes the token from the
        // serialized member instead.
        private System.Guid _token = System.Guid.NewGuid();
    }
}
