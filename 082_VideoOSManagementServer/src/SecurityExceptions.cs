using System;
using System.Globalization;
using System.Security;
using System.Security.Permissions;

using VideoOS.Utilities.Database;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Failed to create a role.
    /// </summary>
    [ Serializable]
    public class RoleCreationException : SecuritySubsystemException
    {
        /// <summary>
        /// Creates a new instance of <see cref="RoleCreationException"/>.
        /// </summary>
        /// <param name="roleName">The name of the role.</param>
        public RoleCreationException(string roleName)
            : base(FormatMessage(roleName))
        {
            // The parameter is registered under index 0 as "RoleName", matching the single
            // placeholder in the formatted message, so callers can rebuild the text from the
            // parameters.
            MessageParameters.Add(0, new MessageParameter(0, "RoleName", roleName));
        }

        /// <summary>
        /// General SQL exception code.
        /// </summary>
        public const int SqlErrorCode = 60001;

        /// <summary>
        /// Creates a new instance of <see cref="RoleCreationException" />.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public RoleCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("Name"))
        {
        }

        /// <summary>
        /// ErrorCodeDefault override.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Reported when no more specific code is set; it equals SqlErrorCode so a
            // database-raised and a directly constructed instance report the same number.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Invariant culture keeps the message format stable regardless of the server's regional
        /// settings; the localized template comes from the resource.
        /// </summary>
        private static string FormatMessage(string roleName)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60001, roleName);
        }
    }

    /// <summary>
    /// Failed to update a role.
    /// </summary>
    [ Serializable]
    public class RoleUpdateException : SecuritySubsystemException
    {
        /// <summary>
        /// Creates a new instance of <see cref="RoleUpdateException"/>.
        /// </summary>
        /// <param name="roleId"></param>
        public RoleUpdateException(string roleId)
            : base(FormatMessage( roleId))
        {
            // The role id is stored as parameter 0 under "RoleId" so it lines up with the message
            // placeholder.
            MessageParameters.Add(0, new MessageParameter(0, "RoleId", roleId));
        }

        /// <summary>
        /// General SQL exception code.
        /// </summary>
        public const int SqlErrorCode = 60002;

        /// <summary>
        /// ErrorCodeDefault override.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Same value as SqlErrorCode, so both constructors report the same error number.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Creates a new instance of <see cref="RoleUpdateException"/>.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public RoleUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("IDRole"))
        {
        }

        /// <summary>
        /// Formats with invariant culture so the id is inserted the same way on every server.
        /// </summary>
        private static string FormatMessage(string roleId)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60002, roleId);
        }
    }

    /// <summary>
    /// Failed to rename a role.
    /// </summary>
    [ Serializable]
    public class RoleRenameException : SecuritySubsystemException
    {
        /// <summary>
        /// Creates a new instance of <see cref="RoleRenameException"/>
        /// </summary>
        /// <param name="name"></param>
        public RoleRenameException(string name)
            : base(FormatMessage( name))
        {
            // The new name is stored as parameter 0 under "RoleName", matching the placeholder in
            // the message.
            MessageParameters.Add(0, new MessageParameter(0, "RoleName", name));
        }

        /// <summary>
        /// General SQL exception code.
        /// </summary>
        public const int SqlErrorCode = 60003;

        /// <summary>
        /// ErrorCodeDefault override.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Same value as SqlErrorCode, so both constructors report the same error number.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Creates a new instance of <see cref="RoleRenameException" />.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public RoleRenameException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("Name"))
        {
        }

        /// <summary>
        /// Invariant culture keeps the inserted name unaffected by the server's locale.
        /// </summary>
        private static string FormatMessage(string name)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60003, name);
        }
    }

    /// <summary>
    /// The requested security object could not be found.
    /// </summary>
    [Serializable]
    public class SecurityObjectDoesNotExistException : SecuritySubsystemException
    {
        /// <summary>
        /// Creates a new instance of <see cref="SecurityObjectDoesNotExistException"/>.
        /// </summary>
        /// <param name="objectId"></param>
        public SecurityObjectDoesNotExistException(string objectId)
            : base(FormatMessage(objectId))
        {
            // The missing object's id is stored as parameter 0 under "ObjectId".
            MessageParameters.Add(0, new MessageParameter(0, "ObjectId", objectId));
        }

        /// <summary>
        /// General SQL exception code.
        /// </summary>
        public const int SqlErrorCode = 60012;

        /// <summary>
        /// ErrorCodeDefault override.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Same value as SqlErrorCode, so both constructors report the same error number.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Creates a new instance of <see cref="SecurityObjectDoesNotExistException" />.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public SecurityObjectDoesNotExistException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("IDObject"))
        {
        }

        /// <summary>
        /// Formats the missing object id into the localized template with invariant culture.
        /// </summary>
        private static string FormatMessage(string objectId)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60012, objectId);
        }
    }

    /// <summary>
    /// The requested security action could not be found.
    /// </summary>
    [Serializable]
    public class SecurityActionDoesNotExistException : SecuritySubsystemException
    {
        /// <summary>
        /// Creates a new instance of <see cref="SecurityActionDoesNotExistException"/>.
        /// </summary>
        /// <param name="objectId"></param>
        public SecurityActionDoesNotExistException(string objectId)
            : base(FormatMessage(objectId))
        {
            // The action id is stored under the name "ObjectId" as parameter 0; consumers reading
            // parameters by name must use that name.
            MessageParameters.Add(0, new MessageParameter(0, "ObjectId", objectId));
        }

        /// <summary>
        /// General SQL exception code.
        /// </summary>
        public const int SqlErrorCode = 60013;

        /// <summary>
        /// ErrorCodeDefault override.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Same value as SqlErrorCode, so both constructors report the same error number.
            get { return SqlErrorCode; }
        }
        /// <summary>
        /// Creates a new instance of <see cref="SecurityActionDoesNotExistException" />.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public SecurityActionDoesNotExistException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("IDAction"))
        {
        }      

        /// <summary>
        /// Formats the missing action id into the localized template with invariant culture.
        /// </summary>
        private static string FormatMessage(string objectId)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60013, objectId);
        }
    }
}
