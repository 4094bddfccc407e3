using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;
using VideoOS.EventServer.Common.Configuration;
using VideoOS.Central.Util;
using VideoOS.EventServer.Events.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// Configuration of an alarm
    /// </summary>
    public class ConfigAlarmDetail
    {
        /// <summary>
        /// Should alarm be closed automatically when event stops.
        /// </summary>
        public bool AutoClose { get; set; }

        /// <summary>
        /// Can alarm be assigned to admins instance.
        /// </summary>
        public bool AssignableToAdmins { get; set; }

        /// <summary>
        /// Whether the alarm operator has to select an alarm reason when closing the alarm.
        /// </summary>
        public bool RequireReasonOnClose { get; set; }

        /// <summary>
        /// Whether the alarm operator has to add a comment when closing the alarm.
        /// RequireReasonOnClose must be enabled for this to take effect.
        /// </summary>
        public bool RequireCommentOnClose { get; set; }


        /// <summary>
        /// Item number, needed for displaying the alarm in user interface with short name
        /// </summary>
        public int IdNumber { get; set; }

        /// <summary>
        /// Alarm Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Id of Priority
        /// </summary>
        public Guid Priority { get; set; }

        /// <summary>
        /// Id of Category
        /// </summary>
        public Guid Category { get; set; }

        /// <summary>
        /// Time profile ID, if "Enable Rule" is based on a Time Profile
        /// </summary>
        public Guid TimeProfileId { get; set; }

        /// <summary>
        /// Name of alarm
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of alarm
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Event type
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Standard (as configured by manager) operator(s)
        /// </summary>
        public string Operators { get; set; }


        /// <summary>
        /// List of sources (essential hashtable)
        /// </summary>
        public Hashtable Sources { get; set; }

        /// <summary>
        /// List of linked cameras (essential hashtable)
        /// </summary>
        public Hashtable LinkSources { get; set; }

        /// <summary>
        /// How the alarm is enabled
        /// </summary>
        public EnableRuleType EnableRule { get; set; }

        /// <summary>
        /// If to display the alarm on the server maps, custom maps or not at all
        /// </summary>
        public int MapType { get; set; }

        /// <summary>
        /// Ids used for disabling the alarm
        /// </summary>
        public List<string> AlarmDisableEventId { get; set; }

        /// <summary>
        /// List of eventIds as a hashtable (LogicalId.ToString(), serverId.ToString())
        /// </summary>
        public Hashtable EventIds { get; set; }

        /// <summary>
        /// List of ManagementTimeout eventIds as a hashtable (LogicalId.ToString(), serverId.ToString())
        /// </summary>
        public Hashtable ManagementTimeoutEvents { get; set; }

        /// <summary>
        ///  The amount of time allowed between new states have been set for an alarm, 
        /// before ManagementTimeoutEvents are fired by the Event Server.
        /// Setting this to TimeSpan.Zero will disable the event from being fired.
        /// </summary>
        public TimeSpan ManagementTimeoutTime { get; set; }

        /// <summary>
        /// Ids used for enabling the alarm
        /// </summary>
        public List<string> AlarmEnableEventId { get; set; }

        /// <summary>
        /// Alarm actions to execute when the alarm event is raised.
        /// </summary>
        public List<ConfigAlarmAction> AlarmActions { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigAlarmDetail() :
            this(0, Guid.Empty, "", "", "", new Hashtable(), new Hashtable(), Constants.PriorityHigh, Guid.Empty, "",
                 false, true, true, false, Guid.Empty, new Hashtable(), new List<string>().AsReadOnly(),
                 new List<string>().AsReadOnly(), EnableRuleType.Always, new Hashtable(), TimeSpan.Zero,
                 new List<ConfigAlarmAction>().AsReadOnly(), 0)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public ConfigAlarmDetail(ConfigAlarmDetail cad) :
            this(cad.IdNumber, cad.Id, cad.Name, cad.Description, cad.EventType, cad.Sources, cad.LinkSources, cad.Priority, cad.Category, cad.Operators, cad.AutoClose, cad.AssignableToAdmins, cad.RequireReasonOnClose, cad.RequireCommentOnClose,  cad.TimeProfileId, cad.EventIds, cad.AlarmEnableEventId.AsReadOnly(), cad.AlarmDisableEventId.AsReadOnly(), cad.EnableRule, cad.ManagementTimeoutEvents, cad.ManagementTimeoutTime, cad.AlarmActions.AsReadOnly(), cad.MapType)
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="idNumber"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="eventType"></param>
        /// <param name="sources"></param>
        /// <param name="linkSources"></param>
        /// <param name="priority"></param>
        /// <param name="category"></param>
        /// <param name="operators"></param>
        /// <param name="autoClose"></param>
        /// <param name="assignableToAdmins"></param>
        /// <param name="requireReasonOnClose"></param>
        /// <param name="requireCommentOnClose"></param>
        /// <param name="timeProfileId"></param>
        /// <param name="eventIds"></param>
        /// <param name="alarmEnableEventId"></param>
        /// <param name="alarmDisableEventId"></param>
        /// <param name="enableRule"></param>
        /// <param name="managementTimeoutEvents"></param>
        /// <param name="managementTimeoutTime"></param>
        /// <param name="alarmActions"></param>
        /// <param name="mapType"></param>
        public ConfigAlarmDetail(int idNumber, Guid id, string name, string description, string eventType, Hashtable sources, Hashtable linkSources, Guid priority, Guid category, string operators, bool autoClose, bool assignableToAdmins, bool requireReasonOnClose, bool requireCommentOnClose, Guid timeProfileId, Hashtable eventIds, ReadOnlyCollection<string> alarmEnableEventId, ReadOnlyCollection<string> alarmDisableEventId, EnableRuleType enableRule, Hashtable managementTimeoutEvents, TimeSpan managementTimeoutTime, ReadOnlyCollection<ConfigAlarmAction> alarmActions, int mapType)
        {
            // Sources, LinkSources, EventIds and ManagementTimeoutEvents are stored by reference,
            // so a detail made by the copy constructor shares those hashtables with its source.
            IdNumber = idNumber;
            Id = id;
            Name = name;
            Description = description;
            EventType = eventType;
            Priority = priority;
            Category = category;
            Operators = operators;
            Sources = sources;
            LinkSources = linkSources;
            AutoClose = autoClose;
            AssignableToAdmins = assignableToAdmins;
            RequireReasonOnClose = requireReasonOnClose;
            RequireCommentOnClose = requireCommentOnClose;
            TimeProfileId = timeProfileId;
            EventIds = eventIds;
            // The lists are copied so the read-only views from the default constructor become
            // editable lists, and copies never share list instances.
            AlarmDisableEventId = new List<string>(alarmDisableEventId);
            AlarmEnableEventId = new List<string>(alarmEnableEventId);
            EnableRule = enableRule;
            ManagementTimeoutEvents = managementTimeoutEvents;
            ManagementTimeoutTime = managementTimeoutTime;
            MapType = mapType;
            AlarmActions = new List<ConfigAlarmAction>(alarmActions);
        }


        /// <summary>
        /// Create XML node that can be sent to an alarm management plug-in
        /// </summary>
        /// <param name="xmlWriter"></param>
        public void WriteConfigurationXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("alarm");
            // IdNumber is the short item number, not the Guid, and the invariant culture keeps it
            // free of locale formatting.
            xmlWriter.WriteElementString("id", IdNumber.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteElementString("guid", this.Id.ToString());
            xmlWriter.WriteElementString("name", this.Name);
            xmlWriter.WriteElementString("descr", this.Description);
            xmlWriter.WriteElementString("msgId", this.EventType);
            xmlWriter.WriteStartElement("sources");
            // A null Sources still writes an empty sources element, so readers always find the
            // element.
            if (Sources != null)
            {
                // Only the keys are written; the hashtable values never reach the XML.
                foreach (string source in Sources.Keys)
                {
                    xmlWriter.WriteElementString("source", source ?? "");
                }
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("links");
            if (LinkSources != null)
            {
                foreach (string source in LinkSources.Keys)
                {
                    xmlWriter.WriteElementString("link", source ?? "");
                }
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteElementString("priority", this.Priority.ToString());
            xmlWriter.WriteElementString("category", this.Category.ToString());
            xmlWriter.WriteElementString("oper", this.Operators);
            // Boolean.ToString gives "True" or "False", capitalised, and readers must accept that
            // form.
            xmlWriter.WriteElementString("autoClose", AutoClose.ToString());
            xmlWriter.WriteElementString("assignableToAdmins", AssignableToAdmins.ToString());
            xmlWriter.WriteElementString("requireReasonOnClose", RequireReasonOnClose.ToString());
            xmlWriter.WriteElementString("requireCommentOnClose", RequireCommentOnClose.ToString());
            xmlWriter.WriteElementString("timeprofileid", this.TimeProfileId.ToString());

            // Unlike the other collections, a null enable list leaves the element out entirely
            // instead of writing it empty.
            if (this.AlarmEnableEventId != null)
            {
                xmlWriter.WriteStartElement("alarmEnableEvents");
                foreach (string id in AlarmEnableEventId)
                {
                    xmlWriter.WriteElementString("Id", id);
                }
                xmlWriter.WriteEndElement();
            }

            if (this.AlarmDisableEventId != null)
            {
                xmlWriter.WriteStartElement("alarmDisableEvents");
                foreach (string id in AlarmDisableEventId)
                {
                    xmlWriter.WriteElementString("Id", id);
                }
                xmlWriter.WriteEndElement();
            }

            // The rule is written as its numeric value, so renumbering EnableRuleType changes what
            // plug-ins read.
            xmlWriter.WriteElementString("enableRule", ((int)EnableRule).ToString(CultureInfo.InvariantCulture) ?? "");

            xmlWriter.WriteStartElement("triggers");
            if (this.EventIds != null)
            {
                // Each key is an event id and its value the server id, written together as
                // attributes of one event element.
                foreach (string id in EventIds.Keys)
                {
                    xmlWriter.WriteStartElement("event");
                    xmlWriter.WriteAttributeString("eventid", id ?? "");
                    // A null server id becomes an empty attribute rather than being left out.
                    xmlWriter.WriteAttributeString("serverid", EventIds[id]?.ToString() ?? "");
                    xmlWriter.WriteEndElement();
                }
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("managementTimeoutEvents");
            if (this.ManagementTimeoutEvents != null)
            {
                foreach (string id in ManagementTimeoutEvents.Keys)
                {
                    xmlWriter.WriteStartElement("event");
                    xmlWriter.WriteAttributeString("eventid", id ?? "");
                    xmlWriter.WriteAttributeString("serverid", ManagementTimeoutEvents[id]?.ToString() ?? "");
                    xmlWriter.WriteEndElement();
                }
            }
            xmlWriter.WriteEndElement();

            // TimeSpan.ToString uses the constant format, for example 00:05:00 for five minutes; a
            // zero value turns the timeout event off.
            xmlWriter.WriteElementString("managementTimeoutTime", ManagementTimeoutTime.ToString());
            xmlWriter.WriteElementString("mapType", MapType.ToString(CultureInfo.InvariantCulture));

            xmlWriter.WriteStartElement("alarmActions");
            if (AlarmActions != null)
            {
                foreach (ConfigAlarmAction alarmAction in AlarmActions)
                {
                    xmlWriter.WriteStartElement("alarmAction");
                    xmlWriter.WriteElementString("id", alarmAction.Id.ToString());
                    xmlWriter.WriteElementString("actionType", alarmAction.ActionType.ToString());
                    xmlWriter.WriteElementString("data", alarmAction.Data);
                    xmlWriter.WriteEndElement();
                }
            }
            xmlWriter.WriteEndElement();
            // This closes the outer alarm element opened at the start; each start element needs
            // its matching end.
            xmlWriter.WriteEndElement();
        }
    }
}
