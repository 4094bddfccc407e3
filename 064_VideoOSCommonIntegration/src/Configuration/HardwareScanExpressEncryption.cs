using System.Xml.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Class to encrypt and decrypt values of the xml stored in the configuration database.
    /// </summary>
    internal class HardwareScanExpressEncryption : IXmlTransformation
    {
        /// <summary>
        /// Transforms the specified document.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="method">The method.</param>
        public void Transform(XDocument doc, System.Func<string, byte[], string> method)
        {
            // The whole credentials list is treated as one string value and passed through the
            // method, not element by element.
            XElement credentialsListElement = doc.Root?.Element("credentialsListXml");
            if (credentialsListElement == null)
            {
                return;
            }

            credentialsListElement.Value = method(credentialsListElement.Value, null);
        }
    }
}
