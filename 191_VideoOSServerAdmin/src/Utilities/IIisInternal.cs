/*
 * Declares operations on IIS sites, certificates and app pools, so callers can work through an
 * interface rather than a concrete class. Certificate binding methods are keyed by HTTPS port.
 * Site binding, physical path and HTTP port lookups take a website ID string. Both app pool
 * methods return an AppPoolState.
 */
using System.DirectoryServices;
using Microsoft.Web.Administration;

namespace VideoOS.Server.Admin.Utilities
{
    public interface IIisInternal {
        void Iis7DeleteSslCertificateBindings(int httpsPort);
        void DeleteSecureBindings(string websiteId);
        void SetSecureBindings(string websiteId, int httpsPort);
        HttpsBindingInformation CheckSecureBindingsAndGetHttpsPort(string websiteId);
        void IisControlledReset();
        SslCertificateBindingInformation GetCertificateBinding(int httpsPort);
        void AddSslCertificate(int httpsPort, string certificateHash);
        string CreateSelfSignedCertificateIfNeeded();
        string GetPhysicalPath(string websiteId, string path);
        HttpBindingInformation GetHttpPort(string websiteId);
        AppPoolState RecycleAppPool(string appPoolName);
        AppPoolState GetAppPoolState(string appPoolName);
        void Control(IisAction action);
    }
}
