/*
 * Defines exceptions for device, PTZ preset and device stream errors, each deriving from
 * AdministrationSubsystemException and reporting a default error code through ErrorCodeDefault.
 * Every type has a constructor taking a DatabaseException and a DatabaseError, marked with
 * SqlError numbers that tie those database error numbers to that type. Most of them supply a
 * message from the VmoResources entry named after their code. DeviceStreamConfigurationException
 * covers a whole family of stream setting errors, and LiveMultistreamingNotAllowedException
 * narrows it to a single one.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Common;

using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Unlike the other types, this one keeps the database exception as the inner exception and
    /// builds its message from the database error.
    /// </summary>
    [Serializable]
    public class DevicePtzPresetNotDeletableException : AdministrationSubsystemException
    {
        /// <summary>
        /// Not a supported SQL Error, used to tell gemini the error code
        /// </summary>
        protected override int ErrorCodeDefault => 60270;

        [SqlError(60270)]
        public DevicePtzPresetNotDeletableException(DatabaseException ex, DatabaseError databaseError) : this(DatabaseErrorExtensions.FormatMessage(databaseError), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // Replaces the 60270 default with the number the database actually reported.
            ErrorCode = databaseError.Number;
        }

        #region default Exception Implementations
        /// <summary>
        /// The parameterless constructor supplies no resource message, unlike the parameterless
        /// constructors of the types below.
        /// </summary>
        public DevicePtzPresetNotDeletableException() :
            base()
        {
        }
        public DevicePtzPresetNotDeletableException(string message) :
            base(message)
        {
        }
        public DevicePtzPresetNotDeletableException(string message, Exception inner) :
            base(message, inner)
        {
        }
        protected DevicePtzPresetNotDeletableException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
        #endregion
    }

    /// <summary>
    /// The single SqlErrorCode constant feeds both the SqlError attribute and ErrorCodeDefault, so
    /// the two cannot drift apart.
    /// </summary>
    [Serializable]
    public class DeviceNotRecentVersionException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60198;
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// The default message is the VMO60198 resource string.
        /// </summary>
        public DeviceNotRecentVersionException() : base(VmoResources.VMO60198) {}
        public DeviceNotRecentVersionException(string message) : base(message) { }
        public DeviceNotRecentVersionException(string message, Exception inner) : base(message, inner) { }

        [SqlError(SqlErrorCode)]
        public DeviceNotRecentVersionException(DatabaseException ex, DatabaseError databaseError) : this() { }

        protected DeviceNotRecentVersionException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Reported for database error 60199, with the VMO60199 resource as its default message.
    /// </summary>
    [Serializable]
    public class DevicePtzPresetAlreadyExistsException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60199;
        protected override int ErrorCodeDefault => SqlErrorCode;

        public DevicePtzPresetAlreadyExistsException() : base(VmoResources.VMO60199) {}
        public DevicePtzPresetAlreadyExistsException(string message) : base(message) { }
        public DevicePtzPresetAlreadyExistsException(string message, Exception inner) : base(message, inner) { }

        [SqlError(SqlErrorCode)]
        public DevicePtzPresetAlreadyExistsException(DatabaseException ex, DatabaseError databaseError) : this() { }

        protected DevicePtzPresetAlreadyExistsException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }

    #region DeviceStream exceptions

    /// <summary>
    /// Reported for database error 60225 with the VMO60225 message, and built the same way as the
    /// types above.
    /// </summary>
    [Serializable]
    public class DeviceStreamsNotSupportedException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60225;
        protected override int ErrorCodeDefault => SqlErrorCode;

        public DeviceStreamsNotSupportedException() : base(VmoResources.VMO60225) {}
        public DeviceStreamsNotSupportedException(string message) : base(message) { }
        public DeviceStreamsNotSupportedException(string message, Exception inner) : base(message, inner) { }

        [SqlError(SqlErrorCode)]
        public DeviceStreamsNotSupportedException(DatabaseException ex, DatabaseError databaseError) : this() { }

        protected DeviceStreamsNotSupportedException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Reported for database error 60226 with the VMO60226 message.
    /// </summary>
    [Serializable]
    public class DeviceStreamMaxCountReachedException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60226;
        protected override int ErrorCodeDefault => SqlErrorCode;

        public DeviceStreamMaxCountReachedException() : base(VmoResources.VMO60226) {}
        public DeviceStreamMaxCountReachedException(string message) : base(message) { }
        public DeviceStreamMaxCountReachedException(string message, Exception inner) : base(message, inner) { }

        [SqlError(SqlErrorCode)]
        public DeviceStreamMaxCountReachedException(DatabaseException ex, DatabaseError databaseError) : this() { }

        protected DeviceStreamMaxCountReachedException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Reported for database error 60227 with the VMO60227 message.
    /// </summary>
    [Serializable]
    public class DeviceStreamRemoveNotFoundException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60227;
        protected override int ErrorCodeDefault => SqlErrorCode;

        public DeviceStreamRemoveNotFoundException() : base(VmoResources.VMO60227) {}
        public DeviceStreamRemoveNotFoundException(string message) : base(message) { }
        public DeviceStreamRemoveNotFoundException(string message, Exception inner) : base(message, inner) { }

        [SqlError(SqlErrorCode)]
        public DeviceStreamRemoveNotFoundException(DatabaseException ex, DatabaseError databaseError) : this() { }

        protected DeviceStreamRemoveNotFoundException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Reported for database error 60228 with the VMO60228 message.
    /// </summary>
    [Serializable]
    public class DeviceStreamRemoveLastStreamException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60228;
        protected override int ErrorCodeDefault => SqlErrorCode;

        public DeviceStreamRemoveLastStreamException() : base(VmoResources.VMO60228) {}
        public DeviceStreamRemoveLastStreamException(string message) : base(message) { }
        public DeviceStreamRemoveLastStreamException(string message, Exception inner) : base(message, inner) { }

        [SqlError(SqlErrorCode)]
        public DeviceStreamRemoveLastStreamException(DatabaseException ex, DatabaseError databaseError) : this() { }

        protected DeviceStreamRemoveLastStreamException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// One type stands for all the stream configuration error numbers listed on its database
    /// constructor. That constructor chains to the parameterless one and does not assign ErrorCode,
    /// so this class always reports the default 60229 and the VMO60229 message, whether the
    /// database raised 60230 or 60390. The database exception is not kept as an inner exception.
    /// </summary>
    [Serializable]
    public class DeviceStreamConfigurationException : AdministrationSubsystemException
    {
        /// <summary>
        /// Not a supported SQL Error, used to tell gemini the error code
        /// </summary>
        protected override int ErrorCodeDefault => 60229;

        /// <summary>
        /// Publicly available constructor.
        /// </summary>
        public DeviceStreamConfigurationException() : base(VmoResources.VMO60229)
        { }

        /// <summary>
        /// Publicly available constructor.
        /// </summary>
        /// <param name="message"></param>
        public DeviceStreamConfigurationException(string message) : base(message)
        { }

        /// <summary>
        /// Publicly available constructor.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public DeviceStreamConfigurationException(string message, Exception inner) : base(message, inner)
        { }

        /// <summary>
        /// Publicly available constructor for translating sql throw.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        /// <returns></returns>
        [SqlError(60229)] // UnknownConfigurationOrigin
        [SqlError(60230)] // ConfigurationIdNotFound
        [SqlError(60231)] // UseEnabledCantBeChanged
        [SqlError(60232)] // NameCantBeChanged
        [SqlError(60233)] // OptionalCantBeChanged
        [SqlError(60234)] // UseDefaultCantBeChanged
        [SqlError(60235)] // CannotAccessConfiguration
        [SqlError(60236)] // ConfCouldNotBeUpdated
        [SqlError(60240)] // ConnectionIncompaitbleWithStreamSetting
        [SqlError(60241)] // NotAllowedSettingConfigType
        [SqlError(60386)] // ClientControlledStreamMustBeLive
        [SqlError(60387)] // MulticastUnicastConstraint
        [SqlError(60388)] // MulticastNegativeConstraint
        [SqlError(60389)] // MulticastAddressConstraint
        [SqlError(60390)] // MulticastPortConstraint
        [SqlError(60391)] // DefaultConfigMustBeSetWhenNotUsingOptional
        [SqlError(60392)] // MediaCantBeChangedOnLiveStream
        [SqlError(60393)] // MulticastNotAllowed
        [SqlError(60394)] // MulticastRequired
        [SqlError(60395)] // ClientControlledNotAllowedConstraint
        public DeviceStreamConfigurationException(DatabaseException ex, DatabaseError databaseError) : this()
        { }

        /// <summary>
        /// ISerializable constructor
        /// </summary>
        protected DeviceStreamConfigurationException(SerializationInfo info,
            StreamingContext context) : base(info, context)
        { }
    }

    /// <summary>
    /// Deriving from DeviceStreamConfigurationException means any handler that catches the broader
    /// type also catches this one, but this type reports 60239 as its own default code.
    /// </summary>
    [Serializable]
    public class LiveMultistreamingNotAllowedException : DeviceStreamConfigurationException
    {
        public const int SqlErrorCode = 60239;
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Passes the VMO60239 message up through the base's string constructor, so the base's
        /// VMO60229 default message is not used.
        /// </summary>
        public LiveMultistreamingNotAllowedException() : base(VmoResources.VMO60239) {}
        public LiveMultistreamingNotAllowedException(string message) : base(message) { }
        public LiveMultistreamingNotAllowedException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Database error 60239 maps to this narrower type rather than to the general stream
        /// configuration type.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public LiveMultistreamingNotAllowedException(DatabaseException ex, DatabaseError databaseError) : this() { }

        protected LiveMultistreamingNotAllowedException(SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
    #endregion
}
