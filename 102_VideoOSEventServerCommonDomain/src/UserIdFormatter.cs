/*
 * Builds a display string for a user: "DisplayName (Name)" when the two differ ignoring case,
 * otherwise just the display name.
 */
using System.Globalization;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain
{
    public static class UserIdFormatter
    {
        public static string FormatUserId(IUser user)
        {
            if (!string.Equals(user.DisplayName, user.Name, System.StringComparison.OrdinalIgnoreCase))
                return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", user.DisplayName, user.Name);
            return user.DisplayName;
        }
    }
}
