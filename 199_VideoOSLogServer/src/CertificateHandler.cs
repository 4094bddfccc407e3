using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.LogServer
{
    /// <summary>
    /// The log server's own certificate in the machine's personal store, issued to and by its name
    /// (the registrars find it by that issuer name); made self-signed when it is not there.
    /// </summary>
    internal class CertificateHandler
    {
        private readonly string _certificateName;

        public CertificateHandler(string certificateName)
        {
            _certificateName = certificateName ?? throw new ArgumentNullException(nameof(certificateName));
        }

        public X509Certificate2 Certificate { get; private set; }

        public void CreateCertificateIfNeeded()
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadWrite);
                Certificate = store.Certificates.Find(X509FindType.FindByIssuerName, _certificateName, false)
                    .OfType<X509Certificate2>().FirstOrDefault();
                if (Certificate != null)
                {
                    return;
                }

                using (var rsa = RSA.Create(2048))
                {
                    var request = new CertificateRequest("CN=" + _certificateName, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    using (var selfSigned = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(10)))
                    {
                        // Through PFX, so that the private key is kept with the stored certificate.
                        Certificate = new X509Certificate2(selfSigned.Export(X509ContentType.Pfx), (string)null,
                            X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
                    }
                }

                store.Add(Certificate);
            }
        }
    }
}
