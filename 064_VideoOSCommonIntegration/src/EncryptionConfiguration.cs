/*
 * Holds an enabled flag and a certificate hash string, both set once by the constructor.
 */
namespace VideoOS.Common.Integration
{
    public class EncryptionConfiguration : IEncryptionConfiguration
    {
        public EncryptionConfiguration(bool enabled, string certificateHash)
        {
            Enabled = enabled;
            CertificateHash = certificateHash;
        }

        public bool Enabled { get; private set; }

        public string CertificateHash { get; private set; }
    }
}
