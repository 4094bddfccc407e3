using System;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents an authorization cookie.
    /// </summary>
    internal sealed class AuthorizeCookie
    {
        internal string AuthorizationId { get; set; }
        internal string Sid { get; set; }
        internal DateTime CreatedDate { get; set; }
        internal DateTime ValidUntil { get; set; }
        internal AuthorizationActionType ActionType { get; set; }

        #region Public Methods

        /// <summary>
        /// Generates a new unique authorization id for the given user and for an action and returns the id.
        /// </summary>
        /// <param name="context">Contains data needed to handle the call</param>
        /// <param name="userSid">Unique id of the user</param>
        /// <param name="action">Action the authorization is needed for</param>
        /// <returns>The authorization id</returns>
        public static string Authorize(IGeminiRequestContext context, string userSid, AuthorizationActionType action)
        {
            // These wrappers only null-check the context; sid, id and action are passed to the
            // component as given.
            if (context == null) throw new ArgumentNullException("context");

            using (IAuthorizeCookieComponent component = context.CreateAuthorizeCookieComponent())
            {
                return component.CreateAuthorizationCookie(userSid, action);
            }
        }

        /// <summary>
        /// Removes an authorization for an action.
        /// </summary>
        /// <param name="context">Contains data needed to handle the call</param>
        /// <param name="authorizationId">The authorizationId to be removed</param>
        /// <param name="userSid">Unique id of the user</param>
        /// <param name="action">Action the authorization has been made for</param>
        public static void Delete(IGeminiRequestContext context, string authorizationId, string userSid, AuthorizationActionType action)
        {
            if (context == null) throw new ArgumentNullException("context");

            using (IAuthorizeCookieComponent component = context.CreateAuthorizeCookieComponent())
            {
                component.DeleteCookie(authorizationId, userSid, action);
            }
        }

        /// <summary>
        /// Removes of the authorizations that have expire date that precedes the current datetime.
        /// </summary>
        /// <param name="context">Contains data needed to handle the call</param>
        /// <param name="userSid">Unique id of the user</param>
        public static void DeleteInvalidCookies(IGeminiRequestContext context, string userSid)
        {
            if (context == null) throw new ArgumentNullException("context");

            using (IAuthorizeCookieComponent component = context.CreateAuthorizeCookieComponent())
            {
                component.DeleteInvalidCookies(userSid);
            }
        }

        /// <summary>
        /// Adds time to an authorization.
        /// </summary>
        /// <param name="context">Contains data needed to handle the call</param>
        /// <param name="authorizationId">The authorizationId to be changed</param>
        /// <param name="addedTime">Number of seconds added</param>
        public static void ExtendCookieValidTime(IGeminiRequestContext context, string authorizationId, TimeSpan addedTime)
        {
            // Whole seconds only, rounded down: 90.9 s adds 90. A span over int.MaxValue seconds
            // makes Convert.ToInt32 throw OverflowException; a negative span passes through
            // unchanged.
            if (context == null) throw new ArgumentNullException("context");

            using (IAuthorizeCookieComponent component = context.CreateAuthorizeCookieComponent())
            {
                component.ExtendCookieValidTime(authorizationId, Convert.ToInt32(Math.Floor(addedTime.TotalSeconds)));
            }
        }

        /// <summary>
        /// Verifies that the user is authorized to perform an action.
        /// </summary>
        /// <param name="context">Contains data needed to handle the call</param>
        /// <param name="userSid">Unique id of the user</param>
        /// <param name="authorizationId">The authorizationId to be changed</param>
        /// <param name="action">The action to check authorization for</param>
        /// <returns>True if the authorization is valid</returns>
        public static bool IsAuthorized(IGeminiRequestContext context, string userSid, string authorizationId, AuthorizationActionType action)
        {
            if (context == null) throw new ArgumentNullException("context");

            using (IAuthorizeCookieComponent component = context.CreateAuthorizeCookieComponent())
            {
                return component.IsAuthorized(userSid, authorizationId, action);
            }
        }

        #endregion Public Methods
    }
}
