/*
 * Stores a string resource as its UTF-8 bytes in the inherited _valueBytes buffer. The getter
 * decodes those bytes and the setter encodes a new value. The untyped accessors cast to and from
 * String.
 */
using System;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Utilities.OemResource
{
    public class OemResourceItemString : OemResourceItemBase
    {
        public OemResourceItemString()
        {
        }

        public OemResourceItemString(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {
        }

        public String ResourceValue
        {
            get
            {
                return Encoding.UTF8.GetString(_valueBytes);
            }
            set
            {
                _valueBytes = Encoding.UTF8.GetBytes(value);
            }
        }

        public override Object ResourceValueAsObject
        {
            get
            {
                return this.ResourceValue;
            }
            set
            {
                // A non-string value throws InvalidCastException, and a null passes the cast but
                // makes Encoding.GetBytes throw ArgumentNullException.
                this.ResourceValue = (String)value;
            }
        }

        public override String ResourceTypeString
        {
            get
            {
                return (typeof(String).ToString());
            }
        }
    }
}
