/*
 * Signs and verifies whole XML documents with enveloped XML-DSig signatures under one RSA key
 * loaded from its XML form. Each operation rebuilds a fresh algorithm from the exported private or
 * public key XML, so signing needs key XML that includes the private parameters, while
 * verification uses only the public part. SignXmlDocument replaces any existing signature and
 * appends the new one to the root element. VerifyXmlDocument reports failure by throwing
 * SecurityException instead of returning a status.
 */
namespace VideoOS.Utilities.Cryptography
{
    using System.Security;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;
    using System.Xml;

    public sealed class XmlSignatureHelper
    {
        private AsymmetricAlgorithm rsaAlgorithm;

        public XmlSignatureHelper(string rsaKeyXml)
        {
            rsaAlgorithm = AsymmetricAlgorithm.Create("RSA");
            rsaAlgorithm.FromXmlString(rsaKeyXml);
        }

        public string PrivateRSAKeyXml
        {
            // Exporting private parameters throws a CryptographicException when only a public key
            // was loaded, so a helper built from a public key can verify but not sign.
            get { return rsaAlgorithm.ToXmlString(true); }
        }

        public string PublicRSAKeyXml
        {
            get { return rsaAlgorithm.ToXmlString(false); }
        }

        private AsymmetricAlgorithm GetPrivateKeyAlgorithm()
        {
            AsymmetricAlgorithm algorithm = AsymmetricAlgorithm.Create("RSA");
            algorithm.FromXmlString(PrivateRSAKeyXml);
            return algorithm;
        }

        private AsymmetricAlgorithm GetPublicKeyAlgorithm()
        {
            AsymmetricAlgorithm algorithm = AsymmetricAlgorithm.Create("RSA");
            algorithm.FromXmlString(PublicRSAKeyXml);
            return algorithm;
        }

        private RSACryptoServiceProvider GetPrivateKeyProvider()
        {
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            provider.FromXmlString(PrivateRSAKeyXml);
            return provider;
        }

        private RSACryptoServiceProvider GetPublicKeyProvider()
        {
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            provider.FromXmlString(PublicRSAKeyXml);
            return provider;
        }

        public string SignXmlString(string inputXml)
        {
            XmlDocument document = new XmlDocument();
            // A null resolver keeps LoadXml from fetching external DTDs or entities.
            document.XmlResolver = null;
            document.LoadXml(inputXml);
            SignXmlDocument(document);
            return document.OuterXml;
        }

        public void SignXmlDocument(XmlDocument xmldoc)
        {
            AsymmetricAlgorithm key = GetPrivateKeyAlgorithm();

            // Drop any existing signature before signing again
            try
            {
                // With no existing signature the indexer returns null, and the resulting exception
                // is swallowed so signing goes ahead. Only the first signature element is removed.
                XmlNode oldSignature = xmldoc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];
                oldSignature.ParentNode.RemoveChild(oldSignature);
            }
            catch
            {
            }

            SignedXml signedXml = new SignedXml(xmldoc);
            signedXml.SigningKey = key;
            signedXml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";

            // An empty URI references the whole document, and the enveloped transform excludes the
            // signature element itself, so appending it afterwards doesn't change the signed
            // content.
            Reference reference = new Reference("");
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(false));
            signedXml.AddReference(reference);

            signedXml.ComputeSignature();
            XmlElement signatureElement = signedXml.GetXml();
            xmldoc.DocumentElement.AppendChild(signatureElement);
        }

        public void VerifyXmlString(string inputXml)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(inputXml);
            VerifyXmlDocument(document);
        }

        public void VerifyXmlDocument(XmlDocument xmldoc)
        {
            AsymmetricAlgorithm key = GetPublicKeyAlgorithm();
            SignedXml signedXml = new SignedXml(xmldoc);

            try
            {
                // Only the first signature element is checked. If none is found, or it fails to
                // load, a SecurityException is thrown.
                XmlNode signatureNode = xmldoc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];
                signedXml.LoadXml((XmlElement)signatureNode);
            }
            catch
            {
                throw new SecurityException("Error: no signature found.");
            }

            if (!signedXml.CheckSignature(key))
            {
                throw new SecurityException("FAILED: Signature invalid.");
            }
        }
    }
}
