using System.Xml.Linq;

namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetEncryption
{
    /// <summary>
    /// Class to encrypt and decrypt values of the xml stored in the configuration database.
    /// </summary>
    internal class SetStoragePasswordEncryption : IXmlTransformation
    {
        /// <summary>
        /// Transforms the specified document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        public void Transform(XDocument doc, System.Func<string, byte[], string> method)
        {
            // A missing root or a missing password element is ignored. The value is passed to the
            // method with a null key.
            XElement passwordElement = doc.Root?.Element("password");
            if (passwordElement != null)
            {
                passwordElement.Value = method(passwordElement.Value, null);
            }
        }
    }
}
