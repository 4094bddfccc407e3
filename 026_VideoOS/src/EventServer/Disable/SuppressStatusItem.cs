/*
 * Holds one suppress-status entry for a source: its id, the source id and name, a Time value and a
 * comment, exposed as data-contract members. WriteXml and LoadXml handle the configuration XML by
 * hand with matching child element names, so a saved item loads back the same; Time is stored with
 * DateTime.ToBinary. ToString gives the one-line text passed to the audit log when an item is
 * added.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace VideoOS.EventServer.Disable
{
    [DataContract(Name = "SuppressStatusItem", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class SuppressStatusItem 
    {
        protected ExtensionDataObject _extensionData;

        public SuppressStatusItem()
        {
        }

        /// <summary>
        /// Used when an item is created with a known id; the parameterless constructor is for
        /// LoadXml and serialization.
        /// </summary>
        public SuppressStatusItem(Guid suppressStatusItemId, Guid sourceId, string sourceName, DateTime time)
        {
            SuppressStatusItemId = suppressStatusItemId;
            SourceId = sourceId;
            SourceName = sourceName;
            Time = time;
        }

        [DataMember]
        public virtual Guid SuppressStatusItemId { get; protected set;}
       
        [DataMember]
        public virtual Guid SourceId { get; set; }
       
        [DataMember]
        public virtual string SourceName { get; set; }
    
        [DataMember]
        public virtual DateTime Time { get; set; }

        [DataMember]
        public virtual string Comment { get; set; }

        internal void WriteXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("SuppressStatusItem");
            xmlWriter.WriteElementString("SuppressStatusItemId", SuppressStatusItemId.ToString());
            xmlWriter.WriteElementString("SourceId", SourceId.ToString());
            xmlWriter.WriteElementString("SourceName", SourceName);
            // ToBinary keeps the DateTime Kind, and InvariantCulture keeps the number text
            // independent of the server culture.
            xmlWriter.WriteElementString("Time", Time.ToBinary().ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteElementString("Comment", Comment);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// A missing element, or a Guid or Int64 that does not parse, leaves that property at its
        /// current value instead of throwing.
        /// </summary>
        internal virtual void LoadXml(XmlNode xmlNode)
        {
            XmlNode suppressStatusItemIdNode = xmlNode.SelectSingleNode("SuppressStatusItemId");
            if (suppressStatusItemIdNode != null)
            {
                Guid id;
                bool res = Guid.TryParse(suppressStatusItemIdNode.InnerText, out id);
                if (res)
                    SuppressStatusItemId = id;
            }
            XmlNode sourceIdNode = xmlNode.SelectSingleNode("SourceId");
            if (sourceIdNode != null)
            {
                Guid id;
                bool res = Guid.TryParse(sourceIdNode.InnerText, out id);
                if (res)
                    SourceId = id;
            }
            XmlNode sourceNameNode = xmlNode.SelectSingleNode("SourceName");
            if (sourceNameNode != null)
                SourceName = sourceNameNode.InnerText;
            XmlNode TimeNode = xmlNode.SelectSingleNode("Time");
            if (TimeNode != null)
            {
                long time;
                if (Int64.TryParse(TimeNode.InnerText, out time))
                    Time = DateTime.FromBinary(time);
            }
            XmlNode commentNode = xmlNode.SelectSingleNode("Comment");
            if (commentNode != null)
                Comment = commentNode.InnerText;
        }

        public virtual ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionData;
            }

            set
            {
                _extensionData = value;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Time out: ");

            // Measured against UtcNow, so Time is read as a UTC moment; for example, Time 90
            // minutes in the past gives "Time out: -01:30:00".
            TimeSpan timeout = Time - DateTime.UtcNow;
            if (timeout < TimeSpan.Zero)
            {
                sb.Append('-');
                timeout = timeout.Negate();
            }
            // The hh format does not show whole days, so a timeout of 26 hours would read
            // "02:00:00"; this branch writes "1.02:00:00" instead.
            if (timeout.TotalDays >= 1)
            {
                // Prepend number of days
                sb.Append(timeout.ToString("d\\.hh\\:mm\\:ss", CultureInfo.CurrentCulture));
            }
            else
                sb.Append(timeout.ToString(@"hh\:mm\:ss",  CultureInfo.CurrentCulture));

            sb.Append(", Source: " );
            sb.Append(SourceId.ToString());
            sb.Append(", Comment: ");
            sb.Append(Comment);
            return sb.ToString();
        }
    }
}
