using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// OEM Resource Item based on <see cref="int"/>
    /// </summary>
    public class OemResourceItemInteger : OemResourceItemBase
    {
        /// <summary>
        /// Identifier string for resource type
        /// </summary>
        public const string ResourceTypeStringConst = "System.Int32";

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemInteger"/> class.
        /// </summary>
        public OemResourceItemInteger()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceItemInteger"/> class with given node data.
        /// </summary>
        /// <param name="oemResourceItemNode">XML node defining resource item</param>
        public OemResourceItemInteger(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {}

        /// <summary>
        /// The int value of the resource
        /// </summary>
        public int ResourceValue
        {
            get
            {
                // The value is stored as UTF-8 decimal text, for example 42 is kept as the two
                // bytes of "42".
                var valueAsString = Encoding.UTF8.GetString(_valueBytes);
                // Invariant culture keeps parsing the same on every locale; text that is not a
                // valid Int32 throws FormatException or OverflowException.
                return Convert.ToInt32(valueAsString, CultureInfo.InvariantCulture);
            }
            set
            {
                var valueAsString = Convert.ToString(value, CultureInfo.InvariantCulture);
                _valueBytes = Encoding.UTF8.GetBytes(valueAsString);
            }
        }


        /// <summary>
        /// The value of the resource item - an int
        /// </summary>
        public override object ResourceValueAsObject
        {
            get
            {
                return ResourceValue;
            }
            set
            {
                // Convert.ToInt32 accepts any IConvertible, so a string "7" or a double 7.6 is
                // accepted, and 7.6 rounds to 8.
                ResourceValue = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// String describing the type of object - System.Int32
        /// </summary>
        public override string ResourceTypeString
        {
            get
            {
                return ResourceTypeStringConst;
            }
        }
    }
}
