/*
 * Finds a certificate in the local machine's personal store by matching its hash, taking the hash
 * either as bytes or as a string parsed to bytes.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Utilities.Formatting;

namespace VideoOS.Common.Integration
{
    public static class CertificateLoader
    {
        public static X509Certificate2 LoadCertificateByHashString(string certificateHash)
        {
            X509Certificate2 certificate = null;
            try
            {
                // A null string throws inside the try and, because ArgumentNullException derives
                // from ArgumentException, is caught and turned into a null result, as is any
                // ArgumentException from parsing.
                if (certificateHash == null)
                {
                    throw new ArgumentNullException(nameof(certificateHash));
                }

                certificate = LoadCertificateByHash(certificateHash.ParseAsBytes());
            }
            catch (ArgumentException)
            {
                return null;
            }

            return certificate;
        }

        public static X509Certificate2 LoadCertificateByHash(byte[] certificateHash)
        {
            if (certificateHash == null)
            {
                throw new ArgumentNullException(nameof(certificateHash));
            }

            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);
                // Returns the first certificate whose GetCertHash bytes equal the input, or null
                // when none match.
                return store.Certificates.Cast<X509Certificate2>()
                    .FirstOrDefault(c => c.GetCertHash().SequenceEqual(certificateHash));
            }
        }
    }
}
