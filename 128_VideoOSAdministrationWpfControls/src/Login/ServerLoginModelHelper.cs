using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Administration.WpfControls.Login.resources;
using VideoOS.Common.Interfaces;

namespace VideoOS.Administration.WpfControls.Login
{
    internal static class ServerLoginModelHelper
    {
        public static string GetDomainNameInfo(string userName, ConnectionAuthenticationType authType)
        {
            switch (authType)
            {
                // Both Windows modes produce "<DomainInfo text>: <domain>". Every other type
                // yields an empty label.
                case ConnectionAuthenticationType.WindowsDefault:
                case ConnectionAuthenticationType.Windows:
                    string domainName = ServerLoginModelHelper.GetDomainNameFromUsrName(userName);
                    return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Strings.DomainInfo, domainName);

                default:
                    return string.Empty;
            }
        }

        public static string GetDomainNameFromUsrName(string userName)
        {
            string domainName;
            if (!string.IsNullOrWhiteSpace(userName))
            {
                // Only the first backslash counts, so "CORP\alice" gives index 4 and the domain
                // "CORP".
                int indexOfQualifier = userName.IndexOf(@"\", StringComparison.CurrentCultureIgnoreCase);

                // A leading backslash (index 0) or no backslash (-1) is treated as having no
                // domain, and the environment's domain is used instead.
                if (indexOfQualifier > 0)
                    domainName = userName.Substring(0, indexOfQualifier);
                else
                    domainName = TryGetDomainName();
            }
            else
            {
                domainName = TryGetDomainName();
            }

            return domainName;
        }

        internal static string TryGetDomainName()
        {
            // Returns null rather than throwing when the platform or environment cannot supply a
            // domain name.
            string domainName= null;

            try
            {
                domainName = Environment.UserDomainName;
            }
            catch (PlatformNotSupportedException)
            {
                domainName= null;
            }
            catch (InvalidOperationException)
            {
                domainName= null;
            }

            return domainName;
        }

        internal static string BuildUserNameInput(string domainName, string userName)
        {
            // A null or empty domain returns the user name unchanged. "CORP" with "alice" gives
            // "CORP\alice".
            if (string.IsNullOrEmpty(domainName))
            { return userName; }
            return domainName + @"\" + userName;
        }

        internal static string RemoveDomainFromUserName(string userName)
        {
            if (!string.IsNullOrWhiteSpace(userName))
            {
                int indexOfQualifier = userName.IndexOf('\\');
                // "CORP\alice" removes five characters and returns "alice". Names that start with
                // a backslash or have none come back as given.
                if (indexOfQualifier > 0)
                { return userName.Remove(0, indexOfQualifier + 1); }
            }
            return userName;
        }
    }
}
