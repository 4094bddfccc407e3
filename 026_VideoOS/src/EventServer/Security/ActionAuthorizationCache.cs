using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Security.Data;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.Security
{
    using Configuration = VideoOS.Platform.Configuration;
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Caches permission results per item, action and user. Cache entries are keyed by the tuple,
    /// so the key's equality depends on how FQID and IUser compare.
    /// </summary>
    public class ActionAuthorizationCache :
        AuthorizationTimeoutCache<Tuple<FQID, string, IUser>>,
        IActionAuthorizationCache
    {
        /// <summary>
        /// An entry not refreshed for 10 minutes is dropped by the background sweep. OK and
        /// NotAuthorized results are rechecked after 5 minutes, and errors after 30 seconds, so
        /// failures are retried sooner.
        /// </summary>
        private static readonly TimeSpan TIMEOUT_OBSOLETE_ITEM = new TimeSpan(0, 10, 0);
        private static readonly TimeSpan TIMEOUT_RECHECK_OK_ITEM = new TimeSpan(0, 5, 0);
        private static readonly TimeSpan TIMEOUT_RECHECK_NOT_OK_ITEM = new TimeSpan(0, 5, 0);
        private static readonly TimeSpan TIMEOUT_RECHECK_ERROR_ITEM = new TimeSpan(0, 0, 30);

        public ActionAuthorizationCache()
            : base(TIMEOUT_OBSOLETE_ITEM, TIMEOUT_RECHECK_OK_ITEM, TIMEOUT_RECHECK_NOT_OK_ITEM, TIMEOUT_RECHECK_ERROR_ITEM)
        {
        }

        /// <summary>
        /// For a basic user whose SID is an internal one, the user's Guid is used as the identity
        /// instead of the SID.
        /// </summary>
        private static string FindSid(IUser user)
        {
            var s = user.Sid;

            if (user.Type.Equals(UserType.BasicUser)
                && InternalSID.IsInternalSid(s))
            {
                s = user.Guid.ToString();
            }
            return s;
        }

        /// <summary>
        /// The group list is every SID of the user except the user's own SID. List.Remove deletes
        /// only the first match.
        /// </summary>
        private static List<string> FindGroups(IUser user)
        {
            var lst = new List<string>(user.AllSids);
            lst.Remove(user.Sid);
            return lst;
        }

        protected override AuthorizationType DoAuthorizationCheck(
            [NotNull] Tuple<FQID, string, IUser> key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            AuthorizationType authorized;
            string userSid = FindSid(key.Item3);
            List<string> userGroups = FindGroups(key.Item3);
            // Only NotAuthorizedDRARIVELException counts as a denial. Any other failure becomes Error,
            // which is cached for a short time and retried sooner.
            try
            {
                SecurityAccess.CheckPermission(new Item { FQID = key.Item1 }, key.Item2, userSid, userGroups);
                authorized = AuthorizationType.Ok;
            }
            catch (NotAuthorizedDRARIVELException)
            {
                authorized = AuthorizationType.NotAuthorized;
            }
            catch (Exception ex)
            {
                authorized = AuthorizationType.Error;
                Log.Debug(
                    this,
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Error checking DRARIVEL permission on pluginDefinitionId: '{0}' kind: {1}, actionId: {2} sid: {3} with message: {4}",
                        key.Item1.ObjectId,
                        key.Item1.Kind,
                        key.Item2,
                        userSid,
                        ex.Message),
                    ex);
            }
            return authorized;
        }

        protected override string Name
        {
            get
            {
                return "ActionAuthorizationCache";
            }
        }

        /// <summary>
        /// Check whether a user has permission to execute an action on a specific entity
        /// </summary>
        /// <param name="itemId">the FQID of the item the action is targeting</param>
        /// <param name="actionId">the guid of the action to be executed</param>
        /// <param name="user">the user to check</param>
        /// <returns>The authorization type for the action</returns>
        public AuthorizationType CheckAuthorization(FQID itemId, string actionId, IUser user)
        {
            // A null user is rejected here because FindSid and FindGroups dereference it during
            // the check.
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            return CheckAuthorization(new Tuple<FQID, string, IUser>(itemId, actionId, user));
        }

        /// <summary>
        /// Check whether a user has permission to execute an action on a specific entity
        /// </summary>
        /// <param name="pluginDefinitionId">the guid of the plugin, that has defined the item the action is targeting</param>
        /// <param name="actionId">the guid of the action to be executed</param>
        /// <param name="user">the user to check</param>
        /// <returns>The authorization type for the action</returns>
        public AuthorizationType CheckAuthorization(Guid pluginDefinitionId, string actionId, IUser user)
        {
            FQID targetObject = GetItemFQID(pluginDefinitionId);
            return CheckAuthorization(targetObject, actionId, user);
        }

        /// <summary>
        /// Builds an FQID on this server that uses the plugin definition id as both the object id
        /// and the kind.
        /// </summary>
        private static FQID GetItemFQID(Guid pluginDefinitionId)
        {

            return new FQID(Configuration.Instance.ServerFQID.ServerId, Configuration.Instance.ServerFQID.ServerId.Id, pluginDefinitionId, FolderType.No, pluginDefinitionId);
        }
    }
}
