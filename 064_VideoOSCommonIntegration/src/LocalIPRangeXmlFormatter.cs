namespace VideoOS.Common.Integration
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// Class that builds a xml string for defining network IP-ranges that are used for the mobile server configuration to
    /// specify ranges of local IP addresses. It also has a static method that can parse the result xml again and populate
    /// the member list IPRanges.
    /// </summary>
    public class LocalIPRangeXmlFormatter
    {
        /// <summary>
        /// A range of IP addresses.
        /// </summary>
        public class IPRange
        {
            private IPAddress _rangeFrom;
            private IPAddress _rangeTo;

            /// <summary>
            /// Gets the range from.
            /// </summary>
            public IPAddress RangeFrom { get => _rangeFrom; }

            /// <summary>
            /// Gets the range to.
            /// </summary>
            public IPAddress RangeTo { get => _rangeTo; }


            /// <summary>
            /// Initializes a new instance of the IPRange class.
            /// </summary>
            /// <param name="rangeFrom">The start address.</param>
            /// <param name="rangeTo">The end address.</param>
            public IPRange(IPAddress rangeFrom, IPAddress rangeTo)
            {
                this._rangeFrom = rangeFrom;
                this._rangeTo = rangeTo;
            }
        }

        /// <summary>
        /// Keys are consecutive from zero in insertion order, which ToXml depends on when it reads
        /// by index.
        /// </summary>
        private SortedDictionary<int, IPRange> _rangeList = new SortedDictionary<int, IPRange>();
        private int _counter;


        /// <summary>
        /// Gets the range list.
        /// </summary>
        public SortedDictionary<int, IPRange> IPRanges => _rangeList;

        /// <summary>
        /// LocalIPRangeXmlFormatter
        /// </summary>
        public LocalIPRangeXmlFormatter()
        {
        }

        /// <summary>
        /// Defines a range of IP addresses.
        /// </summary>
        /// <param name="rangeFrom">The start address.</param>
        /// <param name="rangeTo">The end address.</param>
        public void AddRange(IPAddress rangeFrom, IPAddress rangeTo)
        {
            _rangeList.Add(_counter, new IPRange(rangeFrom, rangeTo));
            _counter++;
        }

        /// <summary>
        /// Converts the defined address range into a xml formatted string.
        /// </summary>
        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true
            };

            using (XmlWriter wOut = XmlWriter.Create(sb, settings))
            {
                // The declaration is omitted by the settings, so only the LocalIPRanges element is
                // written.
                wOut.WriteStartDocument(true);
                wOut.WriteStartElement("LocalIPRanges");
                // Reading by loop index assumes keys 0 to Count-1 with no gaps; a missing key
                // would throw.
                for (int i = 0; i < _rangeList.Count; i++)
                {
                    wOut.WriteStartElement("Range");
                    wOut.WriteAttributeString("Index", i.ToString(CultureInfo.InvariantCulture));
                    IPRange range = _rangeList[i];
                    wOut.WriteAttributeString("From", range.RangeFrom.ToString());
                    wOut.WriteAttributeString("To", range.RangeTo.ToString());
                    wOut.WriteEndElement();
                }
                wOut.WriteEndElement();
                wOut.WriteEndDocument();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Restores the defined address range from the xml formatted string
        /// </summary>
        /// <param name="rangeXml">The formatted xml string defining a(or more) address range.</param>
        public static LocalIPRangeXmlFormatter FromXml(string rangeXml)
        {
            LocalIPRangeXmlFormatter rangeList = new LocalIPRangeXmlFormatter();
            // Both null and empty input throw ArgumentNullException.
            if (string.IsNullOrEmpty(rangeXml))
            {
                throw new ArgumentNullException("rangeXml", "Invalid range xml");
            }

            using (StringReader r = new StringReader(rangeXml))
            {
                XmlReaderSettings settings = new XmlReaderSettings
                {
                    IgnoreWhitespace = true,
                    IgnoreComments = true
                };

                using (XmlReader wXml = XmlReader.Create(r, settings))
                {
                    XPathDocument xPathDoc = new XPathDocument(wXml);
                    XPathNavigator xpn = xPathDoc.CreateNavigator();
                    // A document without a root LocalIPRanges element leaves this null and the
                    // loop below throws.
                    XPathNavigator rootNode = xpn.SelectSingleNode("LocalIPRanges");

                    foreach (XPathNavigator rangeItem in rootNode.SelectChildren(XPathNodeType.Element))
                    {
                        // Attributes are read by position, not name, so they must appear in the
                        // order Index, From, To as ToXml writes them.
                        rangeItem.MoveToFirstAttribute();
                        // The stored index is read but not used; ranges are renumbered in document
                        // order.
                        int index = rangeItem.ValueAsInt;
                        rangeItem.MoveToNextAttribute();
                        string rangeFromVal = rangeItem.Value;
                        rangeItem.MoveToNextAttribute();
                        string rangeToVal = rangeItem.Value;

                        rangeList.AddRange(IPAddress.Parse(rangeFromVal), IPAddress.Parse(rangeToVal));
                    }
                }
            }

            return rangeList;
        }

        /// <summary>Checks if the passed address is located within defined address ranges
        /// </summary>
        /// <param name="address">The address to match the addresses to.</param>
        /// <param name="localIPRanges">The xml formatted string defining the ranges.</param>
        /// <returns>True if the passed address was inside a range, else false</returns>
        public static bool IsInRange(string address, string localIPRanges)
        {
            // An empty range definition means no address is local.
            if (string.IsNullOrEmpty(localIPRanges))
                return false;

            if (!IPAddress.TryParse(address, out IPAddress addr))
                return false;

            // The XML is parsed again on each call; malformed XML throws rather than returning
            // false.
            LocalIPRangeXmlFormatter rangeList = FromXml(localIPRanges);
            foreach (IPRange range in rangeList.IPRanges.Values)
            {
                // Ranges of the other address family are skipped, so an IPv4 address never matches
                // an IPv6 range.
                if (range.RangeFrom.AddressFamily != addr.AddressFamily)
                    continue;
                // Both ends are inclusive: the address matches when it is neither below From nor
                // above To.
                if (VideoOS.Utilities.Network.IPHelper.IPAddressCompare(range.RangeFrom, addr) == 1)
                    continue;
                if (VideoOS.Utilities.Network.IPHelper.IPAddressCompare(addr, range.RangeTo) == 1)
                    continue;
                return true;
            }
            return false;
        }
    }
}
