using VideoOS.Common.Integration.Configuration.ConfigurationDataSetEncryption;
using System.Xml.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Class to encrypt and decrypt values of the xml stored in the configuration database.
    /// </summary>
    public static class XmlEncryptionHelper
    {
        /// <summary>
        /// Encrypts the configuration data set.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="encryptMethod">The encrypt method.</param>
        /// <returns>The encrypted xml string.</returns>
        public static string EncryptConfigurationDataSet(string xml, System.Func<string, byte[], string> encryptMethod)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return xml;
            }

            // Data sets always use the diffgram rule, whatever command type produced them. Empty
            // input is returned untouched.
            return UpdateEncryption(XmlTransformationFactory.DiffGramCreate(), xml, encryptMethod);
        }

        /// <summary>
        /// Decrypts the configuration data set.
        /// </summary>
        /// <param name="encryptedXml">The encrypted XML.</param>
        /// <param name="decryptMethod">The decrypt method.</param>
        /// <returns>The decrypted xml string.</returns>
        public static string DecryptConfigurationDataSet(string encryptedXml, System.Func<string, byte[], string> decryptMethod)
        {
            if (string.IsNullOrEmpty(encryptedXml))
            {
                return encryptedXml;
            }

            return UpdateEncryption(XmlTransformationFactory.DiffGramCreate(), encryptedXml, decryptMethod);
        }

        /// <summary>
        /// Encrypts the xml.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="xml">The XML.</param>
        /// <param name="encryptMethod">The encrypt method.</param>
        /// <returns>The encrypted xml string.</returns>
        public static string EncryptXml(string type, string xml, System.Func<string, byte[], string> encryptMethod)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return xml;
            }

            // The command type picks the rule; see XmlTransformationFactory.Create.
            return UpdateEncryptionFromType(type, xml, encryptMethod);
        }

        /// <summary>
        /// Decrypts the xml.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="encryptedXml">The encrypted XML.</param>
        /// <param name="decryptMethod">The decrypt method.</param>
        /// <returns>The decrypted xml string.</returns>
        public static string DecryptXml(string type, string encryptedXml, System.Func<string, byte[], string> decryptMethod)
        {
            if (string.IsNullOrEmpty(encryptedXml))
            {
                return encryptedXml;
            }
            return UpdateEncryptionFromType(type, encryptedXml, decryptMethod);
        }

        /// <summary>
        /// Updates the encryption from type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="data">The data.</param>
        /// <param name="method">The method.</param>
        /// <returns>The string of transformed encryption.</returns>
        private static string UpdateEncryptionFromType(string type, string data, System.Func<string, byte[], string> method)
        {
            IXmlTransformation updater = XmlTransformationFactory.Create(type);
            return UpdateEncryption(updater, data, method);
        }

        /// <summary>
        /// Updates the encryption.
        /// </summary>
        /// <param name="updater">The updater.</param>
        /// <param name="data">The data.</param>
        /// <param name="method">The method.</param>
        /// <returns>The string of transformed encryption.</returns>
        private static string UpdateEncryption(IXmlTransformation updater, string data, System.Func<string, byte[], string> method)
        {
            // Parsing throws XmlException on malformed input, and that is not caught here. The
            // returned ToString() output is reformatted, so it need not match the input text byte
            // for byte.
            var document = XDocument.Parse(data);
            if (document.Root == null)
            {
                return data;
            }
            // An unknown command type gives a null updater. The document is then returned
            // re-serialized with no values changed.
            updater?.Transform(document, method);

            return document.ToString();
        }
    }
}
