/*
 * Holds one named status value (string, int, long or decimal) with an optional unit and writes it
 * as XML. Each constructor fixes, at creation, the value's text and the element name that marks
 * its type, so Serialize only has to emit them. Unit stays settable and is read each time
 * Serialize runs.
 */
using System.Globalization;
using System.Xml;

namespace VideoOS.LPR.Plugin.Admin.LPRServer
{
    public class StatusDetail
    {
        /// <summary>
        /// Text written inside the value element. It is built once by the constructor, and Value
        /// has a private setter, so the two stay in step.
        /// </summary>
        private string _valueString;
        /// <summary>
        /// Name of the child element, chosen by the constructor to tag the value's type.
        /// </summary>
        private string _valueElement;

        public string Name { get; private set; }
        public object Value { get; private set; }
        public StatusDetailUnit Unit { get; set; }

        public StatusDetail(string name, string value)
        {
            Name = name;
            // String values start with no unit, but the public setter can still assign one before
            // serializing.
            Unit = StatusDetailUnit.None;
            Value = value;
            _valueString = value;
            _valueElement = "detail_string";
        }

        public StatusDetail(string name, int value, StatusDetailUnit unit)
        {
            Name = name;
            Unit = unit;
            Value = value;
            // Invariant culture makes the text independent of the current thread's culture
            // settings.
            _valueString = value.ToString(NumberFormatInfo.InvariantInfo);
            _valueElement = "detail_integer";
        }

        public StatusDetail(string name, long value, StatusDetailUnit unit)
        {
            Name = name;
            Unit = unit;
            Value = value;
            _valueString = value.ToString(NumberFormatInfo.InvariantInfo);
            _valueElement = "detail_int64";
        }

        public StatusDetail(string name, decimal value, StatusDetailUnit unit)
        {
            Name = name;
            Unit = unit;
            Value = value;
            // The "0.##" pattern keeps at most two decimals and drops trailing zeros, so 3.456m
            // becomes "3.46" and 5.00m becomes "5".
            _valueString = value.ToString(@"0.##", NumberFormatInfo.InvariantInfo);
            _valueElement = "detail_decimal";
        }

        /// <summary>
        /// Writes, for example, &lt;detail detailname="Load"&gt;&lt;detail_integer
        /// unit="percent"&gt;42&lt;/detail_integer&gt;&lt;/detail&gt;.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("detail");
            writer.WriteAttributeString("detailname", Name);
            
            writer.WriteStartElement(_valueElement);
            // None, and any value not listed here, writes no unit attribute.
            switch (Unit)
            {
                case StatusDetailUnit.Bytes:
                    writer.WriteAttributeString("unit", "bytes");
                    break;
                case StatusDetailUnit.Percent:
                    writer.WriteAttributeString("unit", "percent");
                    break;
                case StatusDetailUnit.BitsPerSecond:
                    writer.WriteAttributeString("unit", "bitspersecond");
                    break;
                case StatusDetailUnit.BytesPerSecond:
                    writer.WriteAttributeString("unit", "bytespersecond");
                    break;
            }
            writer.WriteString(_valueString);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
