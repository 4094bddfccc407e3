using System;
using System.Data.Common;
using System.Globalization;

using VideoOS.Utilities.Database;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contains SQL methods for AuthorizationCookieComponent
    /// </summary>
    internal sealed class AuthorizeCookieComponent : GeminiResourceComponent, IAuthorizeCookieComponent
    {
        /// <summary>
        /// Determine if current user is authorized
        /// </summary>
        /// <param name="userSid">user sid</param>
        /// <param name="authorizationId">authoriation id</param>
        /// <param name="action">authoriation action</param>
        /// <returns>if the userSid and authorizationId is vailid</returns>
        public bool IsAuthorized(string userSid, string authorizationId, AuthorizationActionType action)
        {
            // The whole check is retried as a unit, so a transient failure does not show up as a
            // refusal.
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_authorization_cookie_is_authorized");

                BindSIDType("@UserSid", userSid);
                BindNameType("@AuthorizationId", authorizationId);
                // The action is stored and matched by its enum name, so renaming an enum member
                // breaks existing cookies.
                BindNameType("@Action", action.ToString());

                // The cast needs the procedure to return a non-null bit; a null or any other type
                // throws here.
                return (bool)ExecuteScalar();
            });
        }

        /// <summary>
        /// Create an authorization cookie.
        /// </summary>
        /// <param name="userSid">The user sid.</param>
        /// <param name="action">The authorization action.</param>
        /// <returns>An authorization cookie id.</returns>
        public string CreateAuthorizationCookie(string userSid, AuthorizationActionType action)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // The id is generated inside the retried block, so each retry inserts under a new
                // id and only the last one is returned.
                string authorizationId = Guid.NewGuid().ToString();
                DateTime now = DateTime.UtcNow;
                // With no setting present the cookie lasts 300 seconds; a non-numeric setting
                // throws a FormatException.
                int validTimeSec = Convert.ToInt32(Config.Instance.GetAppSetting("DualAuthorization_InitialAuthorizationValidTimeSec", "300"),
                    CultureInfo.InvariantCulture);
                // Times are in UTC, for example created at 10:00:00 and valid until 10:05:00 with
                // the default.
                DateTime validUntil = now + TimeSpan.FromSeconds(validTimeSec);

                PrepareStoredProcedure("create_authorization_cookie");

                BindSIDType("@UserSid", userSid);
                BindNameType("@AuthorizationId", authorizationId);
                BindDateTime("@CreatedDate", now);
                BindDateTime("@ValidUntil", validUntil);
                BindNameType("@Action", action.ToString());

                ExecuteNonQuery();

                return authorizationId;
            });
        }

        /// <summary>
        /// Extend the cookie valid time
        /// </summary>
        /// <param name="authorizationId">authorization cookie id.</param>
        /// <param name="addedTimeSec">extended time, in secconds</param>
        public void ExtendCookieValidTime(string authorizationId, int addedTimeSec)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("extend_authorization_cookie");

                BindNameType("@AuthorizationId", authorizationId);
                // The extension is only passed through; its size is not checked here.
                BindInt("@AddedTimeSec", addedTimeSec);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Delete invalid cookies for a user
        /// </summary>
        /// <param name="userSid">user sid</param>
        public void DeleteInvalidCookies(string userSid)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_invalid_authorization_cookie_by_sid");

                BindSIDType("@UserSid", userSid);

                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Delete the specific cookie for the specific user
        /// </summary>
        /// <param name="authorizationId">authorization cookie id</param>
        /// <param name="userSid">user sid</param>
        /// <param name="action">authorization action</param>
        public void DeleteCookie(string authorizationId, string userSid, AuthorizationActionType action)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("delete_authorization_cookie");

                BindSIDType("@UserSid", userSid);
                BindNameType("@AuthorizationId", authorizationId);
                BindNameType("@Action", action.ToString());

                ExecuteNonQuery();
            });
        }
    }
}
