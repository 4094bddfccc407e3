/*
 * Defines the exception types raised when a server-group operation fails, each deriving from
 * AdministrationSubsystemException. Each type reports a fixed error code through its
 * ErrorCodeDefault override and takes its message from the VmoResources entry with the same
 * number. Most types also have a constructor tagged with SqlError and the same code, which takes a
 * DatabaseException and DatabaseError and chains to the parameterless constructor.
 * ServerGroupMoveDuplicateNameException instead reads the group name and parent group name from
 * the DatabaseError, formats them into its message and keeps them as message parameters.
 */
using System;
using System.Globalization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    [Serializable]
    public class ServerGroupMoveToInvalidParentException : AdministrationSubsystemException
    {
        /// <summary>
        /// Both ErrorCodeDefault and the SqlError attribute below use this constant, so the two
        /// codes cannot drift apart.
        /// </summary>
        public const int SqlErrorCode = 60072;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupMoveToInvalidParentException() :
            base(VmoResources.VMO60072)
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, so an exception built from a database error
        /// carries the same resource message as one created directly.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public ServerGroupMoveToInvalidParentException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupMoveUnknownException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60073;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupMoveUnknownException() :
            base(VmoResources.VMO60073)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupMoveUnknownException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupDeleteHasMembersException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60074;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupDeleteHasMembersException() :
            base(VmoResources.VMO60074)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupDeleteHasMembersException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupDeletePrimaryException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60075;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupDeletePrimaryException() :
            base(VmoResources.VMO60075)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupDeletePrimaryException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }
    [Serializable]
    public class ServerGroupMovePrimaryException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60076;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupMovePrimaryException() :
            base(VmoResources.VMO60076)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupMovePrimaryException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }

    [Serializable]
    public class ServerMoveToDescendantException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60077;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerMoveToDescendantException() :
            base(VmoResources.VMO60077)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerMoveToDescendantException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupMoveMyselfAsParentException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60078;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupMoveMyselfAsParentException() :
            base(VmoResources.VMO60078)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupMoveMyselfAsParentException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupQueryException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60086;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupQueryException() :
            base(VmoResources.VMO60086)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupQueryException(DatabaseException ex, DatabaseError databaseError): this()
        {
        }
    }
    [Serializable]
    public class ServerGroupMoveDuplicateNameException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60087;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// The message is built by a static call inside the base() argument, because instance
        /// members cannot be used before the base constructor runs.
        /// </summary>
        public ServerGroupMoveDuplicateNameException(string name, string parentGroupName) :
            base(FormatMessage(name, parentGroupName))
        {
            // The keys 0 and 1 follow the argument order in FormatMessage, where name fills
            // placeholder {0} and parentGroupName fills {1}.
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
            MessageParameters.Add(1, new MessageParameter(1, "ParentGroupName", parentGroupName));
        }

        /// <summary>
        /// Reads the "Name" and "parentGroupName" entries from the DatabaseError and passes them to
        /// the main constructor, so the message and the parameters come from the same two values.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public ServerGroupMoveDuplicateNameException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("Name"), databaseError.ExtractString("parentGroupName"))
        {
        }

        /// <summary>
        /// InvariantCulture makes the formatted message independent of the server thread's culture.
        /// </summary>
        private static string FormatMessage(string name, string parentGroupName)
        {
            return String.Format(CultureInfo.InvariantCulture, VmoResources.VMO60087, name, parentGroupName);
        }
    }

    [Serializable]
    public class ServerGroupMoveMaxDepthExceededException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60088;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Unlike the constructors above, this one declares base() on the same line, but it works
        /// the same way and takes the VMO60088 message.
        /// </summary>
        public ServerGroupMoveMaxDepthExceededException():base(VmoResources.VMO60088)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupMoveMaxDepthExceededException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Unlike the other types in this file, this one declares no SqlErrorCode constant and no
        /// SqlError-tagged constructor, so 61012 is returned as a literal and appears only here.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 61012; }
        }

        public ServerGroupNotFoundException():base(VmoResources.VMO61012)
        {
        }
    }

    [Serializable]
    public class ServerGroupRemovePrivateException : AdministrationSubsystemException
    {
        /// <summary>
        /// This code is lower than the move and delete codes above, but it is paired with VMO60067
        /// and the SqlError attribute in the same way.
        /// </summary>
        public const int SqlErrorCode = 60067;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupRemovePrivateException() :
            base(VmoResources.VMO60067)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupRemovePrivateException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }
}
