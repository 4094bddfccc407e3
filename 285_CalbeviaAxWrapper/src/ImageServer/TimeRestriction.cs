using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    /// <summary>
    /// A start and end time pair, written as timerestriction &gt; starttime, endtime.
    /// </summary>
    [DataContract(Name = "timerestriction")]
    public class TimeRestriction
        : IXmlSerializable, IExtensibleDataObject
    {
        #region Constructors and Destructors

        public TimeRestriction()
        {
        }

        #endregion

        #region Public Properties

        [DataMember(Name = "starttime", Order = 0)]
        public long StartTime { get; set; }

        [DataMember(Name = "endtime", Order = 1)]
        public long EndTime { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>This method is reserved and should not be used. When implementing the IXmlSerializable
        /// interface, you should return null (Nothing in Visual Basic) from this method, and instead, if
        /// specifying a custom schema is required, apply the XmlSchemaProviderAttribute to the class.</summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement("timerestriction");
            // The elements are required in this order, and each has to parse as a 64-bit integer
            // or the read throws.
            this.StartTime = Int64.Parse(reader.ReadElementString("starttime"));
            this.EndTime = Int64.Parse(reader.ReadElementString("endtime"));
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("timerestriction");
            writer.WriteElementString("starttime", this.StartTime.ToString());
            writer.WriteElementString("endtime", this.EndTime.ToString());
            writer.WriteEndElement();
        }

        #endregion
    }
}
