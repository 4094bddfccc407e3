/*
 * Filters certificate data down to those usable as a server certificate: currently valid, holding
 * a private key and listing server authentication among their enhanced key usages.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration
{
    public static class CertificateSelector
    {
        public static IEnumerable<CertificateData> FilterServerValidCertificates(
            this IEnumerable<CertificateData> certificates)
        {
            foreach (var certificate in certificates)
            {
                // Runs lazily, so the clock is read when each item is enumerated; a certificate
                // starting exactly now passes, and one expiring exactly now is dropped.
                if (certificate.NotBefore.ToUniversalTime() > DateTime.UtcNow)
                {
                    continue;
                }

                if (certificate.NotAfter.ToUniversalTime() <= DateTime.UtcNow)
                {
                    continue;
                }

                if (!certificate.HasPrivateKey)
                {
                    continue;
                }

                if (!certificate.EnhancedKeyUsages.Contains(EnhancedKeyUsage.ServerAuthentication))
                {
                    continue;
                }

                yield return certificate;
            }
        }
    }
}
