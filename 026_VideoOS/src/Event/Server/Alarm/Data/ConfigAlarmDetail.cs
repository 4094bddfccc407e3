using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using VideoOS.Central.Util;

namespace VideoOS.Event.Server.Alarm.Data
{
    /// <summary>
    /// Alarm config details
    /// </summary>
    public class ConfigAlarmDetail
    {
        /// <summary>
        /// Gets or sets a value indicating whether AutoClose 
        /// </summary>
        public bool AutoClose { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a admininstrator may be assigned to the Alarm
        /// </summary>
        public bool AssignableToAdmins { get; set; }

        /// <summary>
        /// Gets or sets  IdNumber
        /// </summary>
        public int IdNumber { get; set; }

        /// <summary>
        /// Gets or sets the alarm Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets  the alarm priority
        /// </summary>
        public Guid Priority { get; set; }

        /// <summary>
        /// Gets or sets Category
        /// </summary>
        public Guid Category { get; set; }

        /// <summary>
        /// Gets or sets timeprofile id
        /// </summary>
        public Guid TimeProfileId { get; set; }

        /// <summary>
        /// Gets or setsver name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets  description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets event type
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Gets or sets operators
        /// </summary>
        public string Operators { get; set; }

        /// <summary>
        /// Gets or sets hashtable of Sources
        /// </summary>
        public Hashtable Sources { get; set; }

        /// <summary>
        /// Gets or sets a hashtable of the link sources
        /// </summary>
        public Hashtable LinkSources { get; set; }

        /// <summary>
        /// Gets or sets a value of enum which determines which type of rule it is. "Always", "Disable or Enable Events"
        /// </summary>
        public EnableRuleType EnableRule { get; set; }

        /// <summary>
        /// Gets or sets the map type. 
        /// </summary>
        public Int32 MapType { get; set; }

        /// <summary>
        /// Gets or sets a list of the AlarmDisableEventId
        /// </summary>
        public List<string> AlarmDisableEventId { get; set; }

        /// <summary>
        /// Gets or sets the hashtable of eventIds
        /// </summary>
        public Hashtable EventIds { get; set; }

        /// <summary>
        /// Gets or sets the hashtable of the management timeout events
        /// </summary>
        public Hashtable ManagementTimeoutEvents { get; set; }

        /// <summary>
        /// Gets or sets the management timeout time
        /// </summary>
        public TimeSpan ManagementTimeoutTime { get; set; }

        /// <summary>
        /// Gets or sets a list of AlarmEnableEventId
        /// </summary>
        public List<string> AlarmEnableEventId { get; set; }

        /// <summary>
        /// Gets or sets a list of all alarmactions used by the alarm
        /// </summary>
        public List<ConfigAlarmAction> AlarmActions { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigAlarmDetail"/> class.
        /// </summary>
        public ConfigAlarmDetail()
            : this(
                0,
                Guid.Empty,
                "",
                "",
                "",
                new Hashtable(),
                new Hashtable(),
                Constants.PriorityHigh,
                Guid.Empty,
                "",
                false,
                true,
                Guid.Empty,
                new Hashtable(),
                new List<string>().AsReadOnly(),
                new List<string>().AsReadOnly(),
                EnableRuleType.Always,
                new Hashtable(),
                new TimeSpan(),
                new List<ConfigAlarmAction>().AsReadOnly(),
                0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigAlarmDetail"/> class.
        /// </summary>
        /// <param name="cad">ConfigAlarmDetail</param>
        public ConfigAlarmDetail(ConfigAlarmDetail cad)
            : this(
                cad.IdNumber,
                cad.Id,
                cad.Name,
                cad.Description,
                cad.EventType,
                cad.Sources,
                cad.LinkSources,
                cad.Priority,
                cad.Category,
                cad.Operators,
                cad.AutoClose,
                cad.AssignableToAdmins,
                cad.TimeProfileId,
                cad.EventIds,
                cad.AlarmEnableEventId.AsReadOnly(),
                cad.AlarmDisableEventId.AsReadOnly(),
                cad.EnableRule,
                cad.ManagementTimeoutEvents,
                cad.ManagementTimeoutTime,
                cad.AlarmActions.AsReadOnly(),
                cad.MapType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigAlarmDetail"/> class.
        /// </summary>
        /// <param name="idNumber">mumber in the alarm system</param>
        /// <param name="id">alarm id from administration</param>
        /// <param name="name">alarm name from administration</param>
        /// <param name="description">alarm description from administration</param>
        /// <param name="eventType">event that triggers the alarm</param>
        /// <param name="sources">source devices for the event</param>
        /// <param name="linkSources">alarm link source devices</param>
        /// <param name="priority">priority of the alarm</param>
        /// <param name="category">category of the alarm</param>
        /// <param name="operators">list of operators who can see the alarm</param>
        /// <param name="autoClose">indicates if Alarm may be auto-closed</param>
        /// <param name="assignableToAdmins">indicates Admin is able to assign the Alarm to others. For example, if new operators are created.</param>
        /// <param name="timeProfileId">time profile for when the alarm us active</param>
        /// <param name="eventIds">list of events that trigger the alarm</param>
        /// <param name="alarmEnableEventId">List of events which will trigger the enabling of alarms</param>
        /// <param name="alarmDisableEventId">List of events which will trigger the disabling of alarms</param>
        /// <param name="enableRule">Enum which determines which enable rule Always, Event.</param>
        /// <param name="managementTimeoutEvents">Hashtable of the events that can trigger a management timeout event.</param>
        /// <param name="managementTimeoutTime">The timeout time after an event has been triggered. On reset of timer the alarm values is reset to default.</param>
        /// <param name="alarmActions">List of alarmactions that should be triggered when this alarm action is used</param>
        /// <param name="mapType">Id of gismap that this alarm is connected with</param>
        public ConfigAlarmDetail(
            int idNumber,
            Guid id,
            string name,
            string description,
            string eventType,
            Hashtable sources,
            Hashtable linkSources,
            Guid priority,
            Guid category,
            string operators,
            bool autoClose,
            bool assignableToAdmins,
            Guid timeProfileId,
            Hashtable eventIds,
            ReadOnlyCollection<string> alarmEnableEventId,
            ReadOnlyCollection<string> alarmDisableEventId,
            EnableRuleType enableRule,
            Hashtable managementTimeoutEvents,
            TimeSpan managementTimeoutTime,
            ReadOnlyCollection<ConfigAlarmAction> alarmActions,
            int mapType)
        {
            // Hashtables are stored by reference, so an instance made by the copy constructor
            // shares them with its source, while the list arguments are copied into new lists
            // below.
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
            TimeProfileId = timeProfileId;
            EventIds = eventIds;
            // Copying into a new List makes these properties writable lists even though the
            // constructor takes read-only collections.
            AlarmDisableEventId = new List<string>(alarmDisableEventId);
            AlarmEnableEventId = new List<string>(alarmEnableEventId);
            EnableRule = enableRule;
            ManagementTimeoutEvents = managementTimeoutEvents;
            ManagementTimeoutTime = managementTimeoutTime;
            MapType = mapType;
            AlarmActions = new List<ConfigAlarmAction>(alarmActions);
        }

        /// <summary>
        /// Write alarm details and alarm actions to the configuration
        /// </summary>
        /// <param name="xmlWriter">The xmlwriter is given a writer to xml contents</param>
        /// use of sources and alarmsources is correct.
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "legacy code")]
        internal void WriteConfigurationXml(XmlWriter xmlWriter)
        {
            // Write alarm
            xmlWriter.WriteStartElement("alarm");
            // Invariant culture keeps the number free of locale-specific formatting, so the XML
            // reads the same on any server.
            xmlWriter.WriteElementString("id", IdNumber.ToString(CultureInfo.InvariantCulture));
            // Guid.ToString() gives the hyphenated 36-character form.
            xmlWriter.WriteElementString("guid", Id.ToString());
            xmlWriter.WriteElementString("name", Name);
            xmlWriter.WriteElementString("descr", Description);
            xmlWriter.WriteElementString("msgId", EventType);
            xmlWriter.WriteStartElement("sources");
            // When Sources is null the "sources" element is still written, but empty.
            if (Sources != null)
            {
                // Each key is cast to string, so a Hashtable key of any other type throws
                // InvalidCastException here.
                foreach (string key in Sources.Keys)
                {
                    xmlWriter.WriteElementString("source", key ?? "");
                }
            }

            xmlWriter.WriteEndElement();

            // The "links" element is always written, even when it has no children.
            xmlWriter.WriteStartElement("links");
            if (Sources != null)
            {
                foreach (string key in LinkSources.Keys)
                {
                    xmlWriter.WriteElementString("link", key ?? "");
                }
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteElementString("priority", Priority.ToString());
            xmlWriter.WriteElementString("category", Category.ToString());
            xmlWriter.WriteElementString("oper", Operators);
            // bool.ToString() writes "True" or "False", capitalised, not the XML Schema
            // "true"/"false".
            xmlWriter.WriteElementString("autoClose", AutoClose.ToString());
            xmlWriter.WriteElementString("assignableToAdmins", AssignableToAdmins.ToString());
            xmlWriter.WriteElementString("timeprofileid", TimeProfileId.ToString());

            // A null list leaves out the whole "alarmEnableEvents" element. An empty list still
            // writes an empty element.
            if (AlarmEnableEventId != null)
            {
                xmlWriter.WriteStartElement("alarmEnableEvents");
                foreach (var alarmEnableEventIdLocal in AlarmEnableEventId)
                {
                    xmlWriter.WriteElementString("Id", alarmEnableEventIdLocal);
                }

                xmlWriter.WriteEndElement();
            }

            // Same rule as the enable events: null leaves out the element, empty writes an empty
            // one.
            if (AlarmDisableEventId != null)
            {
                xmlWriter.WriteStartElement("alarmDisableEvents");
                foreach (string alarmDisableEventIdLocal in AlarmDisableEventId)
                {
                    xmlWriter.WriteElementString("Id", alarmDisableEventIdLocal);
                }

                xmlWriter.WriteEndElement();
            }

            // The enum is written as its underlying integer, not its name, so reordering or
            // renumbering EnableRuleType changes what the XML means.
            xmlWriter.WriteElementString("enableRule", ((int)EnableRule).ToString(CultureInfo.InvariantCulture) ?? "");

            // Write triggers/events
            xmlWriter.WriteStartElement("triggers");
            if (EventIds != null)
            {
                foreach (string key in EventIds.Keys)
                {
                    xmlWriter.WriteStartElement("event");
                    xmlWriter.WriteAttributeString("eventid", key ?? "");
                    // string.Concat on a single object gives an empty string for a null value and
                    // the value's ToString() otherwise.
                    xmlWriter.WriteAttributeString("serverid", string.Concat(EventIds[key]));
                    xmlWriter.WriteEndElement();
                }
            }

            xmlWriter.WriteEndElement();

            // Write timeout details
            xmlWriter.WriteStartElement("managementTimeoutEvents");
            if (ManagementTimeoutEvents != null)
            {
                foreach (string key in ManagementTimeoutEvents.Keys)
                {
                    xmlWriter.WriteStartElement("event");
                    xmlWriter.WriteAttributeString("eventid", key ?? "");
                    xmlWriter.WriteAttributeString("serverid", string.Concat(ManagementTimeoutEvents[key]));
                    xmlWriter.WriteEndElement();
                }
            }

            xmlWriter.WriteEndElement();
            // TimeSpan.ToString() uses the constant "c" format. For example, five minutes is
            // written as "00:05:00".
            xmlWriter.WriteElementString("managementTimeoutTime", ManagementTimeoutTime.ToString());

            xmlWriter.WriteElementString("mapType", MapType.ToString(CultureInfo.InvariantCulture));

            // Write alarm actions
            xmlWriter.WriteStartElement("alarmActions");
            if (AlarmActions != null)
            {
                // Each action is written as id, actionType and data, in that order. ActionType is
                // written through its ToString().
                foreach (ConfigAlarmAction aa in AlarmActions)
                {
                    xmlWriter.WriteStartElement("alarmAction");
                    xmlWriter.WriteElementString("id", aa.Id.ToString());
                    xmlWriter.WriteElementString("actionType", aa.ActionType.ToString());
                    xmlWriter.WriteElementString("data", aa.Data);
                    xmlWriter.WriteEndElement();
                }
            }

            xmlWriter.WriteEndElement();
            // This closes the outer "alarm" element opened at the start. Every start element above
            // must be matched before this point.
            xmlWriter.WriteEndElement();
        }
    }
}
