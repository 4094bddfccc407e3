/*
 * Immutable holder for three server addresses set through the constructor; the parameterless
 * constructor leaves all three null because the properties have no setters.
 */
using System;

namespace VideoOS.Installer.Common
{
    public class ManagementServerInfo
    {
        public ManagementServerInfo()
        {
        }

        public ManagementServerInfo(Uri idpAddress, Uri httpAddress, Uri httpsAddress)
        {
            IDPAddress = idpAddress;
            HttpAddress = httpAddress;
            HttpsAddress = httpsAddress;
        }

        public Uri IDPAddress { get; }

        public Uri HttpAddress { get; }

        public Uri HttpsAddress { get; }
    }
}
