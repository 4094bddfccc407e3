/*
 * Base for view configuration objects. It keeps an id and the raw XML definition, and at
 * construction pulls the display name out of the XML text with a regular expression instead of
 * parsing the whole document. The extracted value is decoded as an XML attribute only when it
 * contains '&', so entity references such as &amp; become plain characters.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using VideoOS.Management.Common;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Base class for View configuration data types
    /// </summary>
    public abstract class ViewConfigurationBase
    {
        private Guid _id;
        private string _xml;
        private string _displayName;

        /// <summary>
        /// Unique reference to configuration (and what it refers to)
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Definition of how to use the reference
        /// </summary>
        public virtual string Xml
        {
            get { return _xml; }
        }

        /// <summary>
        /// User chosen display name within same configuration item type
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Create a typed object with direct access to the Xml definition
        /// </summary>
        /// <param name="id">Identifier of group, should be unique</param>
        /// <param name="xml">Definition of the group</param>
        public ViewConfigurationBase(Guid id, string xml)
        {
            _id = id;
            _xml = xml;
            // The lookbehind matches the text after the first displayname=" anywhere in the
            // string, up to the next quote, case-sensitively. For <view displayname="A &amp; B">
            // the match is A &amp; B. No match, including an empty xml, gives an empty name.
            string regexp = "(?<=\\bdisplayname=\")[^\"]*";
            var displayNameMatch = Regex.Match(xml, regexp);
            if (displayNameMatch.Success)
            {
                _displayName = DecodeXmlAttributeValue(displayNameMatch.Value);
            }
            else
            {
                _displayName = string.Empty;
            }
        }

        private static string DecodeXmlAttributeValue(string attributeText)
        {
            if (attributeText.IndexOf('&') < 0)
            {
                return attributeText;
            }

            // Wraps the value in a one-attribute element so the XML reader performs the entity
            // decoding; in the example, &amp; becomes &. DTD processing is prohibited and no
            // resolver is set, so only built-in and character references can be decoded.
            string fakeXml = "<a v=\"" + attributeText + "\"/>";
            try
            {
                using (var stringReader = new System.IO.StringReader(fakeXml))
                using (var tempReader = new XmlTextReader(stringReader))
                {
                    tempReader.Normalization = false;
                    tempReader.DtdProcessing = DtdProcessing.Prohibit;
                    tempReader.XmlResolver = null;
                    tempReader.Read();
                    return tempReader.GetAttribute("v");
                }
            }
            catch (XmlException)
            {
                // Text the reader rejects, such as an undefined entity, is returned undecoded.
                return attributeText;
            }
        }
    }
}
