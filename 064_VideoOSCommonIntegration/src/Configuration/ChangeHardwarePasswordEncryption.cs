using System.Xml.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Class to encrypt and decrypt values of the xml stored in the configuration database.
    /// </summary>
    internal class ChangeHardwarePasswordEncryption : IXmlTransformation
    {
        /// <summary>
        /// Transforms the specified document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        public void Transform(XDocument doc, System.Func<string, byte[], string> method)
        {
            // Unlike the other password rules, there is no null check on Root here. A password
            // element is only looked up directly under the root, without a namespace.
            XElement passwordElement = doc.Root.Element("password");
            if (passwordElement != null)
            {
                passwordElement.Value = method(passwordElement.Value, null);
            }
        }
    }
}
