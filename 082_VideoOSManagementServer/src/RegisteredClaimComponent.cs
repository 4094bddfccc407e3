/*
 * Stores and reads claims registered for a login provider: creates, lists, fetches by id, renames
 * and deletes them through stored procedures. Each public method runs its prepare, bind and
 * execute sequence inside a Connection.ExecuteRetryable delegate. QueryByIds and QueryAll share
 * ExecuteAndReadArray, which only reads and so depends on the command being prepared and bound
 * first in the same delegate. RegisteredClaimDataColumns turns each row into a
 * RegisteredClaimData. A second result set raises SecurityDatabaseConfigExtraRowsException in the
 * list reads and DatabaseConfigExtraRowsException in Create.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The nq specifier shows the provider id and name without surrounding quotes in the debugger.
    /// </summary>
    [DebuggerDisplay("RegisteredClaimData, {Id}; {LoginProviderId.ToString(),nq}; {Name,nq}")]
    internal class RegisteredClaimData
    {
        public int Id { get; set; }
        public Guid LoginProviderId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool CaseSensitive { get; set; }
    }

    /// <summary>
    /// Same fields as RegisteredClaimData with looser types: the provider id is a plain string and
    /// the case flag is nullable, so it can hold a missing flag or an id that is not a valid Guid.
    /// </summary>
    [DebuggerDisplay("RegisteredClaimData, {Id}; {LoginProviderId,nq}; {Name,nq}")]
    internal class RegisteredClaimNotValidated
    {
        public int Id { get; set; }
        public string LoginProviderId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool? CaseSensitive { get; set; }
    }

    /// <model>
    /// <type_map target="IRegisteredClaimComponent">
    /// <type_info class="RegisteredClaimData" type="RegisteredClaimData" comp="tuple" dot="" />
    /// </type_map>
    /// <database_map target="RESmart.RegisteredClaim" db_version="120">
    /// <column_map class="RegisteredClaimData">
    /// <column rid="0" mid="Id" name="IDClaim" />
    /// <column rid="1" mid="LoginProviderId" name="LoginProviderId" />
    /// <column rid="2" mid="Name" name="ClaimName" />
    /// <column rid="3" mid="DisplayName" name="DisplayName" />
    /// <column rid="4" mid="CaseSensitive" name="CaseSensitive" />
    /// </column_map>
    /// </database_map>
    /// <stored_procedure class="IRegisteredClaimComponent" method="Create">
    /// <param name='loginProviderId' />
    /// <param name='name' />
    /// <param name='displayName' />
    /// <param name='caseSensitive' />
    /// </stored_procedure>
    /// <stored_procedure class="IRegisteredClaimComponent" method="QueryIdsByLoginProvider">
    /// <param name='loginProviderId' />
    /// </stored_procedure>
    /// <stored_procedure class="IRegisteredClaimComponent" method="QueryByIds">
    /// <param name='ids' />
    /// </stored_procedure>
    /// <stored_procedure class="IRegisteredClaimComponent" method="QueryAll">
    /// </stored_procedure>
    /// <stored_procedure class="IRegisteredClaimComponent" method="Update">
    /// <param name='id' />
    /// <param name='name' />
    /// <param name='displayName' />
    /// </stored_procedure>
    /// <stored_procedure class="IRegisteredClaimComponent" method="Delete">
    /// <param name='id' />
    /// <param name='sessionId' />
    /// </stored_procedure>
    /// </model>
    internal class RegisteredClaimComponent : GeminiResourceComponent, IRegisteredClaimComponent
    {
        #region IRegisteredClaimComponent Members

        /// <summary>
        /// Creates a claim and returns the row the procedure sends back; Id is not an input, so the
        /// returned object is where the caller learns it.
        /// </summary>
        public RegisteredClaimData Create(Guid loginProviderId, string name, string displayName, bool caseSensitive)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_claim_create");
                BindUniqueIdentifier("@loginProviderId", loginProviderId);
                // Name is limited to 450 characters and display name to 128; Create passes false
                // as the fourth argument where Update passes true.
                BindString("@name", name, 450, false, SqlDbType.NVarChar);
                BindString("@displayName", displayName, 128, false, SqlDbType.NVarChar);
                BindBoolean("@caseSensitive", caseSensitive);

                DatabaseDataReader reader = ExecuteReader();
                // Unlike the lookups, a missing row is an error here, because the procedure has to
                // return the claim it just created.
                if (!reader.Read())
                {
                    throw new DatabaseConfigMissingRowException();
                }
                RegisteredClaimData returnValue = RegisteredClaimDataColumns.Bind(reader);
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return returnValue;
            });
        }

        /// <summary>
        /// Returns only the IDClaim values for the provider; with no claims the result is an empty
        /// array.
        /// </summary>
        public int[] QueryIdsByLoginProvider(Guid loginProviderId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_claim_query_ids_by_provider");
                BindUniqueIdentifier("@loginProviderId", loginProviderId);

                DatabaseDataReader reader = ExecuteReader();

                var idBinder = new DatabaseColumnBinder("IDClaim");

                var resultList = new List<int>();
                while (reader.Read())
                {
                    resultList.Add(idBinder.GetInt32(reader));
                }

                if (reader.NextResult())
                {
                    throw new SecurityDatabaseConfigExtraRowsException();
                }
                return resultList.ToArray();
            });
        }

        public RegisteredClaimData QueryById(int id)
        {
            // Reuses the batch query with a one-element array; FirstOrDefault yields null when
            // nothing matches, e.g. id 7 with no claim gives an empty array and then null.
            return QueryByIds(new[] { id }).FirstOrDefault();
        }

        public RegisteredClaimData[] QueryByIds(IEnumerable<int> ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_claim_query_by_ids");
                BindIdTable("@ids", ids);

                return ExecuteAndReadArray();
            });
        }

        public RegisteredClaimData[] QueryAll()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_claim_query");

                return ExecuteAndReadArray();
            });
        }

        /// <summary>
        /// Shared by QueryByIds and QueryAll; it only reads, so it must run inside the caller's
        /// delegate after the procedure is prepared and bound, and it expects a single result set.
        /// </summary>
        private RegisteredClaimData[] ExecuteAndReadArray()
        {
            DatabaseDataReader reader = ExecuteReader();

            var resultList = new List<RegisteredClaimData>();
            while (reader.Read())
            {
                resultList.Add(RegisteredClaimDataColumns.Bind(reader));
            }

            if (reader.NextResult())
            {
                throw new SecurityDatabaseConfigExtraRowsException();
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Only the name and display name change; the login provider and case sensitivity have no
        /// parameter, so they keep their stored values.
        /// </summary>
        public void Update(int id, string name, string displayName)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_claim_update");
                BindInt("@IDClaim", id);
                BindString("@name", name, 450, true, SqlDbType.NVarChar);
                BindString("@displayName", displayName, 128, true, SqlDbType.NVarChar);
                ExecuteNonQuery();
            });
        }

        public void Delete(int id, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("security_claim_delete");
                BindInt("@IDClaim", id);
                // The Guid session id is bound in its string form through BindGuidType.
                BindGuidType("@sessionId", sessionId.ToString());
                ExecuteNonQuery();
            });
        }

        #endregion

        /// <summary>
        /// Static binders keyed by column name, created once and reused for every row mapped by
        /// this component.
        /// </summary>
        private static class RegisteredClaimDataColumns
        {
            public static RegisteredClaimData Bind(DatabaseDataReader reader)
            {
                RegisteredClaimData returnValue = new RegisteredClaimData();

                returnValue.Id = Id.GetInt32(reader);
                // GetGuid2 fills the Guid property directly, so no string-to-Guid conversion
                // happens here.
                returnValue.LoginProviderId = LoginProviderId.GetGuid2(reader);
                returnValue.Name = Name.GetString(reader);
                returnValue.DisplayName = DisplayName.GetString(reader);
                returnValue.CaseSensitive = CaseSensitive.GetBoolean(reader);
                return returnValue;
            }

            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("IDClaim");
            private static DatabaseColumnBinder LoginProviderId = new DatabaseColumnBinder("LoginProviderId");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("ClaimName");
            private static DatabaseColumnBinder DisplayName = new DatabaseColumnBinder("DisplayName");
            private static DatabaseColumnBinder CaseSensitive = new DatabaseColumnBinder("CaseSensitive");
        }
    }
}
