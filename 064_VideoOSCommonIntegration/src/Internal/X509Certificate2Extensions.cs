using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Common.Integration.Internal
{
    /// <summary>
    /// Provides extension methods for <see cref="X509Certificate2"/> objects.
    /// </summary>
    public static class X509Certificate2Extensions
    {
        /// <summary>
        /// Gets the <see cref="EnhancedKeyUsage"/> flags included in this certificate with a
        /// marked Enhanced Key Usages extension.
        /// </summary>
        /// <param name="certificate">Certificate we extract Enhanced Key Usages from</param>
        /// <returns>A collection of <see cref="EnhancedKeyUsage"/> flags.</returns>
        public static IEnumerable<EnhancedKeyUsage> GetEnhancedKeyUsages(this X509Certificate2 certificate)
        {
            // A null certificate is rejected up front, because Extensions is read below.
            if (certificate == null)
            {
                throw new System.ArgumentNullException(nameof(certificate));
            }

            // A set, so a usage listed more than once in the extension is reported only once.
            var keyUsages = new HashSet<EnhancedKeyUsage>();

            // Enhanced Key Usages extension is an extension, enumerate all extensions on the supplied X509Certificate2
            foreach (X509Extension extension in certificate.Extensions)
            {
                // The OID is matched by ordinal string comparison, so only the exact dotted form
                // counts.
                if (string.Equals(extension.Oid.Value, WellKnownOidValues.EnhancedKeyUsage, System.StringComparison.Ordinal))
                {
                    // The cast is not checked. It assumes an extension carrying this OID is always
                    // materialized as an X509EnhancedKeyUsageExtension.
                    X509EnhancedKeyUsageExtension enhancedKeyUsages = (X509EnhancedKeyUsageExtension)extension;

                    // Get the enhanced key usages
                    foreach (Oid oidUse in enhancedKeyUsages.EnhancedKeyUsages)
                    {
                        // Only server and client authentication are mapped. Any other purpose OID
                        // is skipped without error.
                        switch (oidUse.Value)
                        {
                            case WellKnownOidValues.ServerAuthentication:
                                keyUsages.Add(EnhancedKeyUsage.ServerAuthentication);
                                break;
                            case WellKnownOidValues.ClientAuthentication:
                                keyUsages.Add(EnhancedKeyUsage.ClientAuthentication);
                                break;
                        }
                    }
                    // There can only be a single enhanced key usage extension in a certificate:
                    // https://tools.ietf.org/html/rfc5280#section-4.1.2.9
                    break;
                }
            }

            // An empty set comes back when the certificate has no usage extension or lists neither
            // known purpose.
            return keyUsages;
        }

        /// <summary>
        /// Dotted OID strings compared against Oid.Value, so they must stay in plain numeric form.
        /// </summary>
        private static class WellKnownOidValues
        {
            /// <summary>
            /// Canonical name: id-ce-extKeyUsage
            /// Canonical name: OID.2.5.29.37
            /// </summary>
            public const string EnhancedKeyUsage = "2.5.29.37";

            /// <summary>
            /// Canonical name: OID.1.3.6.1.5.5.7.3.1
            /// </summary>
            public const string ServerAuthentication = "1.3.6.1.5.5.7.3.1";

            /// <summary>
            /// Canonical name: OID.1.3.6.1.5.5.7.3.2
            /// </summary>
            public const string ClientAuthentication = "1.3.6.1.5.5.7.3.2";
        }
    }
}
