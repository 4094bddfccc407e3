using System;
using System.Linq;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Utils
{
    /// <summary>
    /// Utility class for handling user identities in the AlarmPlugin.
    /// </summary>
    public class IdentityUtility
    {
        /// <summary>
        /// Formats the identity into a string representation.
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public static string FormatIdentity(Identity identity)
        {
            // The "Name (domain\account)" form is used only when both domain and account are
            // non-empty; otherwise just the display name, or empty for a null identity.
            if (identity != null
                && !string.IsNullOrEmpty(identity.Domain)
                && !string.IsNullOrEmpty(identity.AccountName))
            {
                return identity == null ? string.Empty : string.Format("{0} ({1}\\{2})", identity.DisplayName, identity.Domain.ToLowerInvariant(), identity.AccountName.ToLowerInvariant());
            }
            return identity == null ? string.Empty : identity.DisplayName ?? string.Empty;
        }
        /// <summary>
        /// Gets a sorted list of users who are permitted to use the client.
        /// </summary>
        /// <param name="identities"></param>
        /// <returns></returns>
        public static List<string> GetSortedPermittedUsers(List<Identity> identities)
        {
            // A null list throws here.
            var users = identities.Select(identity => FormatIdentity(identity)).ToList<string>();
            // Ordinal-free culture comparison via string.CompareTo; a null entry cannot occur
            // since FormatIdentity never returns null.
            users.Sort(delegate (string left, string right) { return left.CompareTo(right); });
            return users;
        }
        /// <summary>
        /// Filters a collection of identities to remove duplicates and system accounts.
        /// </summary>
        /// <param name="users"></param>
        /// <returns></returns>
        public static List<Identity> FilterUsers(HashSet<Identity> users)
        {
            var uniqueUsers = new Dictionary<string, Identity>();
            foreach (var user in users)
            {
                // The first identity seen for each SID wins; later ones with the same SID are
                // dropped. Accounts ending in "$" and the SID "S-1-5-20" are excluded, as are
                // entries with no SID or account name.
                if (user != null
                    && user.Sid != null
                    && user.AccountName != null
                    && !uniqueUsers.ContainsKey(user.Sid)
                    && !user.AccountName.ToLower().EndsWith("$")
                    && !user.Sid.Equals("S-1-5-20"))
                {
                    uniqueUsers.Add(user.Sid, user);
                }
            }
            return new List<Identity>(uniqueUsers.Values);
        }
    }
}
