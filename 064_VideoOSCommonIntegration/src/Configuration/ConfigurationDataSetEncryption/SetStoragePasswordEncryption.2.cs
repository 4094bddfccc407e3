/*
 * Replaces the text of every element whose local name is encryptionPassword, at any depth of the
 * XML document, with the transform's result for it, passing null as the byte array.
 */
namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetEncryption {

	using System;
	using System.Linq;

	internal class SetStoragePasswordEncryption : IXmlTransformation {

		public void Transform(System.Xml.Linq.XDocument doc, Func<string, byte[], string> transform) {

			var transformTargets = doc.Descendants().Where(d => d.Name.LocalName == "encryptionPassword");

			// Transform the password
			foreach (var t in transformTargets) {
				t.Value = transform(t.Value, null);
			}
		}
	}
}
