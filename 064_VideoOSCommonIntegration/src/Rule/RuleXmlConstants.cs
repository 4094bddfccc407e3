namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Static class containing constants used when writing and reading rule XML.
    /// </summary>
    public static class RuleXmlConstants
    {
        /// <summary>
        /// Element and attribute names used in action XML.
        /// </summary>
        public static class Actions
        {
            public const string ElementActions = "Actions";
            public const string ElementAction = "Action";
            public const string ElementParameter = "Parameter";
            public const string ElementSubRule = "SubRule";
            public const string ElementSubAction = "SubAction";
            /// <summary>
            /// The action name and the parameter name both use the attribute "name"; they are told
            /// apart by the element they sit on.
            /// </summary>
            public const string AttributeActionName = "name";
            public const string AttributeActionInstanceId = "instanceId";
            public const string AttributeParameterName = "name";
            /// <summary>
            /// Constant for plugin actions, which are missing at engine load time.
            /// </summary>
            public const string ActionMissing = "VideoOS.ActionMissing";
        }

        /// <summary>
        /// Element, attribute and token names used in condition XML.
        /// </summary>
        public static class Conditions
        {
            public const string ElementConditionsNode = "Conditions";

            public const string ElementTimeConditionNode = "TimeCondition";

            public const string ElementConditionNode = "Condition";

            /// <summary>
            /// A token's kind is one of the Token* values below, which mirror TokenType.
            /// </summary>
            public const string ElementTokenNode = "Token";

            public const string ElementValueNode = "Value";

            public const string ElementRegionNode = "Region";

            /// <summary>
            /// Attribute names read from condition elements.
            /// </summary>
            public const string AttributeName = "name";

            public const string AttributeType = "type";

            public const string AttributeDataType = "datatype";

            /// <summary>
            /// Allowed values for a token's kind.
            /// </summary>
            public const string TokenValue = "Value";

            public const string TokenOperator = "Operator";

            public const string TokenUnaryOperator = "UnaryOperator";

            public const string TokenParenthesis = "Parenthesis";

            public const string TokenFunction = "Function";
        }

        /// <summary>
        /// Hardware constants.
        /// </summary>
        public static class Hardware
        {
            /// <summary>
            /// Key for all hardware.
            /// </summary>
            public const string AllHardwareKey = "C5552DB0-A4ED-4BB0-B01C-E96E500D801F";
        }

        /// <summary>
        /// Element names and type values used in rule XML.
        /// </summary>
        public static class Rules
        {
            public const string ElementRule = "Rule";
            public const string ElementStartRule = "StartRule";
            public const string ElementStopRule = "StopRule";
            public const string ElementRuleType = "RuleType";
            public const string ElementEventType = "EventType";
            public const string ElementTimerValue = "TimerValue";
            public const string AttributeType = "type";
            /// <summary>
            /// RuleType values as text; each matches a RuleType enum name.
            /// </summary>
            public const string RuleTypeEvent = "Event";
            public const string RuleTypeTimeInterval = "TimeInterval";
            public const string RuleTypeRecurringTime = "RecurringTime";
            public const string ElementSchedule = "Schedule";
            public const string RuleTypeTimer = "Timer";
        }

        /// <summary>
        /// Element names for source, group and site-source lists.
        /// </summary>
        public static class Sources
        {
            public const string ElementSources = "Sources";
            public const string ElementSourceList = "SourceList";
            public const string ElementSourceId = "SourceId";
            public const string ElementGroupList = "GroupList";
            public const string ElementGroupId = "GroupId";
            public const string ElementSiteSourceList = "SiteSourceList";
            public const string ElementSiteSourceId = "SiteSourceId";
        }

        /// <summary>
        /// Element names that describe an event type.
        /// </summary>
        public static class EventType
        {
            public const string ElementId = "Id";
            public const string ElementGenerator = "Generator";
            public const string ElementGroupId = "GroupId";
            public const string ElementGroupName = "GroupName";
            public const string ElementDisplayName = "DisplayName";
        }

        public static class EventGeneratorTypeNames
        {
            /// <summary>
            /// Generator type name for System events
            /// </summary>
            public const string System = "System";
            /// <summary>
            /// Generator type name for Recorder Plugin events
            /// </summary>
            public const string RecorderPlugin = "RecorderPlugin";
            /// <summary>
            /// Generator type name for Device events
            /// </summary>
            public const string Device = "Device";
            /// <summary>
            /// Generator type name for Recorder events
            /// </summary>
            public const string Recorder = "Recorder";
            /// <summary>
            /// Generator type name for Server events
            /// </summary>
            public const string Server = "Server";
            /// <summary>
            /// Generator type name for Timer events
            /// </summary>
            public const string Timer = "Timer";
            /// <summary>
            /// Generator type name for External input.
            /// </summary>
            public const string External = "External";
            /// <summary>
            /// Generator type name for driver device.
            /// </summary>
            public const string DriverDevice = "DriverDevice";
            /// <summary>
            /// Generator type name for driver hardware.
            /// </summary>
            public const string DriverHardware = "DriverHardware";
            /// <summary>
            /// Generator type name for hardware.
            /// </summary>
            public const string Hardware = "Hardware";
            /// <summary>
            /// Generator type name for DRARIVEL device.
            /// </summary>
            public const string DRARIVELDevice = "DRARIVELDevice";
            /// <summary>
            /// Generator type name for DRARIVEL.
            /// </summary>
            public const string DRARIVEL = "DRARIVEL";
            /// <summary>
            /// Generator type name for system dashboard.
            /// </summary>
            public const string SystemDashboard = "SystemDashboard";
        }

        /// <summary>
        /// Collection of subtype names, which correspond to the UnitTypeID of a BaseDataClass
        /// </summary>
        public static class SubtypeNames
        {
            /// <summary>
            /// Subtype name for recording server
            /// </summary>
            public const string Server = "Server";
            /// <summary>
            /// Subtype name for disk
            /// </summary>
            public const string Disk = "Disk";
            /// <summary>
            /// Subtype name for device
            /// </summary>
            public const string Device = "Device";
            /// <summary>
            /// Subtype name for storage
            /// </summary>
            public const string Storage = "Storage";
        }

        /// <summary>
        /// Names used for time-range metadata and its XML.
        /// </summary>
        public static class TimeRange
        {
            /// <summary>
            /// Key under which the time range is stored as metadata.
            /// </summary>
            public const string MetadataKey = "TimeRange";
            public const string XmlRoot = "timeRange";
            public const string XmlStartTime = "startTime";
            public const string XmlEndTime = "endTime";
            /// <summary>
            /// Marker value saying the time range comes from metadata.
            /// </summary>
            public const string UseMetadata = "UseMetadata";
        }
        /// <summary>
        /// Constants for audio message actions
        /// </summary>
        public static class AudioMessage
        {
            /// <summary>
            /// Key under which audio-message data is stored as metadata.
            /// </summary>
            public const string MetadataKey = "AudioMessage";

            /// <summary>
            /// Id value standing in for the metadata entry rather than a real item.
            /// </summary>
            public const string UseMetadata = "11111111-1111-1111-1111-111111111111";
        }
    }
}
