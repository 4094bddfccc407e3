using System;
using System.IdentityModel.Tokens.Jwt;
using System.Runtime.Serialization;

namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// CommandAPIGatewayException is thrown when the Commandserver responded with an unexpected or invalid response.
    /// </summary>
    [Serializable()]
    public class CommandAPIGatewayException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandAPIGatewayException class.
        /// </summary>
        public CommandAPIGatewayException() { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIGatewayException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandAPIGatewayException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIGatewayException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandAPIGatewayException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// CommandApiIdpDefaultErrorException is thrown when default IDP error occurs in the PRIBEZO calls like Login.
    /// </summary>

    [Serializable()]
    public class CommandApiIdpDefaultErrorException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandApiIdpDefaultErrorException class.
        /// </summary>
        public CommandApiIdpDefaultErrorException() { }

        /// <summary>
        /// Initializes a new instance of the CommandApiIdpDefaultErrorException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandApiIdpDefaultErrorException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandApiIdpDefaultErrorException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandApiIdpDefaultErrorException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIInternalException is thrown for internal errors in the command API.
    /// </summary>
    [Serializable()]
    public class CommandAPIInternalException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandAPIInternalException class.
        /// </summary>
        public CommandAPIInternalException() { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIInternalException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandAPIInternalException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIInternalException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandAPIInternalException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// CommandAPIInternalUnreachableServerException is thrown when the command API client cannot access the server.
    /// </summary>
    [Serializable()]
    public class CommandAPIInternalUnreachableServerException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandAPIInternalUnreachableServerException class.
        /// </summary>
        public CommandAPIInternalUnreachableServerException() { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIInternalUnreachableServerException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandAPIInternalUnreachableServerException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIInternalUnreachableServerException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandAPIInternalUnreachableServerException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIMaximumClientsReachedException is thrown when the client has reached the maximum number of users allowed
    /// </summary>
    [Serializable()]
    public class CommandAPIMaximumClientsReachedException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandAPIMaximumClientsReachedException class.
        /// </summary>
        public CommandAPIMaximumClientsReachedException() { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIMaximumClientsReachedException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandAPIMaximumClientsReachedException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIMaximumClientsReachedException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandAPIMaximumClientsReachedException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIOfflineDatabaseException is thrown when the Commandserver was unable to write to the SQL database.  During server installation a write operation is verified, so this error is for
    /// errors that were not known to be possible at the time of the installation check.
    /// </summary>
    [Serializable()]
    public class CommandAPIOfflineDatabaseException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandAPIOfflineDatabaseException class.
        /// </summary>
        public CommandAPIOfflineDatabaseException() { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIOfflineDatabaseException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandAPIOfflineDatabaseException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIOfflineDatabaseException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandAPIOfflineDatabaseException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIOfflineUnknownException is thrown for unknown errors on the Command server.  This is meant to only be used for errors that are impossible to have happen during good installation checks.
    /// </summary>
    [Serializable()]
    public class CommandAPIOfflineUnknownException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandAPIOfflineUnknownException class.
        /// </summary>
        public CommandAPIOfflineUnknownException() { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIOfflineUnknownException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandAPIOfflineUnknownException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIOfflineUnknownException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandAPIOfflineUnknownException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandApiPtzPresetDuplicateNameException is thrown when atempting to rename a PTZ preset to an existing name, or creating a new PTZ preset with a duplicate name.
    /// </summary>
    [Serializable()]
    public class CommandApiPtzPresetDuplicateNameException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetDuplicateNameException class.
        /// </summary>
        public CommandApiPtzPresetDuplicateNameException() { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetDuplicateNameException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandApiPtzPresetDuplicateNameException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetDuplicateNameException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandApiPtzPresetDuplicateNameException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// CommandApiPtzPresetLimitException is thrown if the server limit of PTZ presets has been reached while trying to create a new PTZ preset.
    /// </summary>
    [Serializable()]
    public class CommandApiPtzPresetLimitException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetLimitException class.
        /// </summary>
        public CommandApiPtzPresetLimitException() { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetLimitException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandApiPtzPresetLimitException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetLimitException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandApiPtzPresetLimitException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandApiPtzPresetNameAsKeyException is thrown when an attempt is made to create or rename a PTZ preset with a key as the name, this is invalid.  The key is used by the IServerCommandApi to
    /// uniquely identify a PTZ preset, so using it as a name seems logical, but is invalid.
    /// </summary>
    [Serializable()]
    public class CommandApiPtzPresetNameAsKeyException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetNameAsKeyException class.
        /// </summary>
        public CommandApiPtzPresetNameAsKeyException() { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetNameAsKeyException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandApiPtzPresetNameAsKeyException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetNameAsKeyException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandApiPtzPresetNameAsKeyException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandApiPtzPresetNotCreateableUpdateableException is thrown when the server does not support the creation or updating of PTZ presets on a video device.
    /// </summary>
    [Serializable()]
    public class CommandApiPtzPresetNotCreateableUpdateableException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetNotCreateableUpdateableException class.
        /// </summary>
        public CommandApiPtzPresetNotCreateableUpdateableException() { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetNotCreateableUpdateableException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandApiPtzPresetNotCreateableUpdateableException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetNotCreateableUpdateableException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandApiPtzPresetNotCreateableUpdateableException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetNotCreateableUpdateableException class with serialized data.  CommandApiPtzPresetNotCreateableUpdateableException constructor is protected for sub-class to call.
        /// It's not Serializable because sub-classes using Inheritance have the sub-class define Serializable explicitly.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected CommandApiPtzPresetNotCreateableUpdateableException(SerializationInfo serializationInfo, StreamingContext streamingContext) { throw new InvalidOperationException(); }
    }
    /// <summary>
    /// CommandApiPtzPresetUsedInPatrollingProfileException is thrown when an attempt is made to remove a preset that is being used in a patrolling profile.
    /// </summary>
    [Serializable()]
    public class CommandApiPtzPresetUsedInPatrollingProfileException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetUsedInPatrollingProfileException class.
        /// </summary>
        public CommandApiPtzPresetUsedInPatrollingProfileException() { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetUsedInPatrollingProfileException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandApiPtzPresetUsedInPatrollingProfileException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandApiPtzPresetUsedInPatrollingProfileException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandApiPtzPresetUsedInPatrollingProfileException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIServiceChannelException is thrown if the channel, the network or server is not ready
    /// </summary>
    [Serializable()]
    public class CommandAPIServiceChannelException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandAPIServiceChannelException class.
        /// </summary>
        public CommandAPIServiceChannelException() { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIServiceChannelException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandAPIServiceChannelException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIServiceChannelException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandAPIServiceChannelException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandApiServiceNotStartedException is thrown if the service is not started or reacting
    /// </summary>
    [Serializable()]
    public class CommandApiServiceNotStartedException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandApiServiceNotStartedException class.
        /// </summary>
        public CommandApiServiceNotStartedException() { }

        /// <summary>
        /// Initializes a new instance of the CommandApiServiceNotStartedException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandApiServiceNotStartedException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandApiServiceNotStartedException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandApiServiceNotStartedException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIThreadAbortException is thrown if an internal error occurs while we are processing the request. The CommandAPIThreadAbortException indicates that the service thread aborted before
    /// the internal processing completed
    /// </summary>
    [Serializable()]
    public class CommandAPIThreadAbortException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandAPIThreadAbortException class.
        /// </summary>
        public CommandAPIThreadAbortException() { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIThreadAbortException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandAPIThreadAbortException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIThreadAbortException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandAPIThreadAbortException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// An exception that is thrown in various situations when the Time Profile functionality fails
    /// </summary>
    [Serializable()]
    public class CommandAPITimeProfileException : CommandAPIException
    {
        /// <summary>
        /// Creates a new Internal Time Profile exception
        /// </summary>
        public CommandAPITimeProfileException() { }

        /// <summary>
        /// Creates a new Internal Time Profile exception with a custom message.
        /// </summary>
        /// <param name="message">Error message</param>
        public CommandAPITimeProfileException(string message) : base(message) { }

        /// <summary>
        /// Creates a new Internal Time Profile exception with a custom message and an underlying inner exception.
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="inner">Underlying exception</param>
        public CommandAPITimeProfileException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIUnauthorizedException is thrown if the user or application is not authorized to access the resource or perform the action
    /// </summary>
    [Serializable()]
    public class CommandAPIUnauthorizedException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandAPIUnauthorizedException class.
        /// </summary>
        public CommandAPIUnauthorizedException() { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIUnauthorizedException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandAPIUnauthorizedException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandAPIUnauthorizedException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandAPIUnauthorizedException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandApiUnknownFeatureParameterException is thrown if the user or application feature parameters have been changed as a result of a permission change
    /// </summary>
    [Serializable()]
    public class CommandApiUnknownFeatureParameterException : CommandAPIException
    {
        /// <summary>
        /// Initializes a new instance of the CommandApiUnknownFeatureParameterException class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public CommandApiUnknownFeatureParameterException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the CommandApiUnknownFeatureParameterException class with a specified error message and a reference to the inner exception that is the cause of this exception.  
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        public CommandApiUnknownFeatureParameterException(string message, Exception innerException) : base(message, innerException) { }
    }
    /// <summary>
    /// CommandAPIViewGroupLoadSaveException is thrown when trying to save more views to one viewgroup that allowe.
    /// </summary>
    [Serializable()]
    public class CommandApiViewGroupLoadSaveException : CommandAPIException
    {
        /// <summary>
        /// Response for ViewGroup save.
        /// </summary>
        public VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult SaveResult { get; private set; }

        /// <summary>
        /// Contains the name of the user that has reserved the ViewGroup last. MaxClient use only, use null for all other usages
        /// </summary>
        public string LastModifyingUser { get; private set; }
        /// <summary>
        /// Initializes a new instance of the CommandApiViewGroupLoadSaveException class.
        /// </summary>
        public CommandApiViewGroupLoadSaveException(VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult result, string lastModifyingUser)
        {
            // The save result is stored before anything else so a catch block can branch on it
            // without parsing the message text.
            SaveResult = result;
            // May be null; only one client kind is meant to fill it in, and every other caller
            // passes null.
            LastModifyingUser = lastModifyingUser;
        }

        /// <summary>
        /// Initializes a new instance of the CommandApiViewGroupLoadSaveException class with a specified error message.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="lastModifyingUser"></param>
        /// <param name="message">A message that describes the error.</param>
        public CommandApiViewGroupLoadSaveException(VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult result, string lastModifyingUser, string message) : base(message)
        {
            // Same state as the parameterless overload, so handlers see identical properties
            // whichever constructor raised the exception.
            SaveResult = result;
            // Null is allowed here as well; callers must check for it before showing a user name.
            LastModifyingUser = lastModifyingUser;
        }

        /// <summary>
        /// Initializes a new instance of the CommandApiViewGroupLoadSaveException class with a specified error message.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="lastModifyingUser"></param>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException"></param>
        public CommandApiViewGroupLoadSaveException(VideoOS.Shared.ServerAPI.ViewGroupLoadSaveResult result, string lastModifyingUser, string message, Exception innerException) : base(message, innerException)
        {
            // The inner exception is kept by the base class, while the save result and user stay
            // on this type for handlers.
            SaveResult = result;
            // Null outside the one client kind that tracks who last reserved the view group.
            LastModifyingUser = lastModifyingUser;
        }
    }
    /// <summary>
    /// Derives straight from CommandAPIException, not from CommandAPIVMOException, so a catch for
    /// the VMO base type does not catch a connect error.
    /// </summary>
    [Serializable()]
    public class CommandAPIVMOConnectException : CommandAPIException
    {
        /// <summary>
        /// Creates a connect exception with the default message supplied by the base exception
        /// type.
        /// </summary>
        public CommandAPIVMOConnectException() { }
        /// <summary>
        /// The message is passed to the base class unchanged.
        /// </summary>
        public CommandAPIVMOConnectException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept so the underlying transport failure stays visible to
        /// logging.
        /// </summary>
        public CommandAPIVMOConnectException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIVMOConnectionFailureException is thrown when the command server cannot connect to a video device
    /// </summary>
    [Serializable()]
    public class CommandAPIVMOConnectionFailureException : CommandAPIVMOException
    {
        /// <summary>
        /// Derives from CommandAPIVMOException, so one catch on the VMO base type covers this and
        /// the other device-level failures.
        /// </summary>
        public CommandAPIVMOConnectionFailureException() { }
        /// <summary>
        /// The message is passed to the VMO base class unchanged.
        /// </summary>
        public CommandAPIVMOConnectionFailureException(string message) : base(message) { }
        /// <summary>
        /// The inner exception carries the lower-level cause of the failed device connection.
        /// </summary>
        public CommandAPIVMOConnectionFailureException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Only the message and inner exception reach the base class; handlers get nothing from
        /// parameters through this type.
        /// </summary>
        public CommandAPIVMOConnectionFailureException(string message, Exception inner, string[] parameters) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIVMODeviceNotFoundException is thrown when the command server is not able to locate a specific video device
    /// </summary>
    [Serializable()]
    public class CommandAPIVMODeviceNotFoundException : CommandAPIVMOException
    {
        /// <summary>
        /// Part of the VMO family, so it is caught together with the other device errors by a
        /// handler for CommandAPIVMOException.
        /// </summary>
        public CommandAPIVMODeviceNotFoundException() { }
        /// <summary>
        /// The message is passed to the VMO base class unchanged.
        /// </summary>
        public CommandAPIVMODeviceNotFoundException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept for diagnostics of the failed device lookup.
        /// </summary>
        public CommandAPIVMODeviceNotFoundException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Only the message and inner exception reach the base class.
        /// </summary>
        public CommandAPIVMODeviceNotFoundException(string message, Exception inner, string[] parameters) : base(message, inner) { }
    }
    /// <summary>
    /// CommandAPIVMODevicePtzPresetNotFoundException is thrown when the command server is not able to locate a Preset in a PTZ device
    /// </summary>
    [Serializable()]
    public class CommandAPIVMODevicePtzPresetNotFoundException : CommandAPIVMOException
    {
        /// <summary>
        /// Preset lookup failures on a PTZ device share the VMO base type with the device and
        /// patrolling errors.
        /// </summary>
        public CommandAPIVMODevicePtzPresetNotFoundException() { }
        /// <summary>
        /// The message is passed to the VMO base class unchanged.
        /// </summary>
        public CommandAPIVMODevicePtzPresetNotFoundException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept for diagnostics of the failed preset lookup.
        /// </summary>
        public CommandAPIVMODevicePtzPresetNotFoundException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Only the message and inner exception reach the base class.
        /// </summary>
        public CommandAPIVMODevicePtzPresetNotFoundException(string message, Exception inner, string[] parameters) : base(message, inner) { }
    }
    /// <summary>
    /// An exception thrown when text string values for the command API are not successfully parsed/converted into a valid CommandAPI.VMOErrorCode
    /// </summary>
    [Serializable()]
    public class CommandAPIVMOException : CommandAPIException
    {
        /// <summary>
        /// Numeric codes for VMO and gateway results; each value is meant to be matched against a
        /// code received from the server.
        /// </summary>
        public enum VMOErrorCodes
        {
            /// <summary>
            /// Zero is the only success value, so any non-zero code is a failure.
            /// </summary>
            Success = 0x0000,                                // VMO (or the gateway) successfully executed the request
            /// <summary>
            /// Both names are declared on one line; each one still has its own distinct value.
            /// </summary>
            ConnectionFailureException = 0x0001, UnknownException = 0xFAFF, // A connection failure to VMO or the gateway occurred
            /// <summary>
            /// Device not found sits next to the connection failure in the low range of codes.
            /// </summary>
            CommandAPIVMODeviceNotFoundException = 0x0002,
            /// <summary>
            /// The preset-not-found code lies apart from the device codes in its own range.
            /// </summary>
            DevicePtzPresetNotFoundException = 0xEB08,

            /// <summary>
            /// The patrolling profile codes are consecutive, running from FA64 to FA69 in hex, one
            /// code for each patrolling exception type.
            /// </summary>
            PatrollingProfileCreationException = 0xFA64,
            /// <summary>
            /// The camera cannot patrol; this code pairs with
            /// CommandAPIVMOPatrollingProfilePtzNotSupportedException.
            /// </summary>
            PatrollingProfilePtzNotSupportedException = 0xFA65,
            /// <summary>
            /// Pairs with CommandAPIVMOPatrollingProfileUpdateException.
            /// </summary>
            PatrollingProfileUpdateException = 0xFA66,
            /// <summary>
            /// Pairs with CommandAPIVMOPatrollingProfileRenameException.
            /// </summary>
            PatrollingProfileRenameException = 0xFA67,
            /// <summary>
            /// Pairs with CommandAPIVMORemoveNonExistingPatrollingProfileException.
            /// </summary>
            RemoveNonExistingPatrollingProfileException = 0xFA68,
            /// <summary>
            /// The last patrolling code; pairs with
            /// CommandAPIVMOPatrollingProfileNotFoundException.
            /// </summary>
            PatrollingProfileNotFoundException = 0xFA69,

        };
        /// <summary>
        /// Create an Exception for a Command API.  This is the base level Exception and typically not what is returned by the Command API. (new for 1.20)
        /// </summary>
        public CommandAPIVMOException() { }
        /// <summary>
        /// A base class exception for exceptions thrown by the Command API when attempting to do a VMO operation
        /// </summary>
        /// <param name="message"></param>
        public CommandAPIVMOException(string message) : base(message) { }

        /// <summary>
        /// A base class exception for exceptions thrown by the Command API when attempting to do a VMO operation
        /// </summary>
        /// <param name="message"></param>
        public CommandAPIVMOException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// Raised when a patrolling profile cannot be created; it is part of the VMO family so
    /// base-type handlers catch it.
    /// </summary>
    [Serializable()]
    public class CommandAPIVMOPatrollingProfileCreationException : CommandAPIVMOException
    {
        /// <summary>
        /// Creates the exception with the default message supplied by the base exception type.
        /// </summary>
        public CommandAPIVMOPatrollingProfileCreationException() { }
        /// <summary>
        /// The message is passed to the VMO base class unchanged.
        /// </summary>
        public CommandAPIVMOPatrollingProfileCreationException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept for diagnostics of the failed creation.
        /// </summary>
        public CommandAPIVMOPatrollingProfileCreationException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Only the message and inner exception reach the base class.
        /// </summary>
        public CommandAPIVMOPatrollingProfileCreationException(string message, Exception inner, string[] parameters) : base(message, inner) { }
    }

    /// <summary>
    /// Raised when a named patrolling profile cannot be located; it is part of the VMO family.
    /// </summary>
    [Serializable()]
    public class CommandAPIVMOPatrollingProfileNotFoundException : CommandAPIVMOException
    {
        /// <summary>
        /// Creates the exception with the default message supplied by the base exception type.
        /// </summary>
        public CommandAPIVMOPatrollingProfileNotFoundException() { }
        /// <summary>
        /// The message is passed to the VMO base class unchanged.
        /// </summary>
        public CommandAPIVMOPatrollingProfileNotFoundException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept for diagnostics of the failed lookup.
        /// </summary>
        public CommandAPIVMOPatrollingProfileNotFoundException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Only the message and inner exception reach the base class.
        /// </summary>
        public CommandAPIVMOPatrollingProfileNotFoundException(string message, Exception inner, string[] parameters) : base(message, inner) { }
    }

    /// <summary>
    /// CommandAPIVMOPatrollingProfilePtzNotSupportedException is thrown when the camera is not capable of patrolling
    /// </summary>
    [Serializable()]
    public class CommandAPIVMOPatrollingProfilePtzNotSupportedException : CommandAPIVMOException
    {
        /// <summary>
        /// Creates the exception with the default message supplied by the base exception type.
        /// </summary>
        public CommandAPIVMOPatrollingProfilePtzNotSupportedException() { }
        /// <summary>
        /// The message is passed to the VMO base class unchanged.
        /// </summary>
        public CommandAPIVMOPatrollingProfilePtzNotSupportedException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept for diagnostics of the unsupported camera.
        /// </summary>
        public CommandAPIVMOPatrollingProfilePtzNotSupportedException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Only the message and inner exception reach the base class.
        /// </summary>
        public CommandAPIVMOPatrollingProfilePtzNotSupportedException(string message, Exception inner, string[] parameters) : base(message, inner) { }
    }

    /// <summary>
    /// CommandAPIVMOPatrollingProfileRenameException is thrown when the profile cannot be renamed.
    /// It might be caused by the access rights for the user. (new for 1.20)
    /// </summary>
    [Serializable()]
    public class CommandAPIVMOPatrollingProfileRenameException : CommandAPIVMOException
    {
        /// <summary>
        /// Creates the exception with the default message supplied by the base exception type.
        /// </summary>
        public CommandAPIVMOPatrollingProfileRenameException() { }
        /// <summary>
        /// The message is passed to the VMO base class unchanged.
        /// </summary>
        public CommandAPIVMOPatrollingProfileRenameException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept, which helps tell a rights problem from other rename
        /// failures.
        /// </summary>
        public CommandAPIVMOPatrollingProfileRenameException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Only the message and inner exception reach the base class.
        /// </summary>
        public CommandAPIVMOPatrollingProfileRenameException(string message, Exception inner, string[] parameters) : base(message, inner) { }
    }

    /// <summary>
    /// Raised when an existing patrolling profile cannot be updated; it is part of the VMO family.
    /// </summary>
    [Serializable()]
    public class CommandAPIVMOPatrollingProfileUpdateException : CommandAPIVMOException
    {

        /// <summary>
        /// Creates the exception with the default message supplied by the base exception type.
        /// </summary>
        public CommandAPIVMOPatrollingProfileUpdateException() { }
        /// <summary>
        /// The message is passed to the VMO base class unchanged.
        /// </summary>
        public CommandAPIVMOPatrollingProfileUpdateException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept for diagnostics of the failed update.
        /// </summary>
        public CommandAPIVMOPatrollingProfileUpdateException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Only the message and inner exception reach the base class.
        /// </summary>
        public CommandAPIVMOPatrollingProfileUpdateException(string message, Exception inner, string[] parameters) : base(message, inner) { }
    }

    /// <summary>
    /// Raised when removal targets a patrolling profile that does not exist; it is part of the VMO
    /// family.
    /// </summary>
    [Serializable()]
    public class CommandAPIVMORemoveNonExistingPatrollingProfileException : CommandAPIVMOException
    {
        /// <summary>
        /// Creates the exception with the default message supplied by the base exception type.
        /// </summary>
        public CommandAPIVMORemoveNonExistingPatrollingProfileException() { }
        /// <summary>
        /// The message is passed to the VMO base class unchanged.
        /// </summary>
        public CommandAPIVMORemoveNonExistingPatrollingProfileException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept for diagnostics of the failed removal.
        /// </summary>
        public CommandAPIVMORemoveNonExistingPatrollingProfileException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Only the message and inner exception reach the base class.
        /// </summary>
        public CommandAPIVMORemoveNonExistingPatrollingProfileException(string message, Exception inner, string[] parameters) : base(message, inner) { }
    }

    /// <summary>
    /// Derives from CommandAPIException rather than the VMO base, so handlers for
    /// CommandAPIVMOException do not catch it.
    /// </summary>
    [Serializable()]
    public class CommandAPIVMOUnsecureConnectionNotAllowedException : CommandAPIException
    {
        /// <summary>
        /// Creates the exception with the default message supplied by the base exception type.
        /// </summary>
        public CommandAPIVMOUnsecureConnectionNotAllowedException() { }
        /// <summary>
        /// The message is passed to the base class unchanged.
        /// </summary>
        public CommandAPIVMOUnsecureConnectionNotAllowedException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept so the rejected connection attempt can be traced.
        /// </summary>
        public CommandAPIVMOUnsecureConnectionNotAllowedException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// An exception that is thrown in the situation where there was a general issue with processing on the VMO server or the Gateway
    /// </summary>
    [Serializable()]
    public class IgnorableAPIVMOException : CommandAPIException
    {
        /// <summary>
        /// Also outside the VMO family; callers that catch only CommandAPIVMOException will not see
        /// it.
        /// </summary>
        public IgnorableAPIVMOException() { }
        /// <summary>
        /// The message is passed to the base class unchanged.
        /// </summary>
        public IgnorableAPIVMOException(string message) : base(message) { }
        /// <summary>
        /// The inner exception is kept for diagnostics of the general processing issue.
        /// </summary>
        public IgnorableAPIVMOException(string message, Exception inner) : base(message, inner) { }
    }

}
