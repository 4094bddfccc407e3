/*
 * Reads every certificate from a store that must already exist and wraps each one in a
 * CertificateData. The result is copied into an array so the wrappers are built before the store
 * is closed.
 */
namespace VideoOS.Common.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using VideoOS.Common.Integration;

    internal class CertificateSelectionControlModel : ICertificateSelectionControlModel
    {
        public IEnumerable<CertificateData> GetCertificates(StoreName storeName, StoreLocation storeLocation)
        {
            using (var store = new X509Store(storeName, storeLocation))
            {
                store.Open(OpenFlags.OpenExistingOnly);
                return store.Certificates.Cast<X509Certificate2>().Select(i => new CertificateData(i)).ToArray();
            }
        }
    }
}
