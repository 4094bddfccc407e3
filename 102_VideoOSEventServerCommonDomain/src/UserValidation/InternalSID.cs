/*
 * Creates and recognizes internal SID strings for basic users ("B-" plus the name) and for access
 * control users ("A-", the system Guid, a dash and the name). Only the basic-user form can be read
 * back to a name.
 */
using System;
using System.Globalization;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public static class InternalSID
    {
        private const string BASICUSER_SID_PREPEND_STRING = "B-";

        private const string ACCESSCONTROL_SID_PREPEND_STRING = "A-";

        public static string CreateBasicUserInternalSid(string userName)
        {
            if (userName == null)
            {
                throw new ArgumentNullException(nameof(userName));
            }

            string sid = string.Format(CultureInfo.InvariantCulture, "{0}{1}", BASICUSER_SID_PREPEND_STRING, userName);
            return sid;
        }

        public static string CreateAccessControlInternalSid(string userName, Guid systemId)
        {
            if (userName == null)
            {
                throw new ArgumentNullException(nameof(userName));
            }

            // The "N" format writes the Guid as 32 hex digits with no dashes, and the whole
            // result, user name included, is upper-cased.
            string sid = string.Format(CultureInfo.InvariantCulture, "{0}{1}-{2}", ACCESSCONTROL_SID_PREPEND_STRING, systemId.ToString("N"), userName).ToUpperInvariant();
            return sid;
        }

        public static string GetUserNameFromInternalSid(string sid)
        {
            if (sid == null)
            {
                throw new ArgumentNullException(nameof(sid));
            }

            // Strips the first two characters whatever they are; for an "A-" SID the result is the
            // Guid, the dash and the upper-cased name, and a SID shorter than two characters
            // throws.
            string userName = sid.Substring(BASICUSER_SID_PREPEND_STRING.Length);
            return userName;
        }

        public static bool IsInternalSid(string sid)
        {
            if (sid == null)
            {
                throw new ArgumentNullException(nameof(sid));
            }

            // A bare prefix such as "B-" alone does not count as internal; at least one character
            // must follow it.
            if (sid.StartsWith(BASICUSER_SID_PREPEND_STRING, StringComparison.Ordinal) && sid.Length > BASICUSER_SID_PREPEND_STRING.Length)
            {
                return true;
            }

            if (sid.StartsWith(ACCESSCONTROL_SID_PREPEND_STRING, StringComparison.Ordinal) && sid.Length > ACCESSCONTROL_SID_PREPEND_STRING.Length)
            {
                return true;
            }

            return false;
        }
    }
}
