using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an AlarmDefinition Configuration Item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AlarmDefinition : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of an AlarmDefinition Configuration Item
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="alarmDefinition"></param>
        public AlarmDefinition(ServerId serverId, ConfigurationItem alarmDefinition) : base(serverId, alarmDefinition)
        { }
        /// <summary>
        /// Creates an instance of an AlarmDefinition Configuration Item.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path">Path to the ConfigurationItem</param>
        public AlarmDefinition(ServerId serverId, string path)
            : base(serverId, path)
        { }
        /// <summary>
        /// Creates an instance of an AlarmDefinition Configuration Item.
        /// </summary>
        /// <param name="fqid">The FQID object representing this AlarmDefinition Configuration Item</param>
        public AlarmDefinition(FQID fqid)
            : base(fqid)
        { }
        /// <summary>
        /// AlarmDefinition Enabled
        /// </summary>
        public bool Enabled
        {
            // The flag lives on the item's EnableProperty, not in the property list used by the
            // other accessors.
            get
            {
                return Wrapper.ConfigurationItem.EnableProperty.Enabled;
            }
            set
            {
                // Only the local copy changes here; IsDirty marks the item so a later save sends
                // the change to the server.
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition Id
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                // Read-only: there is no setter, so the id can only come from the server-side
                // item.
                return Wrapper.GetPropertyValue("Id");
            }
        }
        /// <summary>
        /// The actual values of the property EventTypeGroup
        /// </summary>
        /// <returns>A Dictionary with string as key and string as value</returns>
        public Dictionary<string, string> EventTypeGroupValues
        {
            // Fetched from the wrapper on every read, so each access may return a new dictionary;
            // cache it if it is read in a loop.
            get { return Wrapper.GetEnumValues("EventTypeGroup"); }
        }
        /// <summary>
        /// AlarmDefinition EventTypeGroup
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EventTypeGroup
        {
            get
            {
                // Values are passed through as strings; pick a valid one from EventTypeGroupValues
                // before assigning.
                return Wrapper.GetPropertyValue("EventTypeGroup");
            }
            set
            {
                // The value is not checked against EventTypeGroupValues here, so an invalid entry
                // only shows up when the item is saved.
                Wrapper.SetPropertyValue("EventTypeGroup", value);
                // Setting IsDirty after the write keeps the pair consistent: without it the new
                // value would never be sent on save.
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// The actual values of the property EventType
        /// </summary>
        /// <returns>A Dictionary with string as key and string as value</returns>
        public Dictionary<string, string> EventTypeValues
        {
            // The allowed values are read fresh from the wrapper on each access.
            get { return Wrapper.GetEnumValues("EventType"); }
        }
        /// <summary>
        /// AlarmDefinition EventType
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EventType
        {
            get
            {
                return Wrapper.GetPropertyValue("EventType");
            }
            set
            {
                // As with the other string setters, no validation happens locally; the dirty flag
                // queues the change for the next save.
                Wrapper.SetPropertyValue("EventType", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition SourceList
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string SourceList
        {
            get
            {
                return Wrapper.GetPropertyValue("SourceList");
            }
            set
            {
                // The list is stored as one string exactly as given; this accessor does no
                // splitting or joining.
                Wrapper.SetPropertyValue("SourceList", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// The actual values of the property EnableRule
        /// </summary>
        /// <returns>A Dictionary with string as key and string as value</returns>
        public Dictionary<string, string> EnableRuleValues
        {
            // Keys and values come straight from the wrapper's enum list for EnableRule.
            get { return Wrapper.GetEnumValues("EnableRule"); }
        }
        /// <summary>
        /// AlarmDefinition EnableRule
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EnableRule
        {
            get
            {
                return Wrapper.GetPropertyValue("EnableRule");
            }
            set
            {
                // The value is stored as given; IsDirty below makes it part of the next save.
                Wrapper.SetPropertyValue("EnableRule", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition TimeProfile
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TimeProfile
        {
            get
            {
                return Wrapper.GetPropertyValue("TimeProfile");
            }
            set
            {
                // Stored verbatim; no lookup against known profiles is done here.
                Wrapper.SetPropertyValue("TimeProfile", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition EnableEventList
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EnableEventList
        {
            get
            {
                return Wrapper.GetPropertyValue("EnableEventList");
            }
            set
            {
                // Same pattern as the other lists: a single string, written as is and flagged
                // dirty.
                Wrapper.SetPropertyValue("EnableEventList", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition DisableEventList
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DisableEventList
        {
            get
            {
                return Wrapper.GetPropertyValue("DisableEventList");
            }
            set
            {
                // Written verbatim and flagged dirty for the next save.
                Wrapper.SetPropertyValue("DisableEventList", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition ManagementTimeoutTime
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ManagementTimeoutTime
        {
            get
            {
                // The time arrives as a string; this accessor does no numeric conversion, so
                // callers must parse it themselves.
                return Wrapper.GetPropertyValue("ManagementTimeoutTime");
            }
            set
            {
                // Any string is accepted here, including non-numeric text; the wrapper receives it
                // unchanged.
                Wrapper.SetPropertyValue("ManagementTimeoutTime", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition ManagementTimeoutEventList
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ManagementTimeoutEventList
        {
            get
            {
                return Wrapper.GetPropertyValue("ManagementTimeoutEventList");
            }
            set
            {
                // Written verbatim and flagged dirty for the next save.
                Wrapper.SetPropertyValue("ManagementTimeoutEventList", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition RelatedCameraList
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RelatedCameraList
        {
            get
            {
                return Wrapper.GetPropertyValue("RelatedCameraList");
            }
            set
            {
                // Written verbatim and flagged dirty for the next save.
                Wrapper.SetPropertyValue("RelatedCameraList", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// The actual values of the property MapType
        /// </summary>
        /// <returns>A Dictionary with string as key and string as value</returns>
        public Dictionary<string, string> MapTypeValues
        {
            // The map types are read fresh from the wrapper on each access.
            get { return Wrapper.GetEnumValues("MapType"); }
        }
        /// <summary>
        /// AlarmDefinition MapType
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string MapType
        {
            get
            {
                return Wrapper.GetPropertyValue("MapType");
            }
            set
            {
                // Stored as given, with no check against MapTypeValues.
                Wrapper.SetPropertyValue("MapType", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// The actual values of the property RelatedMap
        /// </summary>
        /// <returns>A Dictionary with string as key and string as value</returns>
        public Dictionary<string, string> RelatedMapValues
        {
            // The choices are read fresh from the wrapper on each access.
            get { return Wrapper.GetEnumValues("RelatedMap"); }
        }
        /// <summary>
        /// AlarmDefinition RelatedMap
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RelatedMap
        {
            get
            {
                return Wrapper.GetPropertyValue("RelatedMap");
            }
            set
            {
                // Stored as given, with no check against RelatedMapValues.
                Wrapper.SetPropertyValue("RelatedMap", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition Owner
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Owner
        {
            get
            {
                return Wrapper.GetPropertyValue("Owner");
            }
            set
            {
                // The owner is stored as a plain string; no account lookup happens here.
                Wrapper.SetPropertyValue("Owner", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// The actual values of the property Priority
        /// </summary>
        /// <returns>A Dictionary with string as key and string as value</returns>
        public Dictionary<string, string> PriorityValues
        {
            // Priority choices arrive as string pairs; the numeric meaning, if any, is not
            // interpreted here.
            get { return Wrapper.GetEnumValues("Priority"); }
        }
        /// <summary>
        /// AlarmDefinition Priority
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Priority
        {
            get
            {
                return Wrapper.GetPropertyValue("Priority");
            }
            set
            {
                // Stored as given, with no check against PriorityValues.
                Wrapper.SetPropertyValue("Priority", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// The actual values of the property Category
        /// </summary>
        /// <returns>A Dictionary with string as key and string as value</returns>
        public Dictionary<string, string> CategoryValues
        {
            // Category choices are read fresh from the wrapper on each access.
            get { return Wrapper.GetEnumValues("Category"); }
        }
        /// <summary>
        /// AlarmDefinition Category
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Category
        {
            get
            {
                return Wrapper.GetPropertyValue("Category");
            }
            set
            {
                // Stored as given, with no check against CategoryValues.
                Wrapper.SetPropertyValue("Category", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition TriggerEventlist
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TriggerEventlist
        {
            get
            {
                // The name's spelling ("Eventlist") must match the server property key exactly, so
                // keep it as it is.
                return Wrapper.GetPropertyValue("TriggerEventlist");
            }
            set
            {
                Wrapper.SetPropertyValue("TriggerEventlist", value);
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition AutoClose
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AutoClose
        {
            get
            {
                // The flag is stored as text, so it must be parsed on every read.
                var val = Wrapper.GetPropertyValue("AutoClose");
                Boolean retVal;
                // Boolean.TryParse ignores case and surrounding whitespace, so "True", "true" and
                // " TRUE " all give true.
                if(Boolean.TryParse(val, out retVal))
                {
                    return retVal;
                }
                // A missing, empty or unparsable value reads as false rather than throwing.
                return false;
            }
            set
            {
                // bool.ToString() writes "True" or "False", which the getter parses back.
                Wrapper.SetPropertyValue("AutoClose", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <summary>
        /// AlarmDefinition AssignableToAdmins
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AssignableToAdmins
        {
            get
            {
                // Stored as text like AutoClose and read back the same way.
                var val = Wrapper.GetPropertyValue("AssignableToAdmins");
                Boolean retVal;
                if (Boolean.TryParse(val, out retVal))
                {
                    return retVal;
                }
                // A missing, empty or unparsable value reads as false.
                return false;
            }
            set
            {
                // Written as "True" or "False" so the getter's TryParse can read it back.
                Wrapper.SetPropertyValue("AssignableToAdmins", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
