/*
 * Stores an Int32 resource as its decimal text encoded in UTF-8 in the inherited _valueBytes
 * buffer. The typed property converts between the number and that text. The untyped property
 * accepts any value Convert.ToInt32 understands.
 */
using System;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Utilities.OemResource
{
    public class OemResourceItemInteger : OemResourceItemBase
    {
        public OemResourceItemInteger()
        {
        }

        public OemResourceItemInteger(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {
        }

        public Int32 ResourceValue
        {
            get
            {
                String tempString = Encoding.UTF8.GetString(_valueBytes);
                // Convert.ToInt32 throws FormatException for non-numeric text and
                // OverflowException outside the Int32 range; for example, bytes of "42" give 42.
                return Convert.ToInt32(tempString);
            }
            set
            {
                String tempString = Convert.ToString(value);
                _valueBytes = Encoding.UTF8.GetBytes(tempString);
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
                // Convert.ToInt32 turns null into 0, rounds doubles to the nearest even integer
                // (2.5 becomes 2), and parses strings.
                this.ResourceValue = Convert.ToInt32(value);
            }
        }

        public override String ResourceTypeString
        {
            get
            {
                return (typeof(Int32).ToString());
            }
        }
    }
}
