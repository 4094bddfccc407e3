using System;
using System.Globalization;
using VideoOS.Common;
using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF.Frontpage.resources;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    internal static class ServerLoginModelHelper
    {
        /// <summary>
        /// As we have not the detailed info about the end user intention, we try to find out the domain name from the username or the environment
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="authType"></param>
        /// <returns></returns>
        public static string GetDomainNameInfo(string userName, AuthenticationType authType)
        {
            // Only Basic and Windows sign-ins get a domain text; every other authentication type
            // gets an empty string.
            if (authType == AuthenticationType.Simple || authType == AuthenticationType.Windows)
            {
                // The end user uses windows desktop session so it chooses either basic or windows
                string domainName = GetDomainNameFromUsrName(userName);

                // When no domain can be found, domainName is null and string.Format prints it as
                // empty, so the text ends after the colon.
                return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Strings.DomainInfo, domainName);
            }

            return string.Empty;
        }

        public static string GetDomainNameFromUsrName(string userName)
        {
            string domainName;

            if (!string.IsNullOrWhiteSpace(userName))
            {
                int backslashPos = userName.IndexOf(@"\", StringComparison.CurrentCultureIgnoreCase);

                if (backslashPos > 0)
                {
                    domainName = userName.Substring(0, backslashPos);
                }
                else
                {
                    domainName = TryGetDomainName();
                }
            }
            else
            {
                domainName = TryGetDomainName();
            }

            return domainName;
        }

        /// <summary>
        /// Returns null instead of throwing when the OS cannot supply the domain name.
        /// </summary>
        internal static string TryGetDomainName()
        {
            string domainName = null;

            try
            {
                domainName = Environment.UserDomainName;
            }
            catch (PlatformNotSupportedException)
            {
                // This exception is thrown when the domain name is not available from the OS
                domainName = null;
            }
            catch (InvalidOperationException)
            {
                // This exception is thrown when the user or domain name cannot be retrieved
                domainName = null;
            }

            return domainName;
        }

        /// <summary>
        /// When we build the user name we place the domain name always in front of the username.
        /// It doesn't matter if the domain name is written or not in the username since we create the user name in the way <DomainName>\<UserName>
        /// </summary>
        /// <param name="domainName"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        internal static string BuildUserNameInput(string domainName, string userName)
        {
            // A null or empty domain returns the user name unchanged, even when it is null.
            if (string.IsNullOrEmpty(domainName))
            {
                return userName;
            }

            return domainName + @"\" + userName;
        }

        internal static string RemoveDomainFromUserName(string userName)
        {
            if (!string.IsNullOrWhiteSpace(userName))
            {
                int backslashPos = userName.IndexOf('\\');

                if (backslashPos > 0)
                {
                    // Strips only up to the first backslash, so "a\b\c" gives "b\c". A name
                    // starting with a backslash is returned whole.
                    return userName.Remove(0, backslashPos + 1);
                }
            }

            return userName;
        }
    }
}
