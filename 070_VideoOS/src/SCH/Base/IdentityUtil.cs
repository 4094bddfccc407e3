/*
 * Splits a domain-qualified user name at its first backslash, and joins a user name and domain
 * back together, with null standing for a missing part.
 */
using System;

namespace VideoOS.SCH.Base
{
    public class IdentityUtil
    {
        public static void ExtractUserNameAndDomain(String fullUserName, out string userName, out string domain)
        {
            if (string.IsNullOrEmpty(fullUserName))
            {
                userName = null;
                domain = null;
                return;
            }
            // Only the first backslash splits, found by ordinal search, so "a\b\c" gives domain
            // "a" and user name "b\c".
            int slashPosition = fullUserName.IndexOf(@"\",StringComparison.Ordinal);
            if (slashPosition < 0)
            {
                userName = fullUserName;
                domain = null;
                return;
            }
            // A leading backslash, as in "\bob", yields user name "bob" and no domain.
            if (slashPosition == 0)
            {
                userName = fullUserName.Substring(slashPosition + 1);
                domain = null;
                return;
            }
            userName = fullUserName.Substring(slashPosition + 1);
            domain = fullUserName.Substring(0, slashPosition);
        }

        public static string GetFullUserName(string userName, string domain)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return null;
            }
            // An empty domain returns the bare user name with no backslash.
            if (string.IsNullOrEmpty(domain))
            {
                return userName;
            }
            return domain + @"\" + userName;
        }
    }
}
