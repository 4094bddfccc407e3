/*
 * Exceptions for failed server group operations: creation, no group, maximum depth exceeded,
 * delete, update and rename. Each class returns its own numeric error code from ErrorCodeDefault
 * and has two constructors. One is built directly in code. The other is marked with SqlError,
 * takes a DatabaseException and DatabaseError, and chains to the first, reading named values from
 * the database error only where the message needs them. Messages are VmoResources entries, and the
 * two parameterised ones are formatted with invariant culture.
 */
using System;
using System.Globalization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    [Serializable]
    public class ServerGroupCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// The same constant feeds both ErrorCodeDefault and the SqlError attribute, so a database
        /// error with this code and the exception's own default code stay the same number.
        /// </summary>
        public const int SqlErrorCode = 60055;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupCreationException(string name, string parentGroupName) : base(FormatMessage(name, parentGroupName))
        {
            // Positions 0 and 1 follow the order in which name and parentGroupName are passed to
            // string.Format, keeping the recorded parameters aligned with the formatted message.
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
            MessageParameters.Add(1, new MessageParameter(1, "ParentGroupName", parentGroupName));
        }

        /// <summary>
        /// The name comes from the "Name" field and the parent name from the "groupName" field of
        /// the database error. The ex argument is not used.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public ServerGroupCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("Name"), databaseError.ExtractString("groupName"))
        {
        }

        private static string FormatMessage(string name, string parentGroupName)
        {
            // Invariant culture keeps the formatting of the message independent of the server's
            // locale. Name is format argument 0 and parentGroupName is argument 1.
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60055, name, parentGroupName);
        }
    }

    [Serializable]
    public class ServerGroupNoGroupException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60056;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupNoGroupException()
            : base(VmoResources.VMO60056)
        {
        }

        /// <summary>
        /// Takes no values from the database error, so the message is always the fixed VMO60056
        /// text.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public ServerGroupNoGroupException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupMaxDepthExceededException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60057;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupMaxDepthExceededException()
            : base(VmoResources.VMO60057)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupMaxDepthExceededException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupDeleteException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60059;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupDeleteException()
            : base(VmoResources.VMO60059)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupDeleteException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupUpdateException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60060;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupUpdateException()
            : base(VmoResources.VMO60060)
        {
        }

        [SqlError(SqlErrorCode)]
        public ServerGroupUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }

    [Serializable]
    public class ServerGroupRenameException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60061;

        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        public ServerGroupRenameException(string groupName, string parentGroupName): base(FormatMessage(groupName, parentGroupName))
        {
            // Uses the same position pairing as the creation exception, but records the first
            // value under the key "GroupName".
            MessageParameters.Add(0, new MessageParameter(0, "GroupName", groupName));
            MessageParameters.Add(1, new MessageParameter(1, "ParentGroupName", parentGroupName));
        }

        /// <summary>
        /// Reads the group name from the "Name" field and the parent name from the
        /// "parentGroupName" field, then formats both through FormatMessage below.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public ServerGroupRenameException(DatabaseException ex, DatabaseError databaseError): this(databaseError.ExtractString("Name"), databaseError.ExtractString("parentGroupName"))
        {
        }

        private static string FormatMessage(string groupName, string parentGroupName)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60061, groupName, parentGroupName);
        }
    }
}
