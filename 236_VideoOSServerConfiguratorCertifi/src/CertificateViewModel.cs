/*
 * Wraps a certificate for a group's certificate list, or null for the "no certificate" entry. It
 * gives a display name and makes two entries equal when their thumbprints match, ignoring case.
 */
using VideoOS.ServerConfigurator.CertificateConfigurator.UI.Properties;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    /// <summary>
    /// A certificate in a group's list; a null certificate is the "no certificate" entry. Two view
    /// models are equal when their thumbprints are.
    /// </summary>
    public class CertificateViewModel
    {
        public CertificateViewModel(ICertificate certificate)
        {
            Certificate = certificate;
        }

        public ICertificate Certificate { get; }

        public string Thumbprint => Certificate?.Thumbprint;

        public string DisplayName => Certificate == null
            ? Resources.CertificateView_NoCertificateSelected
            : string.IsNullOrEmpty(Certificate.FriendlyName) ? Certificate.Subject : Certificate.FriendlyName;

        public override bool Equals(object obj)
        {
            // Two "no certificate" entries are equal, because both thumbprints are null and
            // string.Equals treats two nulls as equal.
            return obj is CertificateViewModel other && string.Equals(Thumbprint, other.Thumbprint, System.StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            // Upper-casing keeps the hash the same for thumbprints that differ only in case,
            // matching Equals; a null thumbprint hashes to 0.
            return Thumbprint?.ToUpperInvariant().GetHashCode() ?? 0;
        }

        /// <summary>
        /// Calls the static object.Equals, so two null references are equal, and a null reference
        /// never equals an instance, not even the "no certificate" entry.
        /// </summary>
        public static bool operator ==(CertificateViewModel left, CertificateViewModel right) => Equals(left, right);

        public static bool operator !=(CertificateViewModel left, CertificateViewModel right) => !Equals(left, right);

        public override string ToString() => DisplayName;
    }
}
