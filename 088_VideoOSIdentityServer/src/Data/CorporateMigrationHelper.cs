/*
 * Runs raw SQL Server statements over one EF Core DbContext to support a user migration through
 * staging tables. It checks whether a dbo table exists, reads staging rows from
 * TempCorporateBasicUsers and TempCorporateAdminIdentities that have no match in AspNetUsers or
 * AdminIdentities, reads every stored security key, bulk-inserts admin identities and drops
 * tables. All reads go through RawSqlQuery, which opens the context's connection if needed, maps
 * each row with a per-type reader method and closes the connection afterwards. Reads and drops are
 * separate calls, so staging rows must be read before their table is dropped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Duende.IdentityServer.EntityFramework.Entities;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using VideoOS.IdentityServer.Data.Migrations.XPCO;

namespace VideoOS.IdentityServer.Data
{
    /// <summary>
    /// This class enables DB migration logic for migrating users in and out of an SQL backed Identity server.
    /// </summary>
    public class CorporateMigrationHelper
    {
        /// <summary>
        /// Every method uses this context: statements run through its Database facade, and
        /// RawSqlQuery borrows its connection. The helper never disposes it, so the caller owns its
        /// lifetime.
        /// </summary>
        private readonly DbContext _context;

        public CorporateMigrationHelper(DbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Looks only in the dbo schema. When no table matches, the subquery yields NULL, the
        /// output parameter comes back as DBNull, the as-cast gives null and the method returns
        /// false; a match sets the bit to 1 and returns true.
        /// </summary>
        public async Task<bool> TableExists(string tableName)
        {
            const string query = @"SET @Exists = (SELECT 1 FROM sys.tables AS T
                        INNER JOIN sys.schemas AS S ON T.schema_id = S.schema_id
                        WHERE S.Name = 'dbo' AND T.Name = @TableName)";
            var existsParam = new SqlParameter("@Exists", SqlDbType.Bit) {Direction = ParameterDirection.Output};
            var tableNameParam = new SqlParameter("@TableName", tableName);

            await _context.Database.ExecuteSqlRawAsync(query, existsParam, tableNameParam);
            return (existsParam.Value as bool?) ?? false;
        }

        public Task DropTempCorporateBasicUsers()
        {
            return DropTable("TempCorporateBasicUsers");
        }
        
        public Task DropTempAdminIdentities()
        {
            return DropTable("TempCorporateAdminIdentities");
        }
        
        public Task DropSecurityKeys()
        {
            return DropTable(TableNames.SecurityKeys);
        }

        /// <summary>
        /// The name goes into the statement as text rather than as a parameter, so the three
        /// callers above pass fixed names. Dropping a table that does not exist raises a server
        /// error.
        /// </summary>
        private async Task DropTable(string tableName)
        {
            string dropTableSql = $"DROP TABLE {tableName}";
            await _context.Database.ExecuteSqlRawAsync(dropTableSql);
        }
        
        internal async Task<List<MigratedBasicUser>> GetMissingBasicUsers()
        {
            // Returns staging users whose Username has no equal UserName in AspNetUsers, so users
            // already created are skipped and repeating the call after a partial run returns only
            // the remaining ones.
            string basicUserSql = $"SELECT [Id], [Sid], [Username], [PasswordHash], [SaltValue], [EncryptionMethod], [Description], [CanChangePassword], [CreatedDate], [ModifiedDate]  FROM [dbo].[TempCorporateBasicUsers] WHERE [Username] NOT IN " +
                                  $@"(
	                    SELECT [dbo].[AspNetUsers].[UserName]
	                    FROM [dbo].[AspNetUsers]
                    )";

            var basicUsers = await RawSqlQuery(basicUserSql, ReadBasicUser);
            return basicUsers;
        }

        internal async Task<List<MigratedAdminIdentity>> GetMissingAdminIdentities()
        {
            // Same pattern for admin identities: only staging identities not yet present in
            // AdminIdentities are returned.
            string adminIdentitySql = $"SELECT [identity] FROM [dbo].[TempCorporateAdminIdentities] WHERE [identity] NOT IN " +
                                      $@"(
	                    SELECT [dbo].[AdminIdentities].[Identity]
	                    FROM [dbo].[AdminIdentities]
                    )";

            var adminIdentities = await RawSqlQuery(adminIdentitySql, ReadAdminIdentity);
            return adminIdentities;
        }
        
        internal async Task<List<SecurityKeyDataModel>> GetMissingSecurityKeys()
        {
            // Unlike the two methods above, this has no filter and returns every row of the
            // security key table.
            string sql = $"SELECT * FROM [dbo].[{TableNames.SecurityKeys}]";

            var adminIdentities = await RawSqlQuery(sql, ReadSecurityKey);
            return adminIdentities;
        }

        /// <summary>
        /// Column names must match the staging table. Only PasswordHash may be NULL (ParseValue
        /// turns it into null); the other columns are read with typed getters, which throw on NULL.
        /// </summary>
        private MigratedBasicUser ReadBasicUser(DbDataReader reader)
        {
            return new MigratedBasicUser()
            {
                Id = reader.GetString("Id"),
                Sid = reader.GetString("Sid"),
                UserName = reader.GetString("Username"),
                PasswordHash = ParseValue<byte[]>(reader, "PasswordHash"),
                Salt = reader.GetString("SaltValue"),
                EncryptionMethod = reader.GetString("EncryptionMethod"),
                Description = reader.GetString("Description"),
                CanChangePassword = reader.GetBoolean("CanChangePassword"),
                CreatedDate = reader.GetDateTime("CreatedDate"),
                ModifiedDate = reader.GetDateTime("ModifiedDate"),
            };
        }

        private MigratedAdminIdentity ReadAdminIdentity(DbDataReader reader)
        {
            return new MigratedAdminIdentity()
            {
                Identity = reader.GetString("identity"),
            };
        }

        /// <summary>
        /// Expiration may be NULL and becomes a null DateTime?; every other column must hold a
        /// value, because a DBNull read through the indexer cannot be cast to byte[].
        /// </summary>
        private SecurityKeyDataModel ReadSecurityKey(DbDataReader reader)
        {
            return new SecurityKeyDataModel()
            {
                Id = reader.GetInt32("Id"),
                KeyId = (string) reader.GetString("KeyId"),
                Expiration = ParseValue<DateTime?>(reader, "Expiration"),
                Created = (DateTime) reader.GetDateTime("Created"),
                D = (byte[]) reader["D"],
                DP = (byte[]) reader["DP"],
                DQ = (byte[]) reader["DQ"],
                Exponent = (byte[]) reader["Exponent"],
                InverseQ = (byte[]) reader["InverseQ"],
                Modulus = (byte[]) reader["Modulus"],
                P = (byte[]) reader["P"],
                Q = (byte[]) reader["Q"]
            };
        }
        
        /// <summary>
        /// A NULL column gives default(T): null for byte[] or DateTime?, but DateTime.MinValue for
        /// a plain DateTime. Otherwise the boxed value is cast directly, so T must match the
        /// column's runtime type exactly, for example byte[] for varbinary.
        /// </summary>
        private static T ParseValue<T>(IDataRecord reader, string columnName)
        {
            if (!reader.IsDBNull(reader.GetOrdinal(columnName)))
            {
                return (T)reader.GetValue(reader.GetOrdinal(columnName));
            }

            return default(T);
        }

        public Task AddAdminIdentity(List<string> identities)
        {
            var parameters = identities.Select((x, i) => new SqlParameter($"@Identity{i}", x ?? string.Empty)).ToArray();
            // Rebinds only the local variable; the caller's list is not changed.
            identities = parameters.Select(p => $"({p.ParameterName})").ToList();
            string valuesStr = string.Join(",", identities);
            string sql = $@"INSERT INTO [dbo].[AdminIdentities]([Identity]) Values{valuesStr}";

            return _context.Database.ExecuteSqlRawAsync(sql, parameters);
        }

        /// <summary>
        /// Runs a query on the context's own connection, outside change tracking. map is called
        /// once per row while the reader is positioned on it, so map must read only the current row
        /// and must not advance the reader.
        /// </summary>
        private async Task<List<T>> RawSqlQuery<T>(string query, Func<DbDataReader,T> map, params SqlParameter[] sqlParameters)
        {
            DbConnection conn = _context.Database.GetDbConnection();
            await using var cmd = conn.CreateCommand();
            cmd.CommandText = query;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddRange(sqlParameters);

            try
            {
                // Opening and closing through the context, not the raw connection, keeps EF aware
                // that the connection was opened by hand.
                if (cmd.Connection.State != ConnectionState.Open)
                    await _context.Database.OpenConnectionAsync();

                // The reader is disposed at the end of the try block, so it is closed before the
                // finally block closes the connection.
                await using var result = await cmd.ExecuteReaderAsync();
                var entities = new List<T>();

                while (await result.ReadAsync())
                {
                    entities.Add(map(result));
                }
                return entities;
            }
            finally
            {
                if (cmd.Connection.State == ConnectionState.Open)
                    await _context.Database.CloseConnectionAsync();
            }
        }
        
        public class MigratedAdminIdentity
        {
            public string Identity { get; set; }
        }

        internal class MigratedBasicUser
        {
            public string Id { get; set; }
            public string Sid { get; set; }
            public string UserName { get; set; }
            public byte[] PasswordHash { get; set; }

            /// <summary>
            /// Return password hash as a base-64 encoded string
            /// </summary>
            public string PasswordHashString => PasswordHash != null ? Convert.ToBase64String(PasswordHash) : null;

            public string Salt { get; set; }
            public string EncryptionMethod { get; set; }
            public string Description { get; set; }
            public bool CanChangePassword { get; set; }
            public DateTime CreatedDate { get; set; }
            public DateTime ModifiedDate { get; set; }
        }
    }
}
