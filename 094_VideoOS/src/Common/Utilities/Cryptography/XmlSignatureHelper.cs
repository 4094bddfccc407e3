/*
 * Signs and verifies whole XML documents with an enveloped XML-DSig signature, using one RSA or
 * DSA key held by the instance. The key is either newly generated or loaded from key XML. For each
 * operation the held key is exported to XML and loaded into a new algorithm: the private form for
 * signing and the public form for verifying. Verification reports failure only by throwing
 * SecurityException; a normal return means the signature checked.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

namespace VideoOS.Common.Utilities.Cryptography
{
	public sealed class XmlSignatureHelper
	{
		private AsymmetricAlgorithm algorithmFactory;

		public XmlSignatureHelper(AsymmetricAlgorithms algorithm)
		{
			switch (algorithm)
			{
				case AsymmetricAlgorithms.RSA:
					// Create makes a fresh key pair, so PrivateKeyXml must be saved if the same
					// key is needed later through the string constructor.
					algorithmFactory = AsymmetricAlgorithm.Create("RSA");
					break;
				case AsymmetricAlgorithms.DSA:
					algorithmFactory = AsymmetricAlgorithm.Create("DSA");
					break;
				default:
					throw new NotSupportedException("The specified algorithm is not supported");
			}
		}

		public XmlSignatureHelper(string keyXml)
		{
			algorithmFactory = CreateAlgorithmFromXml(keyXml);
		}

		public string PrivateKeyXml
		{
			get
			{
				return algorithmFactory.ToXmlString(true);
			}
		}

		public string PublicKeyXml
		{
			get
			{
				return algorithmFactory.ToXmlString(false);
			}
		}

		private AsymmetricAlgorithm GetPrivateKeyAlgorithm()
		{
			string keyXml = algorithmFactory.ToXmlString(true);
			return CreateAlgorithmFromXml(keyXml);
		}

		private AsymmetricAlgorithm GetPublicKeyAlgorithm()
		{
			string keyXml = algorithmFactory.ToXmlString(false);
			return CreateAlgorithmFromXml(keyXml);
		}
		private AsymmetricAlgorithm CreateAlgorithmFromXml(string keyXml)
		{
			AsymmetricAlgorithm algorithm;
			// The key type is detected by substring, RSA first; XML with neither root tag throws
			// NotSupportedException.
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
				throw new NotSupportedException("The asymetric algorithm key xml is not supported.");

			return algorithm;
		}
		public string SignXmlString(string inputXml)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external resources referenced by the input are not fetched while
			// loading.
			doc.XmlResolver = null;
			doc.LoadXml(inputXml);
			SignXmlDocument(doc);
			return doc.OuterXml;
		}

		public void SignXmlDocument(XmlDocument xmldoc)
		{
			AsymmetricAlgorithm key = GetPrivateKeyAlgorithm();
			// check for existing sig - remove if there
			XmlNode sigNode;
			try
			{
                // Only the first existing signature is removed. If there is none, the indexer
                // yields null and the resulting NullReferenceException is swallowed below, so
                // unsigned documents are signed normally.
                sigNode = xmldoc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];
				sigNode.ParentNode.RemoveChild(sigNode);
			}
			catch(OutOfMemoryException)
			{
				throw;
			}
			catch (Exception)
			{
			}
			// init sig close component
			SignedXml signedXml = new SignedXml(xmldoc);
			signedXml.SigningKey = key;
			signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigCanonicalizationUrl;
			// create ref to entire xmldoc 
			Reference reference = new Reference("");
			// specify the only transform - XmlDsigEnveloped - which extracts the sig from the doc for checksumming
			reference.AddTransform(new XmlDsigEnvelopedSignatureTransform(false));
			signedXml.AddReference(reference);
			// sign the SignedInfo node
			signedXml.ComputeSignature();
			// obtain the signature XML nodeset
			XmlElement sigelement = signedXml.GetXml();
			// append to the document root element
			xmldoc.DocumentElement.AppendChild(sigelement);

		}

		public void VerifyXmlString(string inputXml)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(inputXml);
			VerifyXmlDocument(doc);
		}

		public void VerifyXmlDocument(XmlDocument xmldoc)
		{
			AsymmetricAlgorithm key = GetPublicKeyAlgorithm();
			SignedXml signedXml = new SignedXml(xmldoc);
			try
			{
                // A missing signature gives null here, and LoadXml then throws; the catch turns
                // that into "no signature found".
                XmlNode sigNode = xmldoc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];
				signedXml.LoadXml((XmlElement)sigNode);
			}
			catch(OutOfMemoryException)
			{
				throw;
			}
			catch (Exception)
			{
				throw new System.Security.SecurityException("Error: no signature found.");
			}
			if (!signedXml.CheckSignature(key))
				throw new System.Security.SecurityException("FAILED: Signature invalid.");
		}

	}
}
