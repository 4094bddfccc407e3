/*
 * Reads named resources from an XML document and checks the document's signature against the
 * public key in Keys. ValidateSignature turns a verification SecurityException into false. The
 * getters don't check the signature themselves, so callers that want verified content call
 * ValidateSignature first. Each getter finds the resource element by name and returns its data as
 * bytes, ASCII text, an image or an icon.
 */
namespace VideoOS.Utilities.Cryptography
{
    using System;
    using System.Xml;
    using System.IO;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;
    using System.Text;
    using System.Drawing;

    public class SignedResourceManager
    {
        // PRIVATE KEY NOT INCLUDED WITH THIS CLASS
        private XmlDocument _resourceXml;

        public SignedResourceManager(XmlDocument resourceXml)
        {
            _resourceXml = resourceXml;
        }

        public bool ValidateSignature()
        {
            //Validate the file
            try 
            {
                // Only SecurityException is caught, which VerifyXmlDocument raises for a missing
                // or invalid signature; other errors propagate.
                XmlSignatureHelper helper = new XmlSignatureHelper(Keys.CompanyPublicKey);   //private key not included in public class
                helper.VerifyXmlDocument(_resourceXml);
                return true;
            }
            catch (System.Security.SecurityException)
            {
            }
            return false;
        }

        public byte[] GetAsBytes(string name)
        {
            return GetResourceBytes(name);
        }

        public string GetAsString(string name)
        {
            byte[] buffer = GetResourceBytes(name);
            return Encoding.ASCII.GetString(buffer);
        }

        public Image GetAsImage(string name)
        {
            byte[] buffer = GetResourceBytes(name);
            //Convert to Image
            Image image = Image.FromStream(new MemoryStream(buffer));
            return image;
        }

        public Icon GetAsIcon(string name)
        {
            byte[] buffer = GetResourceBytes(name);
            //Convert to Icon
            Icon icon = new Icon(new MemoryStream(buffer));
            return icon;
        }

        private byte[] GetResourceBytes(string name)
        {
            XmlNode node = _resourceXml.SelectSingleNode("/xml/resources/resource[@name=\"" + name + "\"]");
            // A missing resource element or base64encoded attribute throws a
            // NullReferenceException. Only the exact value "true" selects Base64 decoding, and any
            // other value reads the data text as ASCII.
            if (node.Attributes["base64encoded"].Value == "true")
            {
                return Convert.FromBase64String(node["data"].InnerText);
            }
            else
            {
                return Encoding.ASCII.GetBytes(node["data"].InnerText);
            }
        }
    }
}
