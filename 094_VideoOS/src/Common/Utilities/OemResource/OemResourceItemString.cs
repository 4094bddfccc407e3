using System;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Utilities.OemResource
{
    /// <summary>
    /// Oem resource item String
    /// </summary>
    public class OemResourceItemString : OemResourceItemBase
    {
        /// <summary>
        /// Constructs default
        /// </summary>
        public OemResourceItemString()
        {
        }

        /// <summary>
        /// Constructs Oem resource item String from Xml node
        /// </summary>
        /// <param name="oemResourceItemNode">Xml node containing information</param>
        public OemResourceItemString(XmlNode oemResourceItemNode):base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// Resource value as string
        /// </summary>
        public string ResourceValue
        {
            // UTF-16 little-endian bytes; an odd byte count leaves a trailing replacement
            // character.
            get { return Encoding.Unicode.GetString(_valueBytes); }
            set { _valueBytes = Encoding.Unicode.GetBytes(value); }
        }

        /// <summary>
        /// Resource value as Object
        /// </summary>
        public override object ResourceValueAsObject
        {
            get { return ResourceValue; }
            set { ResourceValue = (string) value; }
        }

        /// <summary>
        /// String type name
        /// </summary>
        public override string ResourceTypeString
        {
            get { return "System.String"; }
        }
    }
}
