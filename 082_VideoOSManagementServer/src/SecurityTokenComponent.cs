/*
 * Stores and looks up security tokens through stored procedures and rebuilds SecurityToken objects
 * from the rows returned. AddToken registers a token for a SID and reads the stored row back,
 * while QueryToken fetches a token by its id. Both map rows through SecurityTokenColumns.Bind,
 * which resolves the SID to an identity from IdentityCache using this component's request context.
 * A token lifetime travels to and from the database as a whole number of milliseconds.
 */
using System;
using System.Linq;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    #region Auto-generated source

    internal sealed class SecurityTokenComponent : GeminiResourceComponent, ISecurityTokenComponent
    {
        #region Implementation of ISecurityTokenComponent
        /// <summary>
        /// Adds the specified token to the databases.
        /// </summary>
        /// <param name="sid">The SID of the user for whom the token was created</param>
        /// <param name="timeout">Timeout of the token</param>
        /// <param name="managementClientToken">Indicator whether this token is created on the management client</param>
        /// <returns>Reconstructed token</returns>
        public SecurityToken AddToken(string sid, TimeSpan timeout, bool managementClientToken)
        {
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("add_token");

                        this.BindSIDType("@SID", sid);
                        // The timeout is stored as milliseconds rounded to a whole number by
                        // Convert.ToInt64, so 20 minutes is sent as 1200000.
                        this.BindLong("@Expires", Convert.ToInt64(timeout.TotalMilliseconds));
                        this.BindBoolean("@ManagementClientToken", managementClientToken);

                        var reader = this.ExecuteReader();

                        if (!reader.Read())
                        {
                            // If the procedure returns no row, the caller gets null rather than an
                            // exception.
                            return null;
                        }

                        var user = SecurityTokenColumns.Bind(reader, this.RequestContext);

                        if (reader.NextResult())
                        {
                            // A second result set throws SecurityDatabaseConfigExtraRowsException,
                            // and the token already bound is not returned.
                            throw new SecurityDatabaseConfigExtraRowsException();
                        }

                        return user;
                    });
        }

        /// <summary>
        /// Get a SecurityToken from database by unique id
        /// </summary>
        /// <param name="tokenId">The unique id of the token</param>
        /// <returns>SecurityToken or NULL if not registered</returns>
        public SecurityToken QueryToken(string tokenId)
        {
            return
                this.Connection.ExecuteRetryable(
                    () =>
                    {
                        this.PrepareStoredProcedure("query_token_by_id");

                        // The token id is sent as NVarChar with size 255.
                        this.BindString("@TokenId", tokenId, 255, false, System.Data.SqlDbType.NVarChar);

                        var reader = this.ExecuteReader();

                        // Only the first row is read; an id with no row yields null.
                        if (!reader.Read())
                        {
                            return null;
                        }

                        return SecurityTokenColumns.Bind(reader, this.RequestContext);
                    });
        }
        #endregion

        private static class SecurityTokenColumns
        {
            #region Column Definitions

            private static readonly DatabaseColumnBinder TokenId = new DatabaseColumnBinder("TokenId");
            private static readonly DatabaseColumnBinder Sid = new DatabaseColumnBinder("SID");
            private static readonly DatabaseColumnBinder Expires = new DatabaseColumnBinder("Expires");
            private static readonly DatabaseColumnBinder RegistrationTime = new DatabaseColumnBinder("RegistrationTime");
            private static readonly DatabaseColumnBinder ManagementClientToken = new DatabaseColumnBinder("ManagementClientToken");

            #endregion

            #region Binding Columns

            public static SecurityToken Bind(DatabaseDataReader reader, IGeminiRequestContext requestContext)
            {
                var tokenId = TokenId.GetString(reader);
                var sid = Sid.GetString(reader);
                // Expires holds milliseconds and is turned back into a TimeSpan below, so the
                // 1200000 written by AddToken reads back as 20 minutes.
                var expires = Expires.GetInt64(reader);
                var registrationTime = RegistrationTime.GetDateTime(reader);

                var managementClientToken = ManagementClientToken.GetBoolean(reader);

                // The identity is read from IdentityCache for the row's SID with expanded
                // membership, not from the token row itself.
                return new SecurityToken(
                    IdentityCache.ReadIdentityFromCache(requestContext, sid,
                        QueryMembership.Expanded),
                    tokenId,
                    registrationTime,
                    TimeSpan.FromMilliseconds(expires), managementClientToken);
            }
            #endregion
        }

    }
    #endregion

}
