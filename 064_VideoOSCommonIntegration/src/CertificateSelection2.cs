/*
 * Represents a chosen certificate by its hash bytes alone, with an empty hash meaning no
 * certificate is chosen. Factory methods build a selection from a certificate, a CertificateData,
 * raw bytes or a parsed string, and empty bytes or an empty string map to the shared NoSelection
 * instance. Equality and hashing compare the byte contents, so two separately built selections
 * with the same hash are equal. ToXml and FromXml convert a selection to and from a small XML
 * document with a CertificateHash element under a CertificateSelection2 root.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Newtonsoft.Json;
using VideoOS.Utilities.Formatting;

namespace VideoOS.Common.Integration
{
    public class CertificateSelection2
    {
        public static CertificateSelection2 FromCertificate(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            return new CertificateSelection2 { CertificateHash = certificate.GetCertHash() };
        }

        public static CertificateSelection2 FromCertificateData(CertificateData certificateData)
        {
            if (certificateData == null)
            {
                throw new ArgumentNullException(nameof(certificateData));
            }

            // Copies the hash so the selection does not share the array held by the
            // CertificateData.
            var hash = new byte[certificateData.CertificateHash.Length];
            Buffer.BlockCopy(certificateData.CertificateHash, 0, hash, 0, hash.Length);
            return new CertificateSelection2 { CertificateHash = hash };
        }

        public static CertificateSelection2 FromCertificateHash(byte[] certificateHash)
        {
            if (certificateHash == null)
            {
                throw new ArgumentNullException(nameof(certificateHash));
            }

            // An empty array returns NoSelection; a non-empty one is stored as given, without a
            // copy, so later changes to the caller's array show through.
            if (certificateHash.Length == 0)
            {
                return NoSelection;
            }

            return new CertificateSelection2 { CertificateHash = certificateHash };
        }

        public static CertificateSelection2 FromCertificateHashString(string certificateHash)
        {
            if (certificateHash == null)
            {
                throw new ArgumentNullException(nameof(certificateHash));
            }

            // Only the empty string reaches this check, since null was rejected above.
            if (string.IsNullOrEmpty(certificateHash))
            {
                return NoSelection;
            }

            return new CertificateSelection2 { CertificateHash = certificateHash.ParseAsBytes() };
        }

        public CertificateSelection2()
        {
            CertificateHash = new byte[0];
        }


        public byte[] CertificateHash { get; private set; }

        /// <summary>
        /// Equal to any selection built by the parameterless constructor, since both hold an empty
        /// hash.
        /// </summary>
        public static CertificateSelection2 NoSelection { get; } = new CertificateSelection2 { CertificateHash = new byte[0] };

        public override int GetHashCode()
        {
            // Folds each byte in order: for hash {1, 2} it goes 3 → (3*397)^1 = 1190 →
            // (1190*397)^2 = 472428; overflow wraps in the default unchecked context, and an empty
            // hash gives 3.
            int hashCode = 3;
            foreach (byte certKeyByte in CertificateHash)
            {
                hashCode = (hashCode * 397) ^ certKeyByte.GetHashCode();
            }

            return hashCode;
        }

        public static bool operator ==(CertificateSelection2 left, CertificateSelection2 right)
        {
            // The static object.Equals handles null on either side and otherwise calls the sealed
            // Equals(object) override.
            return Equals(left, right);
        }

        public static bool operator !=(CertificateSelection2 left, CertificateSelection2 right)
        {
            return !(left == right);
        }

        public bool Equals(CertificateSelection2 other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return CertificateHash.SequenceEqual(other.CertificateHash);
        }

        public sealed override bool Equals(object obj)
        {
            var certificateSelection = obj as CertificateSelection2;
            if (certificateSelection is null)
            {
                return false;
            }
            return Equals(certificateSelection);
        }

        public CertificateSelection2 Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same CertificateHash array
            // instance.
            return (CertificateSelection2)MemberwiseClone();
        }

        public string ToXml()
        {
            var result = new StringBuilder();
            var xws = new XmlWriterSettings()
            {
                OmitXmlDeclaration = true,
                NewLineHandling = NewLineHandling.None
            };

            // With OmitXmlDeclaration set, no XML declaration is written even though
            // WriteStartDocument is called.
            using (XmlWriter xw = XmlWriter.Create(result, xws))
            {
                xw.WriteStartDocument(true);
                xw.WriteStartElement("CertificateSelection2");
                xw.WriteElementString("CertificateHash", CertificateHash.AsString());
                xw.WriteEndElement();
                xw.WriteEndDocument();
            }

            return result.ToString();
        }

        public static CertificateSelection2 FromXml(string xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException(nameof(xml));
            }

            if (string.IsNullOrEmpty(xml))
            {
                throw new ArgumentException("Xml cannot be empty.", nameof(xml));
            }

            var certificateSelection = new CertificateSelection2();
            var settings = new XmlReaderSettings
            {
                IgnoreWhitespace = true,
                IgnoreComments = true
            };
            using (var textReader = new StringReader(xml))
            using (XmlReader reader = XmlReader.Create(textReader, settings))
            {
                // The XPath is relative to the document root, so the root element must be
                // CertificateSelection2; any other root, or a missing child, raises
                // ArgumentException.
                var xpathDoc = new XPathDocument(reader);
                var docNav = xpathDoc.CreateNavigator();

                string elementName = "CertificateSelection2/CertificateHash";
                XPathNavigator nav = docNav.SelectSingleNode(elementName);
                if (nav is null)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Missing element '{0}'.", elementName),
                        nameof(xml));
                }
                // The parsed bytes go into a new instance rather than NoSelection, though an empty
                // result would still compare equal to it.
                certificateSelection.CertificateHash = nav.InnerXml.ParseAsBytes();
            }

            return certificateSelection;
        }
    }
}
