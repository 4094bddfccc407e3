using System;
using System.Runtime.Serialization;

using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The exception that is thrown when an update-failure occurs.
    /// </summary>
    [Serializable]
    public class DeviceUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// The error code associated with any database exception thrown by the respective
        /// stored procedure.
        /// </summary>
        public const int SqlErrorCode = 60064;

        /// <summary>
        /// The default numeric code that is associated with this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // This code is used when a constructor does not set ErrorCode itself.
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceUpdateException"/> class.
        /// </summary>
        public DeviceUpdateException()
            : base(VmoResources.VMO60064)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceUpdateException"/> class.
        /// </summary>
        /// <param name="ex">The database exception that was thrown when attempting to update the database.</param>
        /// <param name="databaseError">The database error customizing the message returned in this exception.</param>
        [SqlError(SqlErrorCode)]
        [SqlError(60302)]
        public DeviceUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // The error code reflects the number the database reported, which can be 60302 instead
            // of the default.
            this.ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceUpdateException"/> class
        /// with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DeviceUpdateException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceUpdateException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">
        /// The exception that is the cause of the current exception, or a null reference
        /// if no inner exception is specified.
        /// </param>
        public DeviceUpdateException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceUpdateException"/> class.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> that holds the serialized object data about
        /// the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see cref="StreamingContext"/> that contains contextual information about the
        /// source or destination.
        /// </param>
        protected DeviceUpdateException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// The exception that is thrown when a query failure occurs.
    /// </summary>
    [Serializable]
    public class DeviceQueryByDeviceGroupException : AdministrationSubsystemException
    {
        /// <summary>
        /// The error code associated with any database exception thrown by the respective
        /// stored procedure.
        /// </summary>
        public const int SqlErrorCode = 60090;

        /// <summary>
        /// The default numeric code that is associated with this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceQueryByDeviceGroupException"/>
        /// class.
        /// </summary>
        public DeviceQueryByDeviceGroupException()
            : base(VmoResources.VMO60090)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceQueryByDeviceGroupException"/>
        /// class.
        /// </summary>
        /// <param name="ex">The database exception that was thrown when attempting to query the database.</param>
        /// <param name="databaseError">The database error customizing the message returned in this exception.</param>
        [SqlError(SqlErrorCode)]
        public DeviceQueryByDeviceGroupException(DatabaseException ex, DatabaseError databaseError)
            : this()
        { }
    }

    /// <summary>
    /// The exception that is thrown when a device is not found in the system.
    /// </summary>
    /// <remarks>
    /// This exception is not necessarily found in a stored procedure and may be manually
    /// generated in a managed assembly.
    /// </remarks>
    [Serializable]
    public class DeviceNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// The error code associated with any database exception thrown by the respective
        /// stored procedure.
        /// </summary>
        public const int SqlErrorCode = 60071;

        /// <summary>
        /// The default numeric code that is associated with this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceNotFoundException"/> class.
        /// </summary>
        public DeviceNotFoundException()
            : base(VmoResources.VMO60071)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceNotFoundException"/> class.
        /// </summary>
        /// <param name="ex">The database exception that was thrown when attempting to query the database.</param>
        /// <param name="databaseError">The database error customizing the message returned in this exception.</param>
        [SqlError(SqlErrorCode)]
        public DeviceNotFoundException(
            DatabaseException ex, DatabaseError databaseError)
            : this()
        { }
    }

    /// <summary>
    /// The exception that is thrown when device PTZ-Presets are not supported.
    /// </summary>
    /// <remarks>
    /// The exception <seealso cref="DevicePtzPresetNotUpdatableException"/> is preferred when PTZ-Presets are supported but handled by external system.
    /// </remarks>
    [Serializable]
    public class DevicePtzPresetsNotSupportedException : AdministrationSubsystemException
    {
        /// <summary>
        /// The error code associated with any database exception thrown by the respective
        /// stored procedure.
        /// </summary>
        public const int SqlErrorCode = 60167;

        /// <summary>
        /// The default numeric code that is associated with this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetsNotSupportedException"/> class.
        /// </summary>
        public DevicePtzPresetsNotSupportedException()
            : base(VmoResources.VMO60167)
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetsNotSupportedException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DevicePtzPresetsNotSupportedException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetsNotSupportedException"/> class with a specified error message and a inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public DevicePtzPresetsNotSupportedException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetsNotSupportedException"/> class.
        /// </summary>
        /// <param name="ex">The database exception that was thrown when attempting to update the database.</param>
        /// <param name="databaseError">The database error customizing the message returned in this exception.</param>
        [SqlError(SqlErrorCode)]
        public DevicePtzPresetsNotSupportedException(DatabaseException ex, DatabaseError databaseError)
            : this()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetsNotSupportedException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected DevicePtzPresetsNotSupportedException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// The exception that is thrown when a device PTZ-Preset was not found.
    /// </summary>
    [Serializable]
    public class DevicePtzPresetNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// The error code associated with any database exception thrown by the respective
        /// stored procedure.
        /// </summary>
        public const int SqlErrorCode = 60168;

        /// <summary>
        /// The default numeric code that is associated with this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetNotFoundException"/> class.
        /// </summary>
        public DevicePtzPresetNotFoundException()
            : base(VmoResources.VMO60168)
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetNotFoundException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DevicePtzPresetNotFoundException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetNotFoundException"/> class with a specified error message and a inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public DevicePtzPresetNotFoundException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNotFoundException"/> class.
        /// </summary>
        /// <param name="ex">The database exception that was thrown when attempting to update the database.</param>
        /// <param name="databaseError">The database error customizing the message returned in this exception.</param>
        [SqlError(SqlErrorCode)]
        public DevicePtzPresetNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNotFoundException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected DevicePtzPresetNotFoundException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// The exception that is thrown when a device PTZ-Preset name is not unique for the device.
    /// </summary>
    [Serializable]
    public class DevicePtzPresetNotUniqueException : AdministrationSubsystemException
    {
        /// <summary>
        /// The error code associated with any database exception thrown by the respective
        /// stored procedure.
        /// </summary>
        public const int SqlErrorCode = 60169;

        /// <summary>
        /// The default numeric code that is associated with this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNotUniqueException"/> class.
        /// </summary>
        public DevicePtzPresetNotUniqueException()
            : base(VmoResources.VMO60169)
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetNotUniqueException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DevicePtzPresetNotUniqueException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetNotUniqueException"/> class with a specified error message and a inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public DevicePtzPresetNotUniqueException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNotUniqueException"/> class.
        /// </summary>
        /// <param name="ex">The database exception that was thrown when attempting to update the database.</param>
        /// <param name="databaseError">The database error customizing the message returned in this exception.</param>
        [SqlError(SqlErrorCode)]
        public DevicePtzPresetNotUniqueException(DatabaseException ex, DatabaseError databaseError)
            : this()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNotUniqueException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected DevicePtzPresetNotUniqueException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// The exception that is thrown when a device PTZ-Preset must be handled by external system, and cannot be updated in MeltaLio.
    /// </summary>
    /// <remarks>The exception <seealso cref="DevicePtzPresetsNotSupportedException"/> is preferred when PTZ-Presets are not supported.</remarks>
    [Serializable]
    public class DevicePtzPresetNotUpdatableException : AdministrationSubsystemException
    {
        /// <summary>
        /// The error code associated with any database exception thrown by the respective
        /// stored procedure.
        /// </summary>
        public const int SqlErrorCode = 60197;

        /// <summary>
        /// The default numeric code that is associated with this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNotUpdatableException"/> class.
        /// </summary>
        public DevicePtzPresetNotUpdatableException()
            : base(VmoResources.VMO60197)
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetNotUpdatableException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DevicePtzPresetNotUpdatableException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetNotUpdatableException"/> class with a specified error message and a inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public DevicePtzPresetNotUpdatableException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNotUpdatableException"/> class.
        /// </summary>
        /// <param name="ex">The database exception that was thrown when attempting to update the database.</param>
        /// <param name="databaseError">The database error customizing the message returned in this exception.</param>
        [SqlError(SqlErrorCode)]
        public DevicePtzPresetNotUpdatableException(DatabaseException ex, DatabaseError databaseError)
            : this()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNotUpdatableException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected DevicePtzPresetNotUpdatableException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// A general-purpose exception with an optional message and inner exception.
    /// </summary>
    [Serializable]
    public class MyException : Exception
    {
        ///<overloads>
        ///Initialize a new instance of the MyException class
        ///</overloads>

        ///<summary>
        ///Standard constructor
        ///</summary>
        public MyException()
        {
        }

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="message">Specific message</param>
        public MyException(string message)
            : base(message)
        {
        }

        ///<summary>
        ///Constructor
        ///</summary>
        ///<param name="message">Specific message</param>
        ///<param name="inner">Normally used in non serializable exceptions.</param>
        public MyException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor and is used on for instance AppDomain unload
        /// </summary>
        /// <param name="info">Serialization parameters</param>
        /// <param name="context">Serialization context</param>
        protected MyException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context)
			: base(info, context) 
		{
		}
    }



    /// <summary>
    /// The exception that is thrown when a device PTZ-Preset name is not unique for the device.
    /// </summary>
    [Serializable]
    public class DevicePtzPresetNameKeyConflictException : AdministrationSubsystemException
    {
        /// <summary>
        /// The error code associated with any database exception thrown by the respective
        /// stored procedure.
        /// </summary>
        public const int SqlErrorCode = 60320;

        /// <summary>
        /// The default numeric code that is associated with this exception.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNameKeyConflictException"/> class.
        /// </summary>
        public DevicePtzPresetNameKeyConflictException()
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetNameKeyConflictException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DevicePtzPresetNameKeyConflictException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initialize a new instance of the <see cref="DevicePtzPresetNameKeyConflictException"/> class with a specified error message and a inner exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public DevicePtzPresetNameKeyConflictException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNameKeyConflictException"/> class.
        /// </summary>
        /// <param name="ex">The database exception that was thrown when attempting to update the database.</param>
        /// <param name="databaseError">The database error customizing the message returned in this exception.</param>
        [SqlError(SqlErrorCode)]
        public DevicePtzPresetNameKeyConflictException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException(nameof(databaseError));
            }

            // ErrorCode takes the number reported by the database, not necessarily 60320.
            this.ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DevicePtzPresetNameKeyConflictException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected DevicePtzPresetNameKeyConflictException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }
}
