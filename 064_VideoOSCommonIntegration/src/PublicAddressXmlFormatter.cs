using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// This class can be used to format address values to XML and read from XML. The format is defined to 
    /// contain an Enabled attribute that specify if the Address has been configured. Then an Address attribute 
    /// that is a Uri containing the Scheme, Dns-safe Address and Port+ number.
    /// The Format is as follows
    /// <PublicAddress Enabled="True" Address="http://some_dns_safe_address:80"/>
    /// 
    /// </summary>
    public class PublicAddressXmlFormatter
    {
        private bool _enabled;
        private string _address;
        private System.UInt16 _portNumber;

        /// <summary>
        /// Gets the enabled .
        /// </summary>
        /// <value>The enabled.</value>
        public bool IsEnabled
        {
            get { return _enabled; }
        }

        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>The address.</value>
        public string Address
        {
            get { return _address; }
        }

        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <value>The port number.</value>
        public System.UInt16 PortNumber
        {
            get { return _portNumber; }
        }

        /// <summary>
        /// Gets the address as a Uri
        /// </summary>
        /// <value>The address URI.</value>
        public System.Uri AddressUri
        {
            get
            {
                if (!String.IsNullOrEmpty(_address))
                {
                    // Always builds an http Uri from the stored host and port, whatever scheme the
                    // XML held.
                    UriBuilder address = new UriBuilder(Uri.UriSchemeHttp, _address, _portNumber);

                    return address.Uri;
                }
                else
                    return null;
            }
        }


        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="address">The address.</param>
        /// <param name="portNumber">The port number.</param>
        /// <returns>The XML representation of the public address.</returns>
        public static string ToXml(bool enabled, string address, System.UInt16 portNumber)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings wSettings = new XmlWriterSettings();
            // OmitXmlDeclaration keeps WriteStartDocument(true) from writing its standalone
            // declaration, so the result starts directly at the element.
            wSettings.OmitXmlDeclaration = true;

            using (XmlWriter xml = XmlWriter.Create(sb, wSettings))
            {
                xml.WriteStartDocument(true);
                xml.WriteStartElement("PublicAddress");
                xml.WriteAttributeString("Enabled", enabled.ToString());

                if (!string.IsNullOrEmpty(address))
                {
                    Uri uri = new UriBuilder(Uri.UriSchemeHttp, address, portNumber).Uri;
                    xml.WriteAttributeString("Address", uri.ToString());
                }
                else
                {
                    // The attribute is written even when empty, because FromXml expects Address as
                    // the second attribute.
                    xml.WriteAttributeString("Address", string.Empty);
                }
                xml.WriteEndDocument();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets the formatter from XML.
        /// </summary>
        /// <param name="addressXml">The address XML.</param>
        /// <returns>The formatter holding the values read from the XML.</returns>
        public static PublicAddressXmlFormatter FromXml(string addressXml)
        {
            PublicAddressXmlFormatter publicAddress = new PublicAddressXmlFormatter();
            // Null or empty XML gives a disabled formatter with an empty address and port 0.
            if (String.IsNullOrEmpty(addressXml))
            {
                publicAddress._enabled = false;
                publicAddress._address = String.Empty;
            }
            else
            {
                using (StringReader sr = new StringReader(addressXml))
                {
                    XmlReaderSettings rSettings = new XmlReaderSettings();

                    rSettings.IgnoreWhitespace = true;
                    rSettings.IgnoreComments = true;

                    using (XmlReader xml = XmlReader.Create(sr, rSettings))
                    {
                        XPathDocument doc = new XPathDocument(xml);
                        XPathNavigator nav = doc.CreateNavigator();

                        // A root element with another name selects null, and the next call then
                        // throws.
                        XPathNavigator publicAddressNode = nav.SelectSingleNode("PublicAddress");
                        // Attributes are read by position, not by name, so Enabled must come first
                        // and Address second, in the order ToXml writes them.
                        publicAddressNode.MoveToFirstAttribute();
                        // Accepts "True" or "False" in any case, as written by bool.ToString; any
                        // other text throws FormatException.
                        publicAddress._enabled = Convert.ToBoolean(publicAddressNode.Value,
                            System.Globalization.CultureInfo.InvariantCulture);

                        publicAddressNode.MoveToNextAttribute();
                        if (!String.IsNullOrEmpty(publicAddressNode.Value))
                        {
                            Uri publicAddressUri = new Uri(publicAddressNode.Value);
                            // Only the host and port are kept; the scheme and any path in the
                            // stored Uri are discarded.
                            publicAddress._address = publicAddressUri.DnsSafeHost;
                            publicAddress._portNumber = Convert.ToUInt16(publicAddressUri.Port);
                        }
                        else
                            publicAddress._address = String.Empty;
                    }
                }
            }


            return publicAddress;
        }
    }
}
