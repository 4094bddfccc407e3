/*
 * Finds certificates in a sequence by thumbprint, using ordinal case-insensitive comparison, so
 * "AB12" matches "ab12". Contains reports whether any certificate matches, and FirstOrDefault
 * returns the first match or null.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public static class CertificateCollectionExtension
    {
        public static bool Contains(this IEnumerable<ICertificate> collection, string thumbprint)
        {
            return collection.Any(x => AreEqual(x.Thumbprint, thumbprint));
        }

        public static ICertificate FirstOrDefault(this IEnumerable<ICertificate> collection, string thumbprint)
        {
            return collection.FirstOrDefault(x => AreEqual(x.Thumbprint, thumbprint));
        }

        /// <summary>
        /// Two null thumbprints compare equal, while a null and a non-null one never do.
        /// </summary>
        private static bool AreEqual(string thumbprintA, string thumbprintB)
        {
            return string.Compare(thumbprintA, thumbprintB, System.StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
