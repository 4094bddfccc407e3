/*
 * Defines the exception types used for recording server errors. Each derives from
 * AdministrationSubsystemException and reports a fixed default code through ErrorCodeDefault.
 * Every type has the same three public constructors and a protected serialization constructor. The
 * parameterless constructor takes its message from the VmoResources entry whose suffix equals the
 * default code, and the other two pass a message and an optional inner exception to the base. Six
 * types add a constructor marked with SqlError attributes that takes a DatabaseException and a
 * DatabaseError. Five of these discard both arguments and fall back to the resource message, while
 * RecordingServerNotFoundException keeps the database message and error number.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    #region Common errors

    #region 65xxx

    /// <summary>
    /// Default code 65022, also public as SqlErrorCode.
    /// </summary>
    [Serializable]
    public class RecordingServerCreateException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 65022;

        /// <summary>
        /// ErrorCodeDefault returns the same constant that SqlErrorCode exposes, so the two values
        /// cannot drift apart.
        /// </summary>
        protected override int ErrorCodeDefault => SqlErrorCode;

        public RecordingServerCreateException() : base(Properties.VmoResources.VMO65022) {}

        /// <summary>
        /// The SqlError attribute lists only 65022. Both arguments are ignored and chaining to
        /// this() gives the resource message with no inner exception.
        /// </summary>
        [SqlError(65022)]
        public RecordingServerCreateException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError) : this() {}

        public RecordingServerCreateException(string message) : base(message) {}

        public RecordingServerCreateException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerCreateException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    #endregion 65xxx

    #region 60xxx

    /// <summary>
    /// Default code 60047, exposed as SqlErrorCode. Its database constructor keeps neither the
    /// DatabaseException nor the DatabaseError.
    /// </summary>
    [Serializable]
    public class RecordingServerUpdateException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60047;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public RecordingServerUpdateException() : base(Properties.VmoResources.VMO60047) {}

        [SqlError(60047)]
        public RecordingServerUpdateException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError) : this() {}

        public RecordingServerUpdateException(string message) : base(message) {}

        public RecordingServerUpdateException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerUpdateException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Default code 60054, exposed as SqlErrorCode. Its database constructor is marked only with
    /// that number and produces the parameterless result.
    /// </summary>
    [Serializable]
    public class RecordingServerMoveToUnknownGroupException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60054;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public RecordingServerMoveToUnknownGroupException() : base(Properties.VmoResources.VMO60054) {}

        [SqlError(60054)]
        public RecordingServerMoveToUnknownGroupException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError) : this() {}

        public RecordingServerMoveToUnknownGroupException(string message) : base(message) {}

        public RecordingServerMoveToUnknownGroupException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerMoveToUnknownGroupException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Default code 60079, exposed as SqlErrorCode, with the same constructor pattern as the other
    /// types that declare a SqlErrorCode constant.
    /// </summary>
    [Serializable]
    public class RecordingServerMoveException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60079;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public RecordingServerMoveException() : base(Properties.VmoResources.VMO60079) {}

        [SqlError(60079)]
        public RecordingServerMoveException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError) : this() {}

        public RecordingServerMoveException(string message) : base(message) {}

        public RecordingServerMoveException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerMoveException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Default code 60089, exposed as SqlErrorCode. Database details are dropped in favour of the
    /// VMO60089 resource text.
    /// </summary>
    [Serializable]
    public class RecordingServerQueryException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60089;

        protected override int ErrorCodeDefault => SqlErrorCode;

        public RecordingServerQueryException() : base(Properties.VmoResources.VMO60089) {}

        [SqlError(60089)]
        public RecordingServerQueryException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError) : this() {}

        public RecordingServerQueryException(string message) : base(message) {}

        public RecordingServerQueryException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerQueryException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Has no SqlErrorCode constant. Its default code is 61013, but three database numbers are
    /// listed on its database constructor: 61013, 60248 and 60251.
    /// </summary>
    [Serializable]
    public class RecordingServerNotFoundException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault => 61013;

        /// <summary>
        /// Unlike the other database constructors, this one keeps databaseError.FormatMessage() as
        /// the message and the DatabaseException as the inner exception. It then replaces ErrorCode
        /// with databaseError.Number, so database error 60248 is reported as 60248 rather than
        /// 61013.
        /// </summary>
        [SqlError(61013)]
        [SqlError(60248)]
        [SqlError(60251)]
        public RecordingServerNotFoundException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError) : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null) throw new ArgumentNullException("databaseError");
            ErrorCode = databaseError.Number;
        }

        public RecordingServerNotFoundException() : base(Properties.VmoResources.VMO61013) {}

        public RecordingServerNotFoundException(string message) : base(message) {}

        public RecordingServerNotFoundException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Default code 61021. It has no SqlError constructor, so only the parameterless, message and
    /// message-with-inner constructors are available.
    /// </summary>
    [Serializable]
    public class RecordingServerCommunicationException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault => 61021;

        public RecordingServerCommunicationException() : base(Properties.VmoResources.VMO61021) {}

        public RecordingServerCommunicationException(string message) : base(message) {}

        public RecordingServerCommunicationException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerCommunicationException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Default code 61104, with message text from VMO61104 when built without arguments.
    /// </summary>
    [Serializable]
    public class RecordingServerInformationException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault => 61104;

        public RecordingServerInformationException() : base(Properties.VmoResources.VMO61104) {}

        public RecordingServerInformationException(string message) : base(message) {}

        public RecordingServerInformationException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerInformationException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Default code 60143. Like the remaining types, it has no database constructor.
    /// </summary>
    [Serializable]
    public class RecordingServerUnavailableException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault => 60143;

        public RecordingServerUnavailableException() : base(Properties.VmoResources.VMO60143) {}

        public RecordingServerUnavailableException(string message) : base(message) {}

        public RecordingServerUnavailableException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerUnavailableException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Default code 60144, with message text from VMO60144 when built without arguments.
    /// </summary>
    [Serializable]
    public class RecordingServerTimeoutException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault => 60144;

        public RecordingServerTimeoutException() : base(Properties.VmoResources.VMO60144) {}

        public RecordingServerTimeoutException(string message) : base(message) {}

        public RecordingServerTimeoutException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerTimeoutException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Default code 60174. Only the three message-based constructors and the serialization
    /// constructor exist.
    /// </summary>
    [Serializable]
    public class RecordingServerNotSupportedException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault => 60174;

        public RecordingServerNotSupportedException() : base(Properties.VmoResources.VMO60174) {}

        public RecordingServerNotSupportedException(string message) : base(message) {}

        public RecordingServerNotSupportedException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerNotSupportedException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    /// <summary>
    /// Default code 60372, the highest code in this file, with message text from VMO60372 when
    /// built without arguments.
    /// </summary>
    [Serializable]
    public class RecordingServerOperationFailedException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault => 60372;

        public RecordingServerOperationFailedException() : base(Properties.VmoResources.VMO60372) {}

        public RecordingServerOperationFailedException(string message) : base(message) {}

        public RecordingServerOperationFailedException(string message, Exception inner) : base(message, inner) {}

        protected RecordingServerOperationFailedException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }

    #endregion 60xxx

    #endregion Common errors
}
