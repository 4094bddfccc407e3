using System.Xml.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Class to encrypt and decrypt values of the xml stored in the configuration database.
    /// </summary>
    internal class AddHardwareEncryption : IXmlTransformation
    {
        /// <summary>
        /// Transforms the specified document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        public void Transform(XDocument doc, System.Func<string, byte[], string> method)
        {
            // Root is dereferenced without a null check. Only a password element placed directly
            // under the root, with no namespace, is changed.
            XElement passwordElement = doc.Root.Element("password");
            if (passwordElement != null)
            {
                passwordElement.Value = method(passwordElement.Value, null);
            }
        }
    }
}
