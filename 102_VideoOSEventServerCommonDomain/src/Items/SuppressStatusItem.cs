/*
 * Records that status from one source is suppressed until Time, with an optional comment. It can
 * be serialized through its DataContract attributes or through the WriteXml and LoadXml pair,
 * which use the same element names. ToString renders the remaining time for display.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace VideoOS.EventServer.Common.Domain.Items
{
    [DataContract(Name = "SuppressStatusItem", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class SuppressStatusItem
    {
        public SuppressStatusItem()
        {
        }

        public SuppressStatusItem(Guid suppressStatusItemId, Guid sourceId, string sourceName, DateTime time)
        {
            SuppressStatusItemId = suppressStatusItemId;
            SourceId = sourceId;
            SourceName = sourceName;
            Time = time;
        }

        /// <summary>
        /// SuppressStatusItemId has a protected setter, so outside subclasses only the constructor,
        /// LoadXml or deserialization sets it.
        /// </summary>
        [DataMember]
        public virtual Guid SuppressStatusItemId { get; protected set; }
        [DataMember]
        public virtual Guid SourceId { get; set; }
        [DataMember]
        public virtual string SourceName { get; set; }
        [DataMember]
        public virtual DateTime Time { get; set; }
        [DataMember]
        public virtual string Comment { get; set; }

        public void WriteXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("SuppressStatusItem");
            xmlWriter.WriteElementString("SuppressStatusItemId", SuppressStatusItemId.ToString());
            xmlWriter.WriteElementString("SourceId", SourceId.ToString());
            xmlWriter.WriteElementString("SourceName", SourceName);
            // ToBinary keeps the DateTimeKind, so FromBinary in LoadXml restores both ticks and
            // kind; the invariant culture keeps the number format independent of locale.
            xmlWriter.WriteElementString("Time", Time.ToBinary().ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteElementString("Comment", Comment);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Each element is optional: a missing node or a value that fails to parse leaves the
        /// current property unchanged, so calling this on a populated instance overlays only what
        /// the XML provides.
        /// </summary>
        public virtual void LoadXml(XmlNode xmlNode)
        {
            var idNode = xmlNode.SelectSingleNode("SuppressStatusItemId");
            if (idNode != null && Guid.TryParse(idNode.InnerText, out var id))
            {
                SuppressStatusItemId = id;
            }

            var sourceIdNode = xmlNode.SelectSingleNode("SourceId");
            if (sourceIdNode != null && Guid.TryParse(sourceIdNode.InnerText, out var sourceId))
            {
                SourceId = sourceId;
            }

            var sourceNameNode = xmlNode.SelectSingleNode("SourceName");
            if (sourceNameNode != null)
            {
                SourceName = sourceNameNode.InnerText;
            }

            var timeNode = xmlNode.SelectSingleNode("Time");
            if (timeNode != null && long.TryParse(timeNode.InnerText, out var timeBin))
            {
                Time = DateTime.FromBinary(timeBin);
            }

            var commentNode = xmlNode.SelectSingleNode("Comment");
            if (commentNode != null)
            {
                Comment = commentNode.InnerText;
            }
        }

        public virtual ExtensionDataObject ExtensionData { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("Time out: ");
            // The subtraction ignores DateTimeKind, so the result is meaningful only when Time
            // holds UTC.
            var timeOut = Time - DateTime.UtcNow;
            // A past Time is shown as a minus sign followed by its magnitude. Example: a Time two
            // hours ago gives "Time out: -02:00:00".
            if (timeOut < TimeSpan.Zero)
            {
                sb.Append('-');
                timeOut = timeOut.Negate();
            }
            // The day part appears only from 24 hours up: 26h30m gives "1.02:30:00", while 90
            // minutes gives "01:30:00".
            if (timeOut.TotalDays >= 1)
            {
                sb.Append(timeOut.ToString(@"d\.hh\:mm\:ss", CultureInfo.CurrentCulture));
            }
            else
            {
                sb.Append(timeOut.ToString(@"hh\:mm\:ss", CultureInfo.CurrentCulture));
            }

            sb.Append(", Source: ");
            sb.Append(SourceId.ToString());
            sb.Append(", Comment: ");
            sb.Append(Comment);
            return sb.ToString();
        }
    }
}
