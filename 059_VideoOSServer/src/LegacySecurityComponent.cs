/*
 * Reads one enterprise-server security attribute value for a role through a stored procedure, and
 * requires that exactly one row comes back.
 */
using System;
using System.Data.SqlClient;
using VideoOS.Utilities.Database;

namespace VideoOS.Server
{
    internal sealed class LegacySecurityComponent : VmoResourceComponent
    {
        internal LegacySecurityComponent(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// Binds the role, attribute name and server id, then reads the first row. No row throws
        /// SecurityDatabaseConfigMissingRowException and a second row throws
        /// SecurityDatabaseConfigExtraRowsException, so callers get a value only when the lookup is
        /// unique.
        /// </summary>
        internal string GetEnterpriseServerValue(Guid roleId, string attributeName, Guid enterpriseServerId)
        {
            string enterpriseServerValue;
            try
            {
                PrepareStoredProcedure("security_legacy_GetEnterpriseServerValue");
                BindGuidType("@IDRole", roleId);
                BindNameType("@IDSecurityAttribute", attributeName);
                BindGuidType("@IDEnterpriseServer", enterpriseServerId);
                DatabaseDataReader dataReader = ExecuteReader();

                if (!dataReader.Read())
                {
                    throw new SecurityDatabaseConfigMissingRowException();
                }
                enterpriseServerValue = EnterpriseServerValueColumns.Bind(dataReader);

                if (dataReader.Read())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
            }
            catch (DatabaseException e)
            {
                // If MapException returns normally, the bare throw rethrows the original
                // DatabaseException with its stack trace.
                MapException(e);
                throw;
            }
            return enterpriseServerValue;
        }

        private static class EnterpriseServerValueColumns
        {
            /// <summary>
            /// Reads the attribute_value column of the result row.
            /// </summary>
            private static DatabaseColumnBinder AttributeValue = new DatabaseColumnBinder("attribute_value");

            internal static string Bind(DatabaseDataReader reader)
            {
                return AttributeValue.GetString(reader, true);
            }
        }
    }
}
