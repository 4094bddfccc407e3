/*
 * Defines the common base of all responses and the basic outcome responses. Every response
 * carries, as a DataMember, the Token of the command it answers. The token stays Guid.Empty until
 * a sink stamps it. The KnownType list lets the data contract serializer rebuild each listed
 * derived type wherever a ResponseBase is declared. Each concrete response here follows one
 * pattern: ToString for readable text, plus Accept and AcceptAsync, which call the visitor
 * overload for the response's own exact type.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Base class for all responses to commands.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(SuccessResponse))]
    [KnownType(typeof(FailResponse))]
    [KnownType(typeof(BoolResponse))]
    [KnownType(typeof(ErrorResponse))]
    [KnownType(typeof(WarningResponse))]
    [KnownType(typeof(ExceptionResponse))]
    [KnownType(typeof(TimeoutResponse))]
    [KnownType(typeof(HeartBeatResponse))]
    [KnownType(typeof(ProgressResponse))]
    [KnownType(typeof(BackupConfigStatusResponse))]
    [KnownType(typeof(BackupConfigCompletedResponse))]
    [KnownType(typeof(BackupConfigAbortedResponse))]
    [KnownType(typeof(BackupConfigFailedResponse))]
    [KnownType(typeof(DatabaseResponse))]
    [KnownType(typeof(HardwareScanProgressResponse))]
    [KnownType(typeof(GetAbsolutePtzPositionResponse))]
    [KnownType(typeof(PtzReserveSessionResponse))]
    [KnownType(typeof(ReleasePtzSessionResponse))]
    [KnownType(typeof(InitializeDiscoveryComponentFailedResponse))]
    [KnownType(typeof(RegisterSessionFailedResponse))] 
    [KnownType(typeof(StartSessionFailedResponse))]
    [KnownType(typeof(DiscoveryComponentFailedResponse))]
    [KnownType(typeof(HardwareSetupInformationResponse))]
    [KnownType(typeof(HardwareAlreadyAddedResponse))]
    [KnownType(typeof(HardwareUnsupportedResponse))]
    [KnownType(typeof(HardwareSetupErrorResponse))]
    [KnownType(typeof(RecorderStatusResponse))]
    [KnownType(typeof(RecorderNotSupportedResponse))]
    [KnownType(typeof(RecorderNotLicensedResponse))]
    [KnownType(typeof(RecorderUnavailableResponse))]
    [KnownType(typeof(RecorderNotFoundResponse))]
    [KnownType(typeof(RecorderAttachCommand))]
    [KnownType(typeof(FailoverStatusResponse))]
    [KnownType(typeof(ReplaceHardwareResponse))]
    [KnownType(typeof(ServerFileSystemResponse))]
    [KnownType(typeof(ServerFileSystemResponseQueryDrives))]
    [KnownType(typeof(ServerFileSystemResponseQueryDirectories))]
    [KnownType(typeof(ServerFileSystemResponseCreateDirectory))]
    [KnownType(typeof(SynchronizeDevicePresetsResponse))]
    [KnownType(typeof(UpdateConfigurationManagerResponse))]
    [KnownType(typeof(EvidenceLockFailedRemoveResponse))]
    [KnownType(typeof(UpdateSecurityManagerResponse))]
    [KnownType(typeof(GetHardwareNetworkSettingsResponse))]
    [KnownType(typeof(GetHardwareUsersResponse))]
    [KnownType(typeof(DiscoveryComponentSecureScanUnsupportedResponse))]
    [KnownType(typeof(FirmwareUpgradeSuccessResponse))]
    [KnownType(typeof(FileUploadResponse))]
    [KnownType(typeof(MsFailoverStatusResponse))]
    [KnownType(typeof(CommonResponseBase))]
    public abstract class ResponseBase
    {
        // An empty token marks a response that no sink has yet tied to a command;
        // ChainResponseSink fills only such tokens.
        public ResponseBase()
        {
            Token = Guid.Empty;
        }

        /// <summary>
        /// The unique token identifying the command that received this response.
        /// </summary>
        [DataMember]        
        public Guid Token { get; set; }

        // Helper for derived types that serialize by hand; it reads back the "Token" string
        // written by Serialize. A missing entry makes SerializationInfo throw, and a string that
        // is not a GUID makes the Guid constructor throw.
        protected void Deserialize(SerializationInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            Token = new Guid(info.GetString("Token"));
        }

        protected void Serialize(SerializationInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Stored as the Guid's default string form, which the Guid(string) constructor in
            // Deserialize parses back to the same value.
            info.AddValue("Token", Token.ToString());
        }
    }

    /// <summary>
    /// Outcome with no data. Its ToString is just the type name, for example "SuccessResponse".
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class SuccessResponse : CommonResponseBase
    {
        public override string ToString()
        {
            return GetType().Name;
        }

        /// <summary>
        /// Double dispatch: calling Visit on this sealed type picks the visitor's SuccessResponse
        /// overload, so the visitor can branch on the response kind without type checks. A null
        /// visitor throws.
        /// </summary>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// Because the method is async, a null visitor's ArgumentNullException is not thrown by the
        /// call itself. It is stored in the returned task and raised when the task is awaited.
        /// </summary>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }

    /// <summary>
    /// Data-free failure outcome that follows the same ToString and visitor pattern as
    /// SuccessResponse.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class FailResponse : CommonResponseBase
    {
        public override string ToString()
        {
            return GetType().Name;
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        public override async System.Threading.Tasks.Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }

    /// <summary>
    /// Carries a single bool result set at construction.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class BoolResponse : CommonResponseBase
    {
        public BoolResponse(bool value)
        {
          Value = value;
        }

        /// <summary>
        /// Data contract deserialization still fills the private setter, so Value survives a round
        /// trip even though callers cannot change it after construction.
        /// </summary>
        [DataMember]
        public bool Value { get; private set; }

        /// <summary>
        /// Invariant culture keeps the text stable. For example, new BoolResponse(true) prints
        /// "BoolResponse (True)".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", GetType().Name, Value);
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        public override async System.Threading.Tasks.Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }

    /// <summary>
    /// Error outcome with a numeric code, a sub-code and a text. CommandProcessor sends
    /// ErrorResponse(-1, "Command not registered") for an unregistered command type, which gives
    /// ErrorCode -1 and SubErrorCode 0.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class ErrorResponse : CommonResponseBase
    {
        [System.ComponentModel.Localizable(false)]
        public ErrorResponse(int errorCode, int subErrorCode, string message)
        {
            ErrorCode = errorCode;
            SubErrorCode = subErrorCode;
            Message = message;
        }

        /// <summary>
        /// The two-argument form fixes SubErrorCode at 0.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public ErrorResponse(int errorCode, string message)
        {
            ErrorCode = errorCode;
            SubErrorCode = 0;
            Message = message;
        }

        /// <summary>
        /// The kinds of error the management server's PTZ handlers name (a general problem, an
        /// application error); their codes stand nowhere in the tree, so both are 0.
        /// </summary>
        public enum ErrorContent
        {
            GeneralProblem = 0
        }

        public enum ErrorType
        {
            Application = 0
        }

        /// <summary>
        /// The error codes with which the recording server (221) answers its hardware, PTZ and
        /// firmware commands.
        /// </summary>
        public const int ERROR_UNKNOWN = 1;
        public const int ERROR_OTHER = 2;
        public const int ERROR_DISABLED = 3;
        public const int ERROR_BLOCKED = 4;
        public const int ERROR_UNSUPPORTED = 5;
        public const int ERROR_HARDWARENOTSTARTED = 6;
        public const int ERROR_HARDWARENOACCESS = 7;
        public const int ERROR_HARDWARENOINTERFACE = 8;

        /// <summary>
        /// Each nested class takes its own hundred-block (101, 201–203, 301–305, 401–412). Codes
        /// from different groups therefore never coincide with each other or with the general codes
        /// 1–8.
        /// </summary>
        public static class AddHardwareErrorCodes
        {
            public const int NotEnabled = 101;
        }

        public static class ReconnectHardwareErrorCodes
        {
            public const int Blocked = 201;
            public const int ReadOnly = 202;
            public const int NotStarted = 203;
        }

        public static class GetAbsolutePtzPositionErrorCodes
        {
            public const int DeviceNotFound = 301;
            public const int NotPtzCamera = 302;
            public const int DriverDoesNotSupportGetAbsolutePosition = 303;
            public const int DeviceContactFailed = 304;
            public const int DeviceContactFailedOrBadValuesRecieved = 305;
        }

        public static class CommandFailedErrorCodes
        {
            public const int Unknown = 401;
            public const int FirmwareUpgradeUnknown = 402;
            public const int FirmwareUpgradeTimeout = 403;
            public const int FirmwareUpgradeSessionAlreadyExists = 404;
            public const int FirmwareUpgradeSessionNotFound = 405;
            public const int FirmwareUpgradeStatusAlreadyRunningError = 406;
            public const int FirmwareUpgradeStatusCannotOpenFileError = 407;
            public const int FirmwareUpgradeStatusFirmwareRejectedError = 408;
            public const int FirmwareUpgradeStatusNetworkError = 409;
            public const int FirmwareUpgradeStatusReconnectingError = 410;
            public const int FirmwareUpgradeStatusUnknownError = 411;
            public const int FirmwareUpgradeStatusUnsupportedError = 412;
        }

        /// <summary>
        /// Casts the enum to the code, so ErrorType.Application gives ErrorCode 0 and SubErrorCode
        /// 0.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        public ErrorResponse(ErrorType errorType, string message)
            : this((int)errorType, message)
        {
        }

        /// <summary>
        /// Private setters keep the values fixed after construction, while data contract
        /// deserialization still fills them.
        /// </summary>
        [DataMember]
        public int ErrorCode { get; private set; }

        [DataMember]
        public int SubErrorCode { get; private set; }

        [DataMember]
        public string Message { get; private set; }

        /// <summary>
        /// Shows only the message, not the codes. For example, the unregistered-command error
        /// prints "ErrorResponse (Command not registered)".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", GetType().Name, Message);
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        public override async System.Threading.Tasks.Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }

    /// <summary>
    /// Non-fatal outcome carrying only a message, with the same ToString and visitor pattern as
    /// ErrorResponse.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class WarningResponse : CommonResponseBase
    {
        public WarningResponse(string message)
        {
            Message = message;
        }

        [DataMember]
        public string Message { get; private set; }

        /// <summary>
        /// string.Format prints a null argument as empty text, so a null message gives
        /// "WarningResponse ()".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", GetType().Name, Message);
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.Visit(this);
        }

        /// <summary>
        /// As in the other responses, a null visitor faults the returned task rather than throwing
        /// at the call.
        /// </summary>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }
}
