/*
 * Holds one alarm suppression entry: a source, an expiry time, a comment and the event types it
 * covers. DataContract attributes allow data-contract serialization, and the class also has its
 * own XML round trip. WriteXml writes one DisableAlarmItem element, storing each event type by ID
 * or by message text. LoadXml reads that same shape back and resolves each stored event type
 * against the list ConfigFilterManager returns for "en-US". ToString builds a display line with
 * the remaining time until expiry, the source name, the event messages and the comment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using VideoOS.Event.Server.Alarm;

namespace VideoOS.EventServer.Disable
{
    /// <summary>
    /// Class DisableAlarmItem.
    /// 
    /// An instance of the DisableAlarmItem class is persisted as a string and used for disabling and reenabling Alarm
    /// triggering for a source and a set of event types.
    /// </summary>
    [DataContract(Name = "DisableAlarmItem", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class DisableAlarmItem
    {
        #region ctor

        /// <summary>
        /// Leaves every property at its default, so EventTypes stays null until it is set or
        /// LoadXml creates it.
        /// </summary>
        public DisableAlarmItem()
        {
        }

        /// <summary>
        /// AvailableEventTypes and Comment are not set here. The eventTypes list is stored by
        /// reference, so later changes the caller makes to it show up in this item.
        /// </summary>
        public DisableAlarmItem(Guid disableAlarmItemId, Guid sourceId, string sourceName, DateTime time, List<VideoOS.EventServer.Common.Domain.Config.EventType> eventTypes)
        {
            DisableAlarmItemId = disableAlarmItemId;
            SourceId = sourceId;
            SourceName = sourceName;
            Time = time;
            EventTypes = eventTypes;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the disable alarm item id.
        /// </summary>
        /// <value>The disable alarm item id.</value>
        [DataMember]
        public virtual Guid DisableAlarmItemId { protected set; get; }

        /// <summary>
        /// Gets or sets the source id.
        /// </summary>
        /// <value>The source id.</value>
        [DataMember]
        public virtual Guid SourceId { set; get; }

        /// <summary>
        /// Gets or sets the name of the source for easier readable presentation
        /// </summary>
        /// <value>The name of the source.</value>
        [DataMember]
        public virtual string SourceName { set; get; }

        /// <summary>
        /// Gets or sets the time. This is the time when the DisableItem expires
        /// </summary>
        /// <value>The time.</value>
        [DataMember]
        public virtual DateTime Time { set; get; }

        /// <summary>
        /// Gets or sets the event types.
        /// </summary>
        /// <value>The event types.</value>
        [DataMember]
        public List<VideoOS.EventServer.Common.Domain.Config.EventType> EventTypes { get; set; }

        /// <summary>
        /// Available events for the disabled source.
        /// </summary>
        [DataMember]
        public List<VideoOS.EventServer.Common.Domain.Config.EventType> AvailableEventTypes { get; set; }
        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        [DataMember]
        public virtual String Comment { set; get; }
        #endregion

        #region XML Serialization

        internal void WriteXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("DisableAlarmItem");
            xmlWriter.WriteElementString("DisableAlarmItemId", DisableAlarmItemId.ToString());
            xmlWriter.WriteElementString("SourceId", SourceId.ToString());
            xmlWriter.WriteElementString("SourceName", SourceName);
            // ToBinary keeps the DateTimeKind alongside the ticks, and the invariant-culture
            // integer text lets LoadXml restore the same value and kind with FromBinary.
            xmlWriter.WriteElementString("Time", Time.ToBinary().ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlWriter.WriteElementString("Comment", Comment);
            xmlWriter.WriteStartElement("EventTypes");
            // A null EventTypes still writes an empty EventTypes element, which LoadXml reads back
            // as an empty list.
            if (EventTypes != null)
            {
                foreach (VideoOS.EventServer.Common.Domain.Config.EventType eventType in EventTypes)
                {
                    // An event type with a non-empty ID is stored by its ID; otherwise its Message
                    // text is written. LoadXml matches either form.
                    if (eventType.ID != Guid.Empty)
                        xmlWriter.WriteElementString("EventType", eventType.ID.ToString());
                    else
                        xmlWriter.WriteElementString("EventType", eventType.Message);
                }
            }
            // Closes EventTypes and then DisableAlarmItem; the nesting must match the paths
            // LoadXml queries.
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Each scalar field is overwritten only when its child element exists and, for the Guids
        /// and Time, parses. Otherwise the previous value stays, so loading into a reused instance
        /// can mix old and new values.
        /// </summary>
        internal void LoadXml(XmlNode xmlNode)
        {
            XmlNode idNode = xmlNode.SelectSingleNode("DisableAlarmItemId");
            if (idNode != null)
            {
                Guid guid;
                bool b = Guid.TryParse(idNode.InnerText, out guid);
                if (b)
                {
                    DisableAlarmItemId = guid;
                }
            }
             XmlNode sourceIdNode = xmlNode.SelectSingleNode("SourceId");
            if (sourceIdNode != null)
            {
                Guid guid;
                bool b = Guid.TryParse(sourceIdNode.InnerText, out guid);
                if (b)
                {
                    SourceId = guid;
                }
            }
            XmlNode sourceNameNode = xmlNode.SelectSingleNode("SourceName");
            if (sourceNameNode != null)
            {
                SourceName = sourceNameNode.InnerText;
            }
            XmlElement timeElement = xmlNode.SelectSingleNode("Time") as XmlElement;
            if (timeElement != null)
            {
                long res;
                // Expects the long that WriteXml produced; non-numeric text leaves Time unchanged.
                if (long.TryParse(timeElement.InnerText, out res))
                {
                    Time = DateTime.FromBinary(res);
                }
            }
            XmlNode commentNode = xmlNode.SelectSingleNode("Comment");
            if (commentNode != null)
            {
                Comment = commentNode.InnerText;
            }

            // EventTypes is always reset, so after loading it holds only types found in the XML,
            // never earlier entries.
            if (EventTypes == null)
                EventTypes = new List<VideoOS.EventServer.Common.Domain.Config.EventType>();
            else
                EventTypes.Clear();

            // Stored entries are resolved to instances from this list rather than rebuilt from the
            // XML text.
            VideoOS.EventServer.Common.Domain.Config.EventType[] availableEventTypes =
                ConfigFilterManager.Instance.GetEventTypes("en-US");

            XmlNodeList eventTypesElements = xmlNode.SelectNodes("EventTypes/EventType");

            foreach (XmlElement xmlElement in eventTypesElements.OfType<XmlElement>())
            {
                foreach (VideoOS.EventServer.Common.Domain.Config.EventType availableEventType in availableEventTypes)
                {
                    // Text equal to a type's ID string or to its Message counts as a match. The
                    // break keeps only the first match per entry, and entries matching no
                    // available type are dropped without error.
                    if (xmlElement.InnerText.Equals(availableEventType.ID.ToString()) || xmlElement.InnerText.Equals(availableEventType.Message))
                    {
                        EventTypes.Add(availableEventType);
                        break;
                    }
                }
            }
        }
        #endregion

        #region ExtensionData
        protected ExtensionDataObject _extensionData;
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }
        #endregion

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Time out: ");
            // Time is compared with DateTime.UtcNow, so it is treated as a UTC expiry. For
            // example, 30 hours ahead formats as "1.06:00:00" and 90 minutes ahead as "01:30:00".
            // A span under one day, including an already expired one, takes the second branch.
            TimeSpan ts = Time - DateTime.UtcNow;
            if (ts.TotalDays >= 1)
            {
                sb.Append(ts.ToString(@"d\.hh\:mm\:ss", System.Globalization.CultureInfo.CurrentCulture));
            }
            else
            {
                sb.Append(ts.ToString(@"hh\:mm\:ss", System.Globalization.CultureInfo.CurrentCulture));
            }

            sb.Append(", Source: ");
            sb.Append(SourceName);
            sb.Append(", Events: ");
            if (EventTypes != null)
            {
                // Messages are joined with ", " and no trailing separator; a null list leaves
                // nothing after "Events: ".
                for (int i = 0; i < EventTypes.Count; i++)
                {
                    sb.Append(EventTypes[i].Message);
                    if (i < EventTypes.Count - 1)
                        sb.Append(", ");
                }
            }
            sb.Append(", Comment: ");
            sb.Append(Comment);
            return sb.ToString();
        }
    }
}
