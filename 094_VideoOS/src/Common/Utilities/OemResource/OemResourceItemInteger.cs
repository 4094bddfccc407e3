using System;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Utilities.OemResource
{
    /// <summary>
    /// Oem resource item Integer
    /// </summary>
    public class OemResourceItemInteger : OemResourceItemBase
    {
        /// <summary>
        /// Constructs default
        /// </summary>
        public OemResourceItemInteger()
        {
        }

        /// <summary>
        /// Constructs Oem resource item Integer from Xml node
        /// </summary>
        /// <param name="oemResourceItemNode">Xml node containing information</param>
        public OemResourceItemInteger(XmlNode oemResourceItemNode)
            : base(oemResourceItemNode)
        {
        }

        /// <summary>
        /// Resource value as Integer
        /// </summary>
        public System.Int32 ResourceValue
        {
            get
            {
                // Needs at least 4 bytes; the default empty array makes this getter throw until a
                // value is set. Byte order is that of the machine.
                return BitConverter.ToInt32(_valueBytes, 0);
            }
            // Writes 4 bytes in machine byte order. Example: 1 becomes 01 00 00 00 on
            // little-endian machines.
            set { _valueBytes = BitConverter.GetBytes(value); }
        }

        /// <summary>
        /// Resource value as Object
        /// </summary>
        public override object ResourceValueAsObject
        {
            get { return ResourceValue; }
            set { ResourceValue = (Int32)value; }
        }

        /// <summary>
        /// String type name
        /// </summary>
        public override string ResourceTypeString
        {
            get { return "System.Int32"; }
        }

    }
}
