/*
 * Produces and checks enveloped XML digital signatures over a whole document, using an RSA or DSA
 * key held in algorithmFactory. Signing rebuilds a fresh algorithm from the full key XML, and
 * verifying rebuilds one from the public-only XML. An instance built from a public key can
 * therefore verify, but signing fails when the private part is exported. A signature is appended
 * as the last child of the root element. Verification reads the first Signature element in the
 * XML-DSig namespace.
 */
using System;
using System.Xml;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

namespace VideoOS.Common.XPEUtilities.Cryptography
{
	public sealed class XmlSignatureHelper
	{
		/// <summary>
		/// Holds the key pair or the public key. It is never used to sign directly, only exported
		/// to XML.
		/// </summary>
		private AsymmetricAlgorithm algorithmFactory;
		
		/// <summary>
		/// XmlSignatureHelper constructor
		/// </summary>
		/// <param name="algorithm">The algorithm to use in Xml signatures</param>
		public XmlSignatureHelper(AsymmetricAlgorithms algorithm)
		{
			// A newly created RSA or DSA instance carries a freshly generated key pair, which
			// PrivateKeyXml can export.
			switch (algorithm)
			{
				case AsymmetricAlgorithms.RSA:
					algorithmFactory = AsymmetricAlgorithm.Create("RSA");
					break;
				case AsymmetricAlgorithms.DSA:
					algorithmFactory = AsymmetricAlgorithm.Create("DSA");
					break;
				default:
					throw new NotSupportedException("The specified algorithm is not supported");
			}
		}

		/// <summary>
		/// The key type is detected from the XML, so either a full key pair or a public key alone
		/// is accepted.
		/// </summary>
		public XmlSignatureHelper(string keyXml)
		{
			this.algorithmFactory = this.CreateAlgorithmFromXml(keyXml);
		}

		/// <summary>
		/// Includes the private parameters; fails when the instance was built from public-key XML.
		/// </summary>
		public string PrivateKeyXml
		{
			get
			{
				return this.algorithmFactory.ToXmlString(true);
			}
		}

		public string PublicKeyXml
		{
			get
			{
				return this.algorithmFactory.ToXmlString(false);
			}
		}

		private AsymmetricAlgorithm GetPrivateKeyAlgorithm()
		{
			string keyXml = this.algorithmFactory.ToXmlString(true);
			return this.CreateAlgorithmFromXml(keyXml);
		}

		private AsymmetricAlgorithm GetPublicKeyAlgorithm()
		{
			string keyXml = this.algorithmFactory.ToXmlString(false);
			return this.CreateAlgorithmFromXml(keyXml);
		}

		/// <summary>
		/// Chooses by substring: '&lt;RSAKeyValue&gt;&lt;Modulus&gt;…' yields RSA, and XML
		/// containing neither tag throws NotSupportedException.
		/// </summary>
		private AsymmetricAlgorithm CreateAlgorithmFromXml(string keyXml)
		{
			AsymmetricAlgorithm algorithm;
			if (keyXml.Contains("<RSAKeyValue>"))
			{
				algorithm = AsymmetricAlgorithm.Create("RSA");
				algorithm.FromXmlString(keyXml);
			}
			else if (keyXml.Contains("<DSAKeyValue>"))
			{
				algorithm = AsymmetricAlgorithm.Create("DSA");
				algorithm.FromXmlString(keyXml);
			}
			else
			{
				throw new NotSupportedException("The asymetric algorithm key xml is not supported.");
			}
			return algorithm;
		}

		/// <summary>
		/// Sign a passed in XML
		/// </summary>
		public string SignXmlString(string inputXml)
		{
			// Create a new XML document.
			XmlDocument xmldoc = new XmlDocument();

			// Load the passed XML file into the document. 
			xmldoc.LoadXml(inputXml);

			// Sign the XML document. 
			SignXmlDocument(xmldoc);

			// Return the loaded XmlDocument as a string - it will include the signature
			return xmldoc.OuterXml;
		}

		public void SignXmlDocument(XmlDocument xmldoc)
		{
			// Create private key for signing
			AsymmetricAlgorithm privateKey = GetPrivateKeyAlgorithm();


			// If there is a previous signature, remove it so it will not cause signing errors later
			XmlNode signatureNode;
			// XmlNodeList returns null past its end, so with no signature present the ParentNode
			// access throws and the empty catch treats that as nothing to remove. Only the first
			// existing signature is removed.
			try
			{
				signatureNode = xmldoc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
				signatureNode.ParentNode.RemoveChild(signatureNode);
			}
			catch { }

			// Create a SignedXml object.
			SignedXml signedXml = new SignedXml(xmldoc);

			// Add the key to the SignedXml document. 
			signedXml.SigningKey = privateKey;

			// Set method
			signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigCanonicalizationUrl;

			// Create a reference to be signed
			Reference reference = new Reference("");
			// An empty URI references the whole document. The enveloped transform leaves the
			// Signature element out of the digest, which lets it be appended to the same document
			// afterwards.
			reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());

			// Add it to SignedXml
			signedXml.AddReference(reference);

			// Compute the signature. 
			signedXml.ComputeSignature();

			// Get the XML representation of the signature 
			XmlElement xmlDigitalSignature = signedXml.GetXml();

			// Append the element to the XML document at the top level.
			xmldoc.DocumentElement.AppendChild(xmlDigitalSignature);
		}

		/// <summary>
		/// Verify a passed in signed XML
		/// </summary>
		public void VerifyXmlString(string inputXml)
		{
			// Create a new XML document.
			XmlDocument xmldoc = new XmlDocument();
			// With no resolver, loading does not fetch external DTDs or entities.
			xmldoc.XmlResolver = null;

			// Load the passed XML file into the document. 
			xmldoc.LoadXml(inputXml);

			// Verify the XML document. 
			VerifyXmlDocument(xmldoc);
		}

		/// <summary>
		/// Reports failure only by throwing SecurityException; returning normally means the first
		/// signature matched the public key. Any problem finding or loading that element, including
		/// its absence, becomes the 'no signature found' exception.
		/// </summary>
		public void VerifyXmlDocument(XmlDocument xmldoc)
		{
			// Get public key for verification
			AsymmetricAlgorithm publicKey = GetPublicKeyAlgorithm();

			// Create a new SignedXml object and pass it
			// the XML document class.
			SignedXml signedXml = new SignedXml(xmldoc);

			// Retrieve the value of the "Signature" element on the document object.
			try
			{
				XmlNode signatureNode = xmldoc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0];
				signedXml.LoadXml((XmlElement)signatureNode);
			}
			catch
			{
				// No signature found
				throw new SecurityException("Error: no signature found.");
			}

			// Check the signature.
			if (!signedXml.CheckSignature(publicKey))
			{
				throw new SecurityException("FAILED: Signature invalid.");
			}
		}
	}
}
