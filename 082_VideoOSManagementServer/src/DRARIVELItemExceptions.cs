/*
 * Defines the exceptions raised for plugin item and kind store errors, each pairing a fixed error
 * code with a resource message. Every type offers three constructors: a parameterless one using
 * its resource text, one tagged with SqlError for its code that ignores its database arguments and
 * defers to the parameterless one, and the protected constructor used for serialization.
 * ErrorCodeDefault returns the class's own SqlErrorCode constant.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Error code: 60473
    /// </summary>
    [Serializable]
    public class RemoveNonExistingDRARIVELItemException : AdministrationSubsystemException
    {
        /// <summary>
        /// Declared with new to hide the base class constant of the same name; ErrorCodeDefault
        /// returns this value.
        /// </summary>
        public new const int SqlErrorCode = 60473;

        protected override int ErrorCodeDefault { get { return SqlErrorCode; } }

        public RemoveNonExistingDRARIVELItemException()
          : base(VmoResources.VMO60473)
        {
        }

        /// <summary>
        /// The exception and error arguments are ignored, so the message is always the resource
        /// text, whatever database detail arrived.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public RemoveNonExistingDRARIVELItemException(DatabaseException ex, DatabaseError databaseError)
          : this()
        {
        }

        /// <summary>
        /// Needed for deserialization of a [Serializable] exception; it adds no state of its own.
        /// </summary>
        protected RemoveNonExistingDRARIVELItemException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }

    /// <summary>
    /// Error code: 60474
    /// </summary>
    [Serializable]
    public class DRARIVELKindNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Thrown by DRARIVELItem.CheckAuthorization when the kind lookup returns null, and also mapped
        /// from database error 60474.
        /// </summary>
        public new const int SqlErrorCode = 60474;

        /// <summary>
        /// Returned as the default code so the exception keeps its code without taking it as an
        /// argument.
        /// </summary>
        protected override int ErrorCodeDefault { get { return SqlErrorCode; } }

        public DRARIVELKindNotFoundException()
          : base(VmoResources.VMO60474)
        {
        }

        [SqlError(SqlErrorCode)]
        public DRARIVELKindNotFoundException(DatabaseException ex, DatabaseError databaseError)
          : this()
        {
        }

        protected DRARIVELKindNotFoundException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }

    /// <summary>
    /// Error code: 60475
    /// </summary>
    [Serializable]
    public class RemoveDRARIVELKindWithItemsException : AdministrationSubsystemException
    {
        /// <summary>
        /// Same three-constructor layout as the other types here, with its own code and resource
        /// message.
        /// </summary>
        public new const int SqlErrorCode = 60475;

        protected override int ErrorCodeDefault { get { return SqlErrorCode; } }

        public RemoveDRARIVELKindWithItemsException()
          : base(VmoResources.VMO60475)
        {
        }

        /// <summary>
        /// Like the other SqlError constructors, it drops the database exception and error it
        /// receives.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public RemoveDRARIVELKindWithItemsException(DatabaseException ex, DatabaseError databaseError)
          : this()
        {
        }

        protected RemoveDRARIVELKindWithItemsException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }

    /// <summary>
    /// Error code: 60476
    /// </summary>
    [Serializable]
    public class DuplicateDRARIVELItemObjectIdException : AdministrationSubsystemException
    {
        /// <summary>
        /// Hides the base constant; ErrorCodeDefault reports this code.
        /// </summary>
        public new const int SqlErrorCode = 60476;

        protected override int ErrorCodeDefault { get { return SqlErrorCode; } }

        public DuplicateDRARIVELItemObjectIdException()
          : base(VmoResources.VMO60476)
        {
        }

        [SqlError(SqlErrorCode)]
        public DuplicateDRARIVELItemObjectIdException(DatabaseException ex, DatabaseError databaseError)
          : this()
        {
        }

        protected DuplicateDRARIVELItemObjectIdException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }

    /// <summary>
    /// Error code: 60477
    /// </summary>
    [Serializable]
    public class UnableToSaveDRARIVELItemException : AdministrationSubsystemException
    {
        /// <summary>
        /// Hides the base constant; ErrorCodeDefault reports this code.
        /// </summary>
        public new const int SqlErrorCode = 60477;

        protected override int ErrorCodeDefault { get { return SqlErrorCode; } }

        public UnableToSaveDRARIVELItemException()
          : base(VmoResources.VMO60477)
        {
        }

        /// <summary>
        /// Ignores both arguments and uses the resource message.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public UnableToSaveDRARIVELItemException(DatabaseException ex, DatabaseError databaseError)
          : this()
        {
        }

        protected UnableToSaveDRARIVELItemException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }
    }
}
