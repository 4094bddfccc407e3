/*
 * Carries one alarm definition as plain public fields and can render it as an XML fragment for
 * callers that exchange definitions as text. The constructor only stores its arguments, so the
 * hashtables and lists it receives are shared by reference with the caller, and later changes on
 * either side show through. getXML builds the whole document in memory, then reads it back as a
 * UTF-8 string. Keyed collections (sources, links, triggers) always produce their wrapper element
 * even when null, while the enable and disable event lists are left out entirely when null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Detailed definition of one of the required Alarm types, typically requested by the Administration client when editing alarms
    /// </summary>
    [Serializable]    
    public class ConfigAlarmDetail
    {
        /// <summary>
        /// What type of Enable rule should be used
        /// </summary>
        public enum EnableRule
        {
            /// <summary>
            /// The members start at 1, so a default-initialised EnableRule (0) matches none of
            /// them.
            /// </summary>
            Always = 1,
            TimeProfile = 2,
            EventTriggered = 3
        }

        public int id;
        public string name;
        public string descr;
        public string msg;
        public int priority;
        public string operators;
        public Hashtable sources;
        public Hashtable linkSources;
        public bool autoClose;
        public string windowId;
        public int preBuffer;
        public string color;
        public string group;
        public System.Guid timeProfileId;
        public Hashtable eventIds;
        public List<string> alarmEnableEventId;
        public List<string> alarmDisableEventId;
        public EnableRule enableRule;
        public int imageQuality;
        public int frameRate;

        /// <summary>
        /// The parameters prio and oper come in a different order from the fields they fill
        /// (priority, operators), so check argument order when adding parameters.
        /// </summary>
        public ConfigAlarmDetail(int id, string name, string descr, string msg, 
            Hashtable sources, Hashtable linkSources, int prio, string oper, 
            bool autoClose, string windowId, int preBuffer, string color, string group, 
            System.Guid timeProfileId, Hashtable eventIds, List<string> alarmEnableEventId,
            List<string> alarmDisableEventId, EnableRule enableRule, int imageQuality, int frameRate)
        {
            this.id = id;
            this.name = name;
            this.descr = descr;
            this.msg = msg;
            this.priority = prio;
            this.operators = oper; 
            this.sources = sources;
            this.linkSources = linkSources;
            this.autoClose = autoClose;
            this.windowId = windowId;
            this.preBuffer = preBuffer;
            this.color = color;
            this.group = group;
            this.timeProfileId = timeProfileId;
            this.eventIds = eventIds;
            this.alarmDisableEventId = alarmDisableEventId;
            this.alarmEnableEventId = alarmEnableEventId;
            this.enableRule = enableRule;
            this.imageQuality = imageQuality;
            this.frameRate = frameRate;
        }

        /// <summary>
        /// Alarm definition Id as a string
        /// </summary>
        public string idstr
        {
            get { return id.ToString(); }
        }

        /// <summary>
        /// Returns the alarm definition as an XML string
        /// </summary>
        /// <returns></returns>
        public string getXML()
        {
            // The writer buffers into this stream, and the stream is then rewound and read back to
            // produce the returned string.
            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8))
                {
                    // No WriteStartDocument call is made, so the output has no XML declaration and
                    // starts directly with the alarm element.
                    writer.WriteStartElement("alarm");
                    writer.WriteElementString("id", this.id.ToString());
                    writer.WriteElementString("name", this.name);
                    writer.WriteElementString("descr", this.descr);
                    writer.WriteElementString("msg", this.msg);

                    writer.WriteStartElement("sources");
                    if (this.sources != null)
                    {
                        // Only the keys of sources are written; their values are ignored, and any
                        // key that is not a string makes the cast in this foreach throw.
                        foreach (string s in this.sources.Keys)
                        {
                            writer.WriteElementString("source", s == null ? "" : s);
                        }
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("links");
                    if (this.linkSources != null)
                    {
                        foreach (string s in this.linkSources.Keys)
                        {
                            writer.WriteElementString("link", s == null ? "" : s);
                        }
                    }
                    writer.WriteEndElement();

                    // Several element names differ from the field names: operators becomes oper,
                    // windowId becomes destination, preBuffer becomes prebuffer and timeProfileId
                    // becomes timeprofileid.
                    writer.WriteElementString("priority", this.priority.ToString());
                    writer.WriteElementString("oper", this.operators);
                    // bool.ToString gives True or False, so a reader must accept that capitalised
                    // form.
                    writer.WriteElementString("autoClose", this.autoClose.ToString());
                    writer.WriteElementString("destination", this.windowId);
                    writer.WriteElementString("prebuffer", this.preBuffer.ToString());
                    writer.WriteElementString("color", this.color);
                    writer.WriteElementString("group", this.group);
                    writer.WriteElementString("imageQuality", this.imageQuality.ToString());
                    writer.WriteElementString("frameRate", this.frameRate.ToString());
                    // Guid.ToString uses the hyphenated 36-character form, and an unset profile is
                    // written as the all-zero Guid.
                    writer.WriteElementString("timeprofileid", this.timeProfileId.ToString());

                    // Unlike sources and links, this element is omitted rather than written empty
                    // when the list is null, so a reader cannot tell a null list from a missing
                    // element.
                    if (this.alarmEnableEventId != null)
                    {
                        writer.WriteStartElement("alarmEnableEvents");
                        foreach (string s in this.alarmEnableEventId)
                        {
                            writer.WriteElementString("Id", s);
                        }
                        writer.WriteEndElement();
                    }

                    if (this.alarmDisableEventId != null)
                    {
                        writer.WriteStartElement("alarmDisableEvents");
                        foreach (string s in this.alarmDisableEventId)
                        {
                            writer.WriteElementString("Id", s);
                        }
                        writer.WriteEndElement();
                    }
                    // The enum is written as its number, for example TimeProfile is written as 2.
                    writer.WriteElementString("enableRule", ((int)this.enableRule).ToString());

                    writer.WriteStartElement("triggers");
                    if (this.eventIds != null)
                    {
                        // Each trigger pairs an event id (the key) with a server id (the value),
                        // written as two attributes on an empty event element.
                        foreach(string s in this.eventIds.Keys)
                        {
                            writer.WriteStartElement("event");
                            writer.WriteAttributeString("eventid", s == null ? "" : s);
                            // Convert.ToString turns a null value into an empty string, so
                            // serverid is always present.
                            writer.WriteAttributeString("serverid", Convert.ToString(this.eventIds[s]));
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                    // Flush must come before the Seek, or the buffered tail of the XML would not
                    // yet be in the stream and the read would be cut short.
                    writer.Flush();
                    ms.Seek(0, SeekOrigin.Begin);
                    StreamReader r = new StreamReader(ms, Encoding.UTF8);
                    return r.ReadToEnd();
                }
            }
        }
    }
}
