using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.Mobile.Helpers.Certificates
{
    /// <summary>
    /// The HTTP.sys SSL bindings of the mobile server's ports, as the port change steps use them.
    /// </summary>
    public interface ICertificateUtils
    {
        X509Certificate2 TryFindCertificateByPort(int port);

        string GetSslCertificateHashBindedOnPort(string ipAddress, string port);

        bool TryBindCertificateToPort(string ipAddress, string port, string certificateThumbprint, string applicationId, out string error);

        bool TryUnbindCertificateFromPort(string ipAddress, string port, string applicationId, out string error);
    }

    /// <summary>
    /// <see cref="ICertificateUtils"/> over the HTTP.sys configuration of VideoOS.Utilities.Windows.Http.
    /// </summary>
    public class CertificateUtilsWrapper : ICertificateUtils
    {
        /// <summary>The certificate bound on all addresses at the port, from the local machine's store; null if none.</summary>
        public X509Certificate2 TryFindCertificateByPort(int port)
        {
            var hash = GetSslCertificateHashBindedOnPort(IPAddress.Any.ToString(), port.ToString());
            if (string.IsNullOrEmpty(hash))
            {
                return null;
            }
            return Certificate.TryFindCertificateByHash(StoreName.My, StoreLocation.LocalMachine, hash);
        }

        public string GetSslCertificateHashBindedOnPort(string ipAddress, string port)
        {
            var address = IPAddress.Parse(ipAddress);
            var portNumber = ushort.Parse(port);
            var binding = HttpConfigFactory.Instance.CreateConfigReader().ReadSslConfigurations()
                .FirstOrDefault(c => c.Address.Equals(address) && c.Port == portNumber);
            return binding == null ? null : BitConverter.ToString(binding.GetCertificateHash()).Replace("-", "");
        }

        public bool TryBindCertificateToPort(string ipAddress, string port, string certificateThumbprint, string applicationId, out string error)
        {
            try
            {
                var configuration = SslConfigurationFactory.Instance.GetDefaultConfigurationFromCertificate(
                    IPAddress.Parse(ipAddress), ushort.Parse(port), Guid.Parse(applicationId), StoreName.My, certificateThumbprint);
                HttpConfigFactory.Instance.CreateConfig().EnforceSslConfiguration(configuration);
                error = null;
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        public bool TryUnbindCertificateFromPort(string ipAddress, string port, string applicationId, out string error)
        {
            try
            {
                HttpConfigFactory.Instance.CreateConfig().DeleteSslConfiguration(IPAddress.Parse(ipAddress), ushort.Parse(port));
                error = null;
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }
    }

    /// <summary>The certificate bindings and store look-ups that the installer (106) calls without an instance.</summary>
    public static class Certificate
    {
        public static string GetSslCertificateHashBindedOnPort(string ipAddress, string port)
        {
            return new CertificateUtilsWrapper().GetSslCertificateHashBindedOnPort(ipAddress, port);
        }

        /// <summary>The certificate with this thumbprint in the store; null if none.</summary>
        public static X509Certificate2 TryFindCertificateByHash(StoreName storeName, StoreLocation storeLocation, string hash)
        {
            var store = new X509Store(storeName, storeLocation);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                var found = store.Certificates.Find(X509FindType.FindByThumbprint, hash, false);
                return found.Count > 0 ? found[0] : null;
            }
            finally
            {
                store.Close();
            }
        }
    }
}
