/*
 * Contract for publishing a certificate's public key, found by find type and value, to a
 * management server.
 */
namespace VideoOS.LogServer.Registrars
{
    using System;
    using System.Security.Cryptography.X509Certificates;

    public interface ICustomDataUpdater
    {
        void UpdatePublicKeyInRegisteredServices(Uri managementServerUri, X509FindType findType, string findValue);
    }
}
