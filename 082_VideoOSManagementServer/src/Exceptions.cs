/*
 * Defines five exception types for device group membership errors, each tied to one database error
 * number from 60178 to 60182. Every type derives from AdministrationSubsystemException and follows
 * the same pattern. A default code comes from ErrorCodeDefault. A constructor marked with SqlError
 * builds the message from a DatabaseError and keeps the DatabaseException as the inner exception.
 * The remaining constructors are the usual parameterless, message and message-plus-inner forms,
 * plus a protected serialization constructor.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    [Serializable]
    public class DeviceGroupAddMembersTypeMismatchException : AdministrationSubsystemException
    {
        #region core implementation
        /// <summary>
        /// Default code for this type. It is the same number the SqlError attribute on the database
        /// constructor carries, so the two must be changed together.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60178; }
        }

        /// <summary>
        /// The chained constructor runs first, so the message comes from
        /// databaseError.FormatMessage() and ex becomes the inner exception. ErrorCode is then
        /// overwritten with databaseError.Number, so the reported code is the one the database
        /// error holds rather than the default.
        /// </summary>
        [SqlError(60178)]
        public DeviceGroupAddMembersTypeMismatchException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");
            ErrorCode = databaseError.Number;
        }
        public DeviceGroupAddMembersTypeMismatchException()
        {
        }

        public DeviceGroupAddMembersTypeMismatchException(string message)
            : base(message)
        {
        }

        public DeviceGroupAddMembersTypeMismatchException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// The [Serializable] type needs this constructor to be rebuilt on deserialization;
        /// restoring state is left entirely to the base class.
        /// </summary>
        protected DeviceGroupAddMembersTypeMismatchException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    [Serializable]
    public class DeviceGroupAddMembersAlreadyExistException : AdministrationSubsystemException
    {
        #region core implementation
        /// <summary>
        /// Default code 60179; keep it equal to the SqlError number on the database constructor
        /// below.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60179; }
        }

        /// <summary>
        /// Same flow as the other database constructors: the message comes from FormatMessage, ex
        /// becomes the inner exception, and ErrorCode comes from databaseError.Number.
        /// </summary>
        [SqlError(60179)]
        public DeviceGroupAddMembersAlreadyExistException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");
            ErrorCode = databaseError.Number;
        }
        public DeviceGroupAddMembersAlreadyExistException()
        {
        }

        public DeviceGroupAddMembersAlreadyExistException(string message)
            : base(message)
        {
        }

        public DeviceGroupAddMembersAlreadyExistException(string message, Exception inner)
            : base(message, inner)
        {
        }
        protected DeviceGroupAddMembersAlreadyExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    [Serializable]
    public class DeviceGroupRemoveMemberGroupNotFoundException : AdministrationSubsystemException
    {
        #region core implementation
        /// <summary>
        /// Default code 60180, paired with the SqlError number below.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60180; }
        }

        /// <summary>
        /// Builds the message and code from the database error, as in the classes above.
        /// </summary>
        [SqlError(60180)]
        public DeviceGroupRemoveMemberGroupNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");
            ErrorCode = databaseError.Number;
        }
        public DeviceGroupRemoveMemberGroupNotFoundException()
        {
        }

        public DeviceGroupRemoveMemberGroupNotFoundException(string message)
            : base(message)
        {
        }

        public DeviceGroupRemoveMemberGroupNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
        protected DeviceGroupRemoveMemberGroupNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    [Serializable]
    public class DeviceGroupRemoveMemberReadOnlyGroupException : AdministrationSubsystemException
    {
        #region core implementation
        /// <summary>
        /// Default code 60181, paired with the SqlError number below.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60181; }
        }

        /// <summary>
        /// Builds the message and code from the database error, as in the classes above.
        /// </summary>
        [SqlError(60181)]
        public DeviceGroupRemoveMemberReadOnlyGroupException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");
            ErrorCode = databaseError.Number;
        }
        public DeviceGroupRemoveMemberReadOnlyGroupException()
        {
        }

        public DeviceGroupRemoveMemberReadOnlyGroupException(string message)
            : base(message)
        {
        }

        public DeviceGroupRemoveMemberReadOnlyGroupException(string message, Exception inner)
            : base(message, inner)
        {
        }
        protected DeviceGroupRemoveMemberReadOnlyGroupException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }

    [Serializable]
    public class DeviceGroupRemoveMemberDeviceNotFoundException : AdministrationSubsystemException
    {
        #region core implementation
        /// <summary>
        /// Default code 60182, the last in the sequence of numbers these types cover.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60182; }
        }

        /// <summary>
        /// Builds the message and code from the database error, as in the classes above.
        /// </summary>
        [SqlError(60182)]
        public DeviceGroupRemoveMemberDeviceNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");
            ErrorCode = databaseError.Number;
        }
        public DeviceGroupRemoveMemberDeviceNotFoundException()
        {
        }

        public DeviceGroupRemoveMemberDeviceNotFoundException(string message)
            : base(message)
        {
        }

        public DeviceGroupRemoveMemberDeviceNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
        protected DeviceGroupRemoveMemberDeviceNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
