using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class that holds the certificate data that has been selected for a certificate group
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class SelectedCertificate : ExtensibleDataObject, ICertificate
    {
        /// <summary>
        /// The friendly name of the certificate
        /// </summary>
        [DataMember(Order = 0)]
        public string FriendlyName { get; set; }

        /// <summary>
        /// Name of certificate issuer
        /// </summary>
        [DataMember(Order = 1)]
        public string IssuerName { get; set; }
        
        /// <summary>
        /// Subject name of certificate
        /// </summary>
        [DataMember(Order = 2)]
        public string Subject { get; set; }
        
        /// <summary>
        /// Indicates if the certificate has a private key
        /// </summary>
        [DataMember(Order = 3)]
        public bool HasPrivateKey { get; set; }
        
        /// <summary>
        /// Subject name of certificate
        /// </summary>
        [DataMember(Order = 4)]
        public string SubjectName { get; set; }
        
        /// <summary>
        /// Start date of when the certificate is valid
        /// </summary>
        [DataMember(Order = 5)]
        public DateTime ValidFrom { get; set; }
        
        /// <summary>
        /// End date of when the certificate is valid
        /// </summary>
        [DataMember(Order = 6)]
        public DateTime ValidUntil { get; set; }
        
        /// <summary>
        /// The thumbprint of the certificate
        /// </summary>
        [DataMember(Order = 7)]
        public string Thumbprint { get; set; } 

        /// <summary>
        /// Indicates if the certificate is a valid root ca certificate
        /// </summary>
        [DataMember(Order = 8)]
        public bool CertificateAuthority { get; set; } 

        /// <summary>
        /// Indicates if the certificate can be used for server authentication
        /// </summary>
        [DataMember(Order = 9)]
        public bool ServerAuthentication { get; set; }
        
        /// <summary>
        /// Indicates if the certificate can be used for client authentication
        /// </summary>
        [DataMember(Order = 10)]
        public bool ClientAuthentication { get; set; }

        /// <summary>
        /// Always null; this type keeps only the stored certificate fields, so a caller needing the
        /// actual certificate must obtain it elsewhere, for example by Thumbprint.
        /// </summary>
        public X509Certificate2 X509Certificate => null;
    }
}
