using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using VideoOS.Management.Common;
using VideoOS.Management.Common.DataAccess;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Database structure for the Role table. 
    /// </summary>
    internal sealed class Role
    {
        #region Public properties

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public RoleType Type { get; set; }
        public DateTime LastModified { get; set; }

        #endregion

        /// <summary>
        /// Gets an array of Roles for a given sid (windows or basic)
        /// </summary>
        public static Role[] QueryRoles(string sid)
        {
            // Loads every role and then checks membership one by one. The sid string is used as
            // given, with no normalising.
            List<Role> roles = new List<Role>();
            foreach (Role roleData in QueryRoles())
            {
                // Membership is looked up by the role id as a string, so it depends on the same
                // Guid formatting as the stored members.
                if (IdentityCache.IsMember(sid, roleData.Id.ToString()))
                {
                    roles.Add(roleData);
                }
            }
            return roles.ToArray();
        }

        /// <summary>
        /// Gets an array of RoleData.
        /// </summary>
        public static Role[] QueryRoles()
        {
            // A new component, and so a new database connection, is opened for each call and
            // disposed before the roles are returned.
            RoleComponent component = new RoleComponent(ServerConfig.Instance.DatabaseConnectionString);
            using (component)
            {
                return component.QueryRoles();
            }
        }

    }

    /// <summary>
    /// Introduces database methods for the Role table. 
    /// </summary>
    internal sealed class RoleComponent : VmoResourceComponent
    {
        /// <summary>
        /// Construct. Initializes the stored procedure wrapper object.
        /// </summary>
        /// <param name="connectionString">The connectionstring to use when connecting to the SQL server.</param>
        public RoleComponent(string connectionString) : base(connectionString) { }

        /// <summary>
        /// Retrieves an array of <see cref="Role"/>. 
        /// </summary>
        /// <returns>An array of <see cref="Role"/>.</returns>
        /// <exception cref="SecurityDatabaseConfigExtraRowsException">For unexpected extra rows in the record set.</exception>
        public Role[] QueryRoles()
        {
            // Reads one result set only. A second result set means the procedure returned more
            // than expected, and that is an error.
            PrepareStoredProcedure("security_query_roles");

            DatabaseDataReader reader = ExecuteReader();

            List<Role> roleDatas = new List<Role>();
            while (reader.Read())
            {
                roleDatas.Add(RoleColumns.Bind(reader));
            }

            // NextResult looks for a further result set, not further rows; the whole set has
            // already been read above.
            if (reader.NextResult()) // Extra rows not expected in record set.
                throw new SecurityDatabaseConfigExtraRowsException();

            return roleDatas.ToArray();
        }

        /// <summary>
        /// Retrieves a <see cref="Role"/>. 
        /// </summary>
        /// <returns>A <see cref="Role"/> object.</returns>
        /// <exception cref="SecurityDatabaseConfigMissingRowException">For missing record-set rows.</exception>
        /// <exception cref="SecurityDatabaseConfigExtraRowsException">For unexpected extra rows in the record set.</exception>
        public Role QueryRole(Guid roleId)
        {
            PrepareStoredProcedure("security_query_role_by_id");
            BindGuidType("@IDRole", roleId);

            DatabaseDataReader reader = ExecuteReader();

            // A role id with no row is an error, not a null result.
            if (!reader.Read()) // Missing row in record set.
                throw new SecurityDatabaseConfigMissingRowException();

            Role roleData = RoleColumns.Bind(reader);

            // Only the first row is bound. A second result set throws, but extra rows in the first
            // set are not checked.
            if (reader.NextResult()) // Extra rows not expected in record set.
                throw new SecurityDatabaseConfigExtraRowsException();

            return roleData;
        }

        /// <summary>
        /// Executes the security_query_role_members stored procedure.
        /// </summary>
        /// <param name="roleId">The Id of the role to query.</param>
        /// <returns>An array of basic identity strings representing the members of the role.</returns>
        /// <exception cref="SecurityDatabaseConfigExtraRowsException">For unexpected extra rows in the record set.</exception>
        public string[] QueryRoleMembers(Guid roleId)
        {
            PrepareStoredProcedure("security_query_role_members");
            // An empty Guid is not bound, so the procedure runs with its default for @IDRole.
            if (!roleId.Equals(Guid.Empty))
            {
                BindGuidType("@IDRole", roleId);
            }
            DatabaseDataReader reader = ExecuteReader();

            List<string> userDatas = new List<string>();
            while (reader.Read())
            {
                userDatas.Add(RoleMemberColumns.Bind(reader));
            }

            if (reader.NextResult()) // Extra rows not expected in record set.
                throw new SecurityDatabaseConfigExtraRowsException();

            return userDatas.ToArray();
        }

        /// <summary>
        /// Data base column binders for the tabled used in this component.
        /// </summary>
        static class RoleColumns
        {
            /// <summary>
            /// Binds a DatabaseDataReader's row to a <see cref="Role"/>.
            /// </summary>
            /// <param name="reader">The data.</param>
            /// <returns>The populated <see cref="Role"/>.</returns>
            public static Role Bind(DatabaseDataReader reader)
            {
                Role data = new Role();
                // The id column is read as a string and parsed, so a value that is not Guid text
                // throws FormatException.
                data.Id = new Guid(IDRole.GetString(reader, false));
                data.Name = Name.GetString(reader, false);
                // Description is the only column read with true here, while IDRole and Name are
                // read with false.
                data.Description = Description.GetString(reader, true);
                // Type is stored as a byte and cast straight to RoleType. An unknown value is not
                // rejected.
                data.Type = (RoleType)Type.GetByte(reader);
                data.LastModified = LastModified.GetDateTime(reader);
                return data;
            }

            static DatabaseColumnBinder IDRole = new DatabaseColumnBinder("IDRole");
            static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            static DatabaseColumnBinder Type = new DatabaseColumnBinder("Type");
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
        }

        /// <summary>
        /// Data base column binders for the tabled used in this component.
        /// </summary>
        static class RoleMemberColumns
        {
            /// <summary>
            /// Binds a DatabaseDataReader's row to a role member's SID.
            /// </summary>
            /// <param name="reader">The data.</param>
            /// <returns>The SID of the role member.</returns>
            public static string Bind(DatabaseDataReader reader)
            {
                return MemberSid.GetString(reader, false);
            }

            static DatabaseColumnBinder MemberSid = new DatabaseColumnBinder("SID");
        }
    }
}
