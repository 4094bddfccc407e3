using System.Xml.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Class to encrypt and decrypt values of the xml stored in the configuration database.
    /// </summary>
    internal class HardwareScanEncryption : IXmlTransformation
    {
        /// <summary>
        /// Transforms the specified document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        public void Transform(XDocument doc, System.Func<string, byte[], string> method)
        {
            // A missing root or a missing password element is ignored. The password is passed with
            // a null key, so no per-item key is used.
            XElement passwordElement = doc.Root?.Element("password");
            if (passwordElement != null)
            {
                passwordElement.Value = method(passwordElement.Value, null);
            }
        }
    }
}
