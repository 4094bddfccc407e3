using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Server task that adds an alarm definition
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddAlarmDefinitionServerTask : ServerTask
    {
        /// <summary>
        /// The wrapper holds every field value set through this object and is what Execute sends to
        /// the server; the constructor is internal, so instances come only from inside this
        /// assembly.
        /// </summary>
        internal AddAlarmDefinitionServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Start the Add Alarm Definition Server Task
        /// </summary>
        public ServerTask Execute()
        {
            // The server method name must match the task exactly; no extra arguments are passed,
            // so all input travels as the wrapper's property values set beforehand.
            return new ServerTask(Wrapper.ExecuteMethod("AddAlarmDefinition", null));
        }

        /// <summary>
        /// The value of the Name property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }
            set
            {
                // Values are stored as strings; nothing is checked here, so an invalid value only
                // shows up when the server runs the task.
                Wrapper.SetPropertyValue("Name", value);
                // Marks the wrapper as changed so the new value counts as pending; every setter in
                // these classes does the same.
                Wrapper.IsDirty = true;
            }
        }
        
        /// <summary>
        /// The value of the Description property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Description
        {
            get
            {
                return Wrapper.GetPropertyValue("Description");
            }
            set
            {
                Wrapper.SetPropertyValue("Description", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The Dictionary of key value pairs possible for the EventTypeGroup property
        /// The keys of this dictionary can be used with the EventTypeGroup property
        /// </summary>
        public Dictionary<string, string> EventTypeGroupValues
        {
            get
            {
                // The keys of this dictionary are what EventTypeGroup accepts; the set is supplied
                // by the server rather than fixed in code.
                return Wrapper.GetEnumValues("EventTypeGroup");
            }
        }

        /// <summary>
        /// The value of the EventTypeGroup property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string EventTypeGroup
        {
            get
            {
                return Wrapper.GetPropertyValue("EventTypeGroup");
            }
            set
            {
                // Setting the group does not clear EventType, so a caller that changes the group
                // should pick EventType again from EventTypeValues.
                Wrapper.SetPropertyValue("EventTypeGroup", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The Dictionary of key value pairs possible for the EventType property
        /// The keys of this dictionary can be used with the EventType property
        /// </summary>
        public Dictionary<string, string> EventTypeValues
        {
            get
            {
                // The possible event types are read from the wrapper each time, so the set can
                // differ after EventTypeGroup changes.
                return Wrapper.GetEnumValues("EventType");
            }
        }

        /// <summary>
        /// The value of the EventType property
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
                Wrapper.SetPropertyValue("EventType", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the SourceList property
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
                // The list is passed as one string in whatever form the server expects; this class
                // does not split or validate it.
                Wrapper.SetPropertyValue("SourceList", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The Dictionary of key value pairs possible for the EnableRule property
        /// The keys of this dictionary can be used with the EnableRule property
        /// </summary>
        public Dictionary<string, string> EnableRuleValues
        {
            get
            {
                return Wrapper.GetEnumValues("EnableRule");
            }
        }

        /// <summary>
        /// The value of the EnableRule property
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
                // Only keys from EnableRuleValues are meaningful here; any other string is still
                // stored as given.
                Wrapper.SetPropertyValue("EnableRule", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the TimeProfile property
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
                Wrapper.SetPropertyValue("TimeProfile", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the EnableEventList property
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
                Wrapper.SetPropertyValue("EnableEventList", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the DisableEventList property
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
                Wrapper.SetPropertyValue("DisableEventList", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the ManagementTimeoutTime property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ManagementTimeoutTime
        {
            get
            {
                return Wrapper.GetPropertyValue("ManagementTimeoutTime");
            }
            set
            {
                // Kept as a string, so the time is passed through in the server's own format
                // without parsing.
                Wrapper.SetPropertyValue("ManagementTimeoutTime", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the ManagementTimeoutEventList property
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
                Wrapper.SetPropertyValue("ManagementTimeoutEventList", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the RelatedCameraList property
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
                Wrapper.SetPropertyValue("RelatedCameraList", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The Dictionary of key value pairs possible for the MapType property
        /// The keys of this dictionary can be used with the MapType property
        /// </summary>
        public Dictionary<string, string> MapTypeValues
        {
            get
            {
                return Wrapper.GetEnumValues("MapType");
            }
        }

        /// <summary>
        /// The value of the MapType property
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
                // RelatedMapValues is read separately, so a caller may need to read it again after
                // changing MapType.
                Wrapper.SetPropertyValue("MapType", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The Dictionary of key value pairs possible for the RelatedMap property
        /// The keys of this dictionary can be used with the RelatedMap property
        /// </summary>
        public Dictionary<string, string> RelatedMapValues
        {
            get
            {
                return Wrapper.GetEnumValues("RelatedMap");
            }
        }

        /// <summary>
        /// The value of the RelatedMap property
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
                Wrapper.SetPropertyValue("RelatedMap", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the Owner property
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
                Wrapper.SetPropertyValue("Owner", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The Dictionary of key value pairs possible for the Priority property
        /// The keys of this dictionary can be used with the Priority property
        /// </summary>
        public Dictionary<string, string> PriorityValues
        {
            get
            {
                return Wrapper.GetEnumValues("Priority");
            }
        }

        /// <summary>
        /// The value of the Priority property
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
                // Priority here is a string key from PriorityValues, unlike the int Priority on
                // the generic event task.
                Wrapper.SetPropertyValue("Priority", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The Dictionary of key value pairs possible for the Category property
        /// The keys of this dictionary can be used with the Category property
        /// </summary>
        public Dictionary<string, string> CategoryValues
        {
            get
            {
                return Wrapper.GetEnumValues("Category");
            }
        }

        /// <summary>
        /// The value of the Category property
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
                Wrapper.SetPropertyValue("Category", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the TriggerEventlist property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TriggerEventlist
        {
            get
            {
                return Wrapper.GetPropertyValue("TriggerEventlist");
            }
            set
            {
                Wrapper.SetPropertyValue("TriggerEventlist", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The value of the AssignableToAdmins property
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AssignableToAdmins
        {
            get
            {
                // A missing or unparsable value reads as false, so false cannot be told apart from
                // "not set".
                var res = Wrapper.GetPropertyValue("AssignableToAdmins");
                var convertOk = false;
                if (bool.TryParse(res, out convertOk))
                    return convertOk;
                return false;
            }
            set
            {
                // bool.ToString gives "True" or "False", which bool.TryParse in the getter reads
                // back.
                Wrapper.SetPropertyValue("AssignableToAdmins", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
