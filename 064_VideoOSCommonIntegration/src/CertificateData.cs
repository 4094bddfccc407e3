/*
 * Captures a snapshot of an X509Certificate2's descriptive fields, such as names, subject,
 * thumbprint, hash, validity window, private-key presence and enhanced key usages, together with
 * the certificate itself. The public constructor reads each value from the certificate and passes
 * them to the internal constructor. The internal constructor checks for null and stores the values
 * in read-only properties, so later reads never go back to the certificate.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Common.Integration.Internal;

namespace VideoOS.Common.Integration
{
    [DebuggerDisplay("CertificateData, Subject: {Subject}, FriendlyName: {FriendlyName}")]
    public class CertificateData
    {
        /// <summary>
        /// Each argument uses ?. so that a null certificate reaches the internal constructor's null
        /// check and surfaces as ArgumentNullException rather than NullReferenceException; the
        /// MinValue and MaxValue fallbacks are therefore only taken on a path that throws.
        /// </summary>
        public CertificateData(X509Certificate2 certificate)
            : this(certificate, certificate?.FriendlyName, certificate?.GetNameInfo(X509NameType.SimpleName, false),
                   certificate?.Subject, certificate?.HasPrivateKey ?? false, certificate?.Thumbprint,
                   certificate?.GetCertHash(), certificate?.NotBefore ?? DateTime.MinValue,
                   certificate?.NotAfter ?? DateTime.MaxValue, certificate?.GetEnhancedKeyUsages())
        {
        }

        internal CertificateData(X509Certificate2 certificate,
                                 string friendlyName,
                                 string simpleSubjectName,
                                 string subject,
                                 bool hasPrivateKey,
                                 string thumbprint,
                                 byte[] certificateHash,
                                 DateTime notBefore,
                                 DateTime notAfter,
                                 System.Collections.Generic.IEnumerable<EnhancedKeyUsage> enhancedKeyUsages)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            Certificate = certificate;
            FriendlyName = friendlyName;
            Subject = subject;
            HasPrivateKey = hasPrivateKey;
            SimpleSubjectName = simpleSubjectName;
            NotBefore = notBefore;
            NotAfter = notAfter;

            Thumbprint = thumbprint;
            CertificateHash = certificateHash;
            // ToList copies the usages into a new list, so the collection does not follow later
            // changes to the source sequence; a null sequence makes ToList throw.
            EnhancedKeyUsages = new Collection<EnhancedKeyUsage>(enhancedKeyUsages.ToList());
        }

        public DateTime NotBefore { get; }

        public DateTime NotAfter { get; }

        public string FriendlyName { get; }

        public string SimpleSubjectName { get; }

        public string Subject { get; }

        public string Thumbprint { get; }

        public byte[] CertificateHash { get; }

        public bool HasPrivateKey { get; }

        public Collection<EnhancedKeyUsage> EnhancedKeyUsages { get; }

        public X509Certificate2 Certificate { get; }
    }
}
