/*
 * Signs and verifies whole XML documents with an enveloped XML-DSig signature, using one RSA or
 * DSA key that is generated or loaded from key XML. Each sign or verify call builds a fresh
 * algorithm object from the held key's private or public XML, so signing needs private parameters
 * and verifying needs only public ones. Signing removes the first existing signature and signs the
 * whole document with C14N canonicalization and an optional signature method URI. The signature is
 * then appended to the root. Verifying checks the first signature found against this instance's
 * own public key and throws SecurityException when it is missing or does not match. Nested
 * SignatureDescription classes add RSA with SHA-384 and SHA-512.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security;
using System.Xml;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// This class provides methods to generate and verify xml signature.
    /// </summary>
    public sealed class XmlSignatureHelper
    {
        /// <summary>
        /// The held key, which is never replaced after construction.
        /// </summary>
        private AsymmetricAlgorithm algorithmFactory;
        /// <summary>
        /// Null makes SignedXml keep its default signature method for the key type.
        /// </summary>
        private string signatureMethod;

        /// <summary>
        /// Gets the key size of this instance.
        /// </summary>
        public int KeySize
        {
            get
            {
                // Reports the size of the generated or loaded key, for example 2048 after
                // RSA.Create(2048).
                return this.algorithmFactory.KeySize;
            }
        }

        /// <summary>
        /// Gets the signature method of this instance.
        /// </summary>
        public string SignatureMethod
        {
            get
            {
                return this.signatureMethod;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSignatureHelper"/> class that generates a new private/public key and can create/verify signatures.
        /// </summary>
        /// <param name="algorithm">The algorithm of the created asymmetric key.</param>
        public XmlSignatureHelper(AsymmetricAlgorithms algorithm)
            : this(algorithm, 0, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSignatureHelper"/> class that generates a new private/public key and can create/verify signatures.
        /// </summary>
        /// <param name="algorithm">The algorithm of the created asymmetric key.</param>
        /// <param name="keySize">The key size for the generated key.</param>
        /// <param name="signatureMethod">The signature method.</param>
        /// <exception cref="NotSupportedException">Thrown if wrong algorithm is sent.
        /// </exception>
        public XmlSignatureHelper(AsymmetricAlgorithms algorithm, int keySize, string signatureMethod)
        {
            switch (algorithm)
            {
                case AsymmetricAlgorithms.RSA:
                    // A keySize of zero or less means the platform default, and a size the
                    // algorithm does not accept makes Create throw.
                    this.algorithmFactory = keySize > 0 ? RSA.Create(keySize) : RSA.Create();
                    break;
                case AsymmetricAlgorithms.DSA:
                    this.algorithmFactory = keySize > 0 ? DSA.Create(keySize) : DSA.Create();
                    break;
                default:
                    throw new NotSupportedException("The specified algorithm is not supported");
            }

            this.signatureMethod = signatureMethod;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSignatureHelper"/> class that can be used to create/verify signatures based on the key xml.
        /// </summary>
        /// <param name="keyXml">The key in xml format.</param>
        /// <exception cref="NotSupportedException">Thrown if the key is not RSA or DSA format
        /// </exception>
        public XmlSignatureHelper(string keyXml)
            : this(keyXml, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlSignatureHelper"/> class that can be used to create/verify signatures based on the key xml.
        /// </summary>
        /// <param name="keyXml">The key in xml format.</param>
        /// <param name="signatureMethod">The signature method.</param>
        /// <exception cref="NotSupportedException">Thrown if the key is not RSA or DSA format.</exception>
        /// <exception cref="ArgumentException">Thrown if the public key is sent and tries to create a signature or otherwise
        /// if the private key is not sent and tries to verify the signature.
        /// </exception>
        public XmlSignatureHelper(string keyXml, string signatureMethod)
        {
            this.signatureMethod = signatureMethod;
            this.algorithmFactory = CreateAlgorithmFromXml(keyXml);
        }

        /// <summary>
        /// Gets the private key xml string.
        /// </summary>
        public string PrivateKeyXml
        {
            get
            {
                return this.algorithmFactory.ToXmlString(true);
            }
        }

        /// <summary>
        /// Gets the public key xml string.
        /// </summary>
        public string PublicKeyXml
        {
            get
            {
                return this.algorithmFactory.ToXmlString(false);
            }
        }

        private AsymmetricAlgorithm GetPrivateKeyAlgorithm()
        {
            // Round-trips through XML so that each signing gets its own algorithm object; this
            // throws when the held key has no private parameters.
            return CreateAlgorithmFromXml(this.PrivateKeyXml);
        }

        private AsymmetricAlgorithm GetPublicKeyAlgorithm()
        {
            // Exports only the public parameters, so verification never needs the private key.
            return CreateAlgorithmFromXml(this.PublicKeyXml);
        }

        private AsymmetricAlgorithm CreateAlgorithmFromXml(string keyXml)
        {
            if (keyXml == null)
            {
                throw new ArgumentNullException(nameof(keyXml));
            }

            AsymmetricAlgorithm result;
            // Uses the same substring detection as StringSignatureHelper, so RSA wins when both
            // root names appear.
            if (keyXml.Contains("<RSAKeyValue>"))
            {
                result = RSA.Create();
                result.FromXmlString(keyXml);
            }
            else if (keyXml.Contains("<DSAKeyValue>"))
            {
                result = DSA.Create();
                result.FromXmlString(keyXml);
            }
            else
            {
                throw new NotSupportedException("The asymmetric algorithm key xml is not supported.");
            }

            return result;
        }

        /// <summary>
        /// Creates a signed xml of the input xml string.
        /// </summary>
        /// <param name="inputXml">The input xml.</param>
        /// <returns>A signed xml document in string format.</returns>
        public string SignXmlString(string inputXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // LoadXml throws XmlException on malformed input before any signing happens.
            xmlDocument.LoadXml(inputXml);

            this.SignXmlDocument(xmlDocument);

            // OuterXml returns the document with the signature appended as the last child of its
            // root.
            return xmlDocument.OuterXml;
        }

        /// <summary>
        /// Signs the xml document.
        /// </summary>
        /// <param name="xmlDocument">The xml document that should be signed.</param>
        public void SignXmlDocument(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                throw new ArgumentNullException(nameof(xmlDocument));
            }

            // The key is fetched before the document changes, so a missing private key fails
            // without removing an existing signature.
            AsymmetricAlgorithm privateKeyAlgorithm = this.GetPrivateKeyAlgorithm();

            // Remove the eventual existing signature
            try
            {
                // Index 0 of an empty node list gives null, so a document without a signature
                // skips removal; only the first signature is removed, and any other error here is
                // ignored.
                XmlNode signature = xmlDocument.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];
                if (signature != null)
                {
                    signature.ParentNode.RemoveChild(signature);
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrown explicitly because the catch-all below would otherwise swallow it.
                throw;
            }
            catch
            {
            }

            // Create a SignedXml object
            SignedXml signedXml = new SignedXml(xmlDocument);

            // Add the key to the SignedXml document.
            signedXml.SigningKey = privateKeyAlgorithm;

            // CanonicalizationMethod http://www.w3.org/TR/2001/REC-xml-c14n-20010315
            signedXml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";

            // http://www.w3.org/2001/04/xmldsig-more#rsa-sha512
            if (this.signatureMethod != null)
            {
                // A URI not registered with CryptoConfig fails later in ComputeSignature, and the
                // SHA-384 and SHA-512 descriptions below register theirs only once their static
                // constructors have run.
                signedXml.SignedInfo.SignatureMethod = this.signatureMethod;
            }

            // Create a reference to be signed
            Reference reference = new Reference(String.Empty);
            // The empty URI covers the whole document, and the enveloped transform leaves the
            // Signature element out of the digest. Appending the signature afterwards, and its
            // presence during verification, therefore leave the digest unchanged. Passing false
            // leaves comments out.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(false));
            signedXml.AddReference(reference);

            // Compute the signature.
            signedXml.ComputeSignature();

            // Get the XML representation of the signature and save
            // it to an XmlElement object.
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // Append the element to the XML document.
            xmlDocument.DocumentElement.AppendChild(xmlDigitalSignature);
        }

        /// <summary>
        /// Verifies the signature in the signed xml string.
        /// </summary>
        /// <param name="inputXml">The input signed xml.</param>
        public void VerifyXmlString(string inputXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(inputXml);

            // Signals failure by throwing; a normal return means the signature is valid.
            this.VerifyXmlDocument(xmlDocument);
        }

        /// <summary>
        /// Verifies the signature in the signed xml document.
        /// </summary>
        /// <param name="xmlDocument">The input signed xml document.</param>
        public void VerifyXmlDocument(XmlDocument xmlDocument)
        {
            // Uses this instance's own key and not any KeyInfo in the document, so only documents
            // signed with the matching private key pass.
            AsymmetricAlgorithm publicKeyAlgorithm = this.GetPublicKeyAlgorithm();

            SignedXml signedXml = new SignedXml(xmlDocument);

            try
            {
                // Without a signature the node is null, and LoadXml then throws; that and
                // malformed signature XML both become the SecurityException below.
                XmlNode signature = xmlDocument.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];

                // Load the signature node.
                signedXml.LoadXml((XmlElement)signature);
            }
            catch (OutOfMemoryException)
            {
                // Rethrown so the catch-all below does not turn it into a SecurityException.
                throw;
            }
            catch
            {
                throw new SecurityException("Error: no signature found.");
            }

            // Check the signature and return the result.
            if (!signedXml.CheckSignature(publicKeyAlgorithm))
            {
                // Reached when the signed content was altered or the signature was made with a
                // different key.
                throw new SecurityException("FAILED: Signature invalid.");
            }
        }

        /// <summary>
        /// Maps the rsa-sha384 signature URI to RSA PKCS#1 formatting with SHA-384, for use by
        /// SignedXml.
        /// </summary>
        public class RSAPKCS1SHA384SignatureDescription : SignatureDescription
        {
            public RSAPKCS1SHA384SignatureDescription()
            {
                // Type names that CryptoConfig resolves for the base class and for the overrides
                // below.
                KeyAlgorithm = typeof(RSACryptoServiceProvider).FullName;
                DigestAlgorithm = typeof(SHA384CryptoServiceProvider).FullName;
                FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).FullName;
                DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).FullName;
            }

            static RSAPKCS1SHA384SignatureDescription()
            {
                // Registration happens only when this type is first instantiated or one of its
                // static members is accessed, so CryptoConfig does not know the URI until then.
                CryptoConfig.AddAlgorithm(typeof(RSAPKCS1SHA384SignatureDescription), @"http://www.w3.org/2001/04/xmldsig-more#rsa-sha384");
            }

            public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
            {
                // Creates the deformatter from its type name and then fixes the hash to SHA-384,
                // whatever DigestAlgorithm says.
                AsymmetricSignatureDeformatter item = (AsymmetricSignatureDeformatter)CryptoConfig.CreateFromName(DeformatterAlgorithm);
                item.SetKey(key);
                item.SetHashAlgorithm("SHA384");
                return item;
            }

            public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
            {
                // The formatter counterpart, whose hash name must equal the deformatter's for
                // signatures to verify.
                AsymmetricSignatureFormatter item = (AsymmetricSignatureFormatter)CryptoConfig.CreateFromName(FormatterAlgorithm);
                item.SetKey(key);
                item.SetHashAlgorithm("SHA384");
                return item;
            }
        }

        /// <summary>
        /// Follows the same pattern as the SHA-384 description, for the rsa-sha512 URI and SHA-512.
        /// </summary>
        public class RSAPKCS1SHA512SignatureDescription : SignatureDescription
        {
            public RSAPKCS1SHA512SignatureDescription()
            {
                KeyAlgorithm = typeof(RSACryptoServiceProvider).FullName;
                DigestAlgorithm = typeof(SHA512CryptoServiceProvider).FullName;
                FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).FullName;
                DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).FullName;
            }
            
            static RSAPKCS1SHA512SignatureDescription()
            {
                // Follows the same lazy registration rule and takes effect only after this type
                // has been used.
                CryptoConfig.AddAlgorithm(typeof(RSAPKCS1SHA512SignatureDescription), @"http://www.w3.org/2001/04/xmldsig-more#rsa-sha512");
            }

            public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
            {
                AsymmetricSignatureDeformatter item = (AsymmetricSignatureDeformatter)CryptoConfig.CreateFromName(DeformatterAlgorithm);
                item.SetKey(key);
                // SHA-512 here must match the hash name set in CreateFormatter.
                item.SetHashAlgorithm("SHA512");
                return item;
            }

            public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
            {
                AsymmetricSignatureFormatter item = (AsymmetricSignatureFormatter)CryptoConfig.CreateFromName(FormatterAlgorithm);
                item.SetKey(key);
                item.SetHashAlgorithm("SHA512");
                return item;
            }
        }
    }
}
