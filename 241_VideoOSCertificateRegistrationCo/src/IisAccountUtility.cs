/*
 * Finds the Windows account name that an IIS application pool runs as, reading the pool through
 * ServerManager. Built-in identities are translated from their well-known SIDs to account names.
 * The pool identity becomes the virtual IIS AppPool account. A specific user is passed through,
 * adjusted on machines that are not in a domain.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Microsoft.Web.Administration;

namespace VideoOS.CertificateRegistration.Common
{
    public class IisAccountUtility : IIisAccountUtility
    {
        public string GetAccountUser(string appPoolName)
        {
            var sm = new ServerManager();
            var pool = sm.ApplicationPools[appPoolName];

            return GetAccountUser(pool);
        }

        private string GetAccountUser(ApplicationPool appPool)
        {
            var identityType = appPool.ProcessModel.IdentityType;

            switch (identityType)
            {
                case ProcessModelIdentityType.LocalSystem:
                    return AccountUserfromSidType(WellKnownSidType.LocalSystemSid);
                case ProcessModelIdentityType.LocalService:
                    return AccountUserfromSidType(WellKnownSidType.LocalServiceSid);
                case ProcessModelIdentityType.NetworkService:
                    return AccountUserfromSidType(WellKnownSidType.NetworkServiceSid);
                case ProcessModelIdentityType.SpecificUser:
                    return AccountUserfromDomainOrWorkgroup(appPool.ProcessModel.UserName);
                case ProcessModelIdentityType.ApplicationPoolIdentity:
                    // Virtual account named after the pool: pool "Api" gives IIS AppPool\Api.
                    return "IIS AppPool\\" + appPool.Name;
                default:
                    throw new ArgumentOutOfRangeException(nameof(identityType), identityType, "Unexpected value");
            }
        }


        private string AccountUserfromSidType(WellKnownSidType localSystemSid)
        {
            // The name comes from Translate, so it is whatever the system reports for that SID
            // rather than a fixed string.
            return new SecurityIdentifier(localSystemSid, null).Translate(typeof(NTAccount)).Value;
        }

        private string AccountUserfromDomainOrWorkgroup(string userName)
        {
            var user = userName;
            var ipProperties = IPGlobalProperties.GetIPGlobalProperties();

            // On a machine with no DNS domain, the prefix before the backslash is replaced by the
            // host name, so WORKGROUP\bob becomes HOST\bob. Names without a backslash, and all
            // names on domain-joined machines, are returned unchanged.
            if (string.IsNullOrEmpty(ipProperties.DomainName))
            {
                var netbiosDomain = userName.Split('\\');
                if (netbiosDomain.Length > 1)
                {
                    user = ipProperties.HostName + "\\" + netbiosDomain[1];
                }
            }

            return user;
        }
    }
}
