/*
 * Wraps an X509Certificate2 and exposes its names, validity dates, thumbprint and private-key flag
 * by reading them straight from the wrapped object. It also derives three flags from the
 * certificate's extensions: certificate authority from basic constraints, and server and client
 * authentication from enhanced key usage. FindExtension looks each extension up by OID. Each flag
 * is computed on first read and then cached in a nullable field, so later reads skip the extension
 * scan.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.CertificateUtilities
{
    [ExcludeFromCodeCoverage]
    internal class Certificate : ICertificate
    {
        /// <summary>
        /// The OIDs are matched as exact dotted strings against each extension's Oid.Value.
        /// </summary>
        private static class WellKnownOidValues
        {
            public const string BasicConstraints = "2.5.29.19";
            public const string EnhancedKeyUsage = "2.5.29.37";
            public const string ServerAuthentication = "1.3.6.1.5.5.7.3.1";
            public const string ClientAuthentication = "1.3.6.1.5.5.7.3.2";
        }

        private readonly X509Certificate2 _source;
        private bool? _certificateAuthority;
        private bool? _serverAuthentication;
        private bool? _clientAuthenitcation;

        public Certificate(X509Certificate2 source)
        {
            _source = source;
        }

        public string FriendlyName { get { return _source.FriendlyName; } }
        public string IssuerName { get { return _source.IssuerName.Name; } }
        public string Subject { get { return _source.Subject; } }
        public bool HasPrivateKey { get { return _source.HasPrivateKey; } }
        public string SubjectName { get { return _source.SubjectName.Name; } }
        public DateTime ValidFrom { get { return _source.NotBefore; } }
        public DateTime ValidUntil { get { return _source.NotAfter; } }
        public string Thumbprint { get { return _source.Thumbprint; } }


        /// <summary>
        /// The first read finds the field null, so it computes the value, stores it and returns it.
        /// After that, the stored value is returned directly.
        /// </summary>
        public bool CertificateAuthority { get { return _certificateAuthority ?? (_certificateAuthority = GetCertificateAuthority()).Value; } }
        public bool ServerAuthentication { get { return _serverAuthentication ?? (_serverAuthentication = GetEnhancedKeyUsage(WellKnownOidValues.ServerAuthentication)).Value; } }
        public bool ClientAuthentication { get { return _clientAuthenitcation ?? (_clientAuthenitcation = GetEnhancedKeyUsage(WellKnownOidValues.ClientAuthentication)).Value; } }

        public X509Certificate2 X509Certificate { get { return _source; } }

        
        private bool GetEnhancedKeyUsage(string keyUsage)
        {
            var enhancedKeyUsage = FindExtension(_source.Extensions, WellKnownOidValues.EnhancedKeyUsage);
            // A certificate with no enhanced key usage extension reports false for both usages.
            // The OidCollection string indexer returns null when no OID in the list matches, which
            // also yields false.
            return enhancedKeyUsage != null && ((X509EnhancedKeyUsageExtension)enhancedKeyUsage).EnhancedKeyUsages[keyUsage] != null;

        }
        private bool GetCertificateAuthority()
        {
            var basicConstraints = FindExtension(_source.Extensions, WellKnownOidValues.BasicConstraints);
            // A missing basic constraints extension means the certificate is not treated as a
            // certificate authority.
            return basicConstraints != null && ((X509BasicConstraintsExtension)basicConstraints).CertificateAuthority;
        }

        private static X509Extension FindExtension(X509ExtensionCollection extensions, string oidValue)
        {
            // The first extension with a matching OID wins. The result is null when none matches.
            return extensions.Cast<X509Extension>().FirstOrDefault(x => x.Oid.Value == oidValue);
        }

    }
}
