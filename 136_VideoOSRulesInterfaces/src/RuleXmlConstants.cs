using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Constants used in the Rules on the server
    /// </summary>
    public static class RuleXmlConstants
    {
        /// <summary>
        /// Constants related to XML configuration of Rules system.
        /// </summary>
        public static class Rules
        {
            #region XML Element Names

            /// <summary>Rule XML Element Name.</summary>
            public const string ElementRule = "Rule";
            /// <summary>StartRule XML Element Name.</summary>
            public const string ElementStartRule = "StartRule";
            /// <summary>StopRule XML Element Name.</summary>
            public const string ElementStopRule = "StopRule";
            /// <summary>RuleType XML Element Name.</summary>
            public const string ElementRuleType = "RuleType";
            /// <summary>EventType XML Element Name.</summary>
            public const string ElementEventType = "EventType";
            /// <summary>TimerValue XML Element Name.</summary>
            public const string ElementTimerValue = "TimerValue";

            #endregion

            #region XML Attribute Names

            /// <summary>Type XML Attribute Name.</summary>
            public const string AttributeType = "type";

            #endregion

            #region XML Element Values

            /// <summary>Rule Event Name, Indicates a event-based rule.</summary>
            public const string RuleTypeEvent = "Event";
            /// <summary>Rule Time Interval Name, Indicates a time-interval-based rule.</summary>
            public const string RuleTypeTimeInterval = "TimeInterval";
            /// <summary>Rule Recurring Time Name, Indicates a recurring-time-based rule.</summary>
            public const string RuleTypeRecurringTime = "RecurringTime";
            /// <summary>Schedule XML Element Name.</summary>
            public const string ElementSchedule = "Schedule";
            /// <summary>Rule Timer Name, Indicates a timer-based rule.</summary>
            public const string RuleTypeTimer = "Timer";

            #endregion
        }

        /// <summary>
        /// Constants related to XML configuration of the Sources Groups
        /// </summary>
        public static class Sources
        {
            #region XML Element Names

            /// <summary>Sources XML Element Name.</summary>
            public const string ElementSources = "Sources";
            /// <summary>SourceList XML Element Name.</summary>
            public const string ElementSourceList = "SourceList";
            /// <summary>SourceId XML Element Name.</summary>
            public const string ElementSourceId = "SourceId";
            /// <summary>GroupList XML Element Name.</summary>
            public const string ElementGroupList = "GroupList";
            /// <summary>GroupId XML Element Name.</summary>
            public const string ElementGroupId = "GroupId";
            /// <summary>SiteSourceList XML Element Name.</summary>
            public const string ElementSiteSourceList = "SiteSourceList";
            /// <summary>SiteSourceId XML Element Name.</summary>
            public const string ElementSiteSourceId = "SiteSourceId";

            #endregion
        }

        /// <summary>
        /// Actions related to XML configuration of action.
        /// </summary>
        public static class Actions
        {
            #region XML Element Names

            /// <summary>Actions XML Element Name.</summary>
            public const string ElementActions = "Actions";
            /// <summary>Action XML Element Name.</summary>
            public const string ElementAction = "Action";
            /// <summary>Parameter XML Element Name.</summary>
            public const string ElementParameter = "Parameter";
            /// <summary>SubRule XML Element Name.</summary>
            public const string ElementSubRule = "SubRule";
            /// <summary>SubRule XML Element Name.</summary>
            public const string ElementSubAction = "SubAction";

            #endregion

            #region XML Attribute Names

            /// <summary>ActionName XML Attribute Name.</summary>
            public const string AttributeActionName = "name";
            /// <summary>ActionInstanceId XML Attribute Name.</summary>
            public const string AttributeActionInstanceId = "instanceId";
            /// <summary>ParameterName XML Attribute Name.</summary>
            public const string AttributeParameterName = "name";

            #endregion

            /// <summary>Action missing, An XML Attribute Value.</summary>
            public const string ActionMissing = "VideoOS.ActionMissing";
        }

        /// <summary>
        /// A constant used by both client and server related to display of Timerange metadata
        /// </summary>
        public static class TimeRange
        {
            /// <summary>Key used in SetMetadata for TimeRange</summary>
            public const string MetadataKey = "TimeRange";
            /// <summary>Xml Root</summary>
            public const string XmlRoot = "timeRange";
            /// <summary>Xml startTime Attribute</summary>
            public const string XmlStartTime = "startTime";
            /// <summary>Xml endTime Attribute</summary>
            public const string XmlEndTime = "endTime";
            /// <summary>Value for Use Event Timerange</summary>
            public const string UseMetadata = "UseMetadata";
        }

        /// <summary>
        /// A constant used by both client and server related to setting Audio metadata
        /// </summary>
        public static class AudioMessage
        {
            /// <summary>Key used in SetMetadata for audio recordings</summary>
            public const string MetadataKey = "AudioMessage";
            /// <summary>Value for Use Event's Audio Message</summary>
            public const string UseMetadata = "11111111-1111-1111-1111-111111111111";
        }

        /// <summary>
        /// Hardware related constants
        /// </summary>
        public static class Hardware
        {
            /// <summary>
            /// Use this Hardware key to indicate all hardware
            /// </summary>
            public const string AllHardwareKey = "C5552DB0-A4ED-4BB0-B01C-E96E500D801F";
        }

        /// <summary>
        /// Conditions related to XML configuration of conditions and condition functions
        /// </summary>
        public static class Conditions
        {
            #region Conditions XML Element Names

            /// <summary>Conditions XML Element Name.</summary>
            public const string ElementConditionsNode = "Conditions";
            /// <summary>TimeCondition XML Element Name.</summary>
            public const string ElementTimeConditionNode = "TimeCondition";
            /// <summary>Condition XML Element Name.</summary>
            public const string ElementConditionNode = "Condition";
            /// <summary>Token XML Element Name.</summary>
            public const string ElementTokenNode = "Token";
            /// <summary>Value XML Element Name.</summary>
            public const string ElementValueNode = "Value";
            /// <summary>Region XML Element Name.</summary>
            public const string ElementRegionNode = "Region";

            #endregion

            #region Conditions XML Attribute Names

            /// <summary>Name XML Attribute Name.</summary>
            public const string AttributeName = "name";
            /// <summary>Type XML Attribute Name.</summary>
            public const string AttributeType = "type";
            /// <summary>DataType XML Attribute Name.</summary>
            public const string AttributeDataType = "datatype";

            #endregion

            #region Condition Token Types

            /// <summary>Token Type: Value</summary>
            public const string TokenValue = "Value";
            /// <summary>Token Type: Operator</summary>
            public const string TokenOperator = "Operator";
            /// <summary>Token Type: UnaryOperator</summary>
            public const string TokenUnaryOperator = "UnaryOperator";
            /// <summary>Token Type: Parenthesis</summary>
            public const string TokenParenthesis = "Parenthesis";
            /// <summary>Token Type: Function</summary>
            public const string TokenFunction = "Function";

            #endregion
        }

        /// <summary>
        /// EventType XML Constants
        /// </summary>
        public static class EventType
        {
            #region XML Element Names

            /// <summary>Id XML Element Name.</summary>
            public const string ElementId = "Id";
            /// <summary>Generator XML Element Name.</summary>
            public const string ElementGenerator = "Generator";
            /// <summary>GroupId XML Element Name.</summary>
            public const string ElementGroupId = "GroupId";
            /// <summary>GroupName XML Element Name.</summary>
            public const string ElementGroupName = "GroupName";
            /// <summary>DisplayName XML Element Name.</summary>
            public const string ElementDisplayName = "DisplayName";
            #endregion
        }

        #region EventGeneratorTypeNames
        /// <summary>
        /// This class is used in the ServerEvent xml and is the class part of the EventGenerator ID.
        /// The classes are for Event Sources in the Rules.
        /// </summary>
        public static class EventGeneratorTypeNames
        {
            /// <summary>System class</summary>
            public const string System = "System";
            /// <summary>RecorderPlugin class</summary>
            public const string RecorderPlugin = "RecorderPlugin";
            /// <summary>Device class</summary>
            public const string Device = "Device";
            /// <summary>Server class</summary>
            public const string Recorder = "Recorder";
            /// <summary>Server class</summary>
            public const string Server = "Server";
            /// <summary>Timer class</summary>
            public const string Timer = "Timer";
            /// <summary>Analytics class</summary>
            public const string External = "External";
            /// <summary>DriverDevice class</summary>
            public const string DriverDevice = "DriverDevice";
            /// <summary>DriverHardware class</summary>
            public const string DriverHardware = "DriverHardware";
            /// <summary>Hardware class</summary>
            public const string Hardware = "Hardware";
            /// <summary>DRARIVELDevice class</summary>
            public const string DRARIVELDevice = "DRARIVELDevice";
            /// <summary>DRARIVEL class</summary>
            public const string DRARIVEL = "DRARIVEL";
            /// <summary>SystemDashBoard class</summary>
            public const string SystemDashboard = "SystemDashboard";
        }

        /// <summary>SubtypeNames class</summary>
        public static class SubtypeNames
        {
            /// <summary>Server</summary>
            public const string Server = "Server";
            /// <summary>Disk</summary>
            public const string Disk = "Disk";
            /// <summary>Device</summary>
            public const string Device = "Device";
            /// <summary>Storage</summary>
            public const string Storage = "Storage";
        }
        #endregion
    }

    #region Condition Data Types

    /// <summary>
    /// A condition data type
    /// </summary>
    public static class RuleXmlDataTypes
    {
        /// <summary>Data Type: Boolean</summary>
        public const string Boolean = "Boolean";
        /// <summary>Data Type: Integer</summary>
        public const string Integer = "Integer";
        /// <summary>Data Type: Double</summary>
        public const string Double = "Double";
        /// <summary>Data Type: Null</summary>
        public const string Null = "Null";
        /// <summary>Data Type: String</summary>
        public const string String = "String";
        /// <summary>Data Type: Object</summary>
        public const string Object = "Object";

        /// <summary>Data Type: Integer Array</summary>
        public const string IntegerArray = "IntegerArray";
        /// <summary>Data Type: String Array</summary>
        public const string StringArray = "StringArray";

        /// <summary>True value</summary>
        public const string True = "True";
        /// <summary>False value</summary>
        public const string False = "False";
    }
    #endregion

    #region Operators for Conditions

    /// <summary>
    /// Condition operators used in conditions
    /// </summary>
    public static class RuleXmlOperators
    {
        /// <summary>Operator: And</summary>
        public const string And = "And";
        /// <summary>Operator: Or</summary>
        public const string Or = "Or";
        /// <summary>Operator: Equals</summary>
        public const string Equal = "Equals";

        /// <summary>Operator: Left Parenthesis</summary>
        public const string ParenthesisLeft = "(";
        /// <summary>Operator: Right Parenthesis</summary>
        public const string ParenthesisRight = ")";
    }
    #endregion

    #region Schedule
    /// <summary>
    /// This class is used for the scheduler XML that is used for rule actions.
    /// </summary>
    public static class ScheduleTypes
    {
        /// <summary>
        /// Scheduler frequency type
        /// </summary>
        public enum FrequencyType
        {
            /// <summary>
            /// Not defined
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// Daily frequency type
            /// </summary>
            Daily = 1,
            /// <summary>
            /// Weekly frequency type
            /// </summary>
            Weekly = 2,
            /// <summary>
            /// Monthly frequency type
            /// </summary>
            Monthly = 3
        };

        /// <summary>
        /// Scheduler monthly day used relative.
        /// </summary>
        public enum MonthlyRelativeDay
        {
            /// <summary>
            /// Undefined.
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// Monday.
            /// </summary>
            Monday = 1,
            /// <summary>
            /// Tuesday.
            /// </summary>
            Tuesday = 2,
            /// <summary>
            /// Wednesday.
            /// </summary>
            Wednesday = 3,
            /// <summary>
            /// Thursday.
            /// </summary>
            Thursday = 4,
            /// <summary>
            /// Friday.
            /// </summary>
            Friday = 5,
            /// <summary>
            /// Saturday.
            /// </summary>
            Saturday = 6,
            /// <summary>
            /// Sunday.
            /// </summary>
            Sunday = 7,
            /// <summary>
            /// Day.
            /// </summary>
            Day = 8,
            /// <summary>
            /// Week day.
            /// </summary>
            WeekDay = 9,
            /// <summary>
            /// Weekend day.
            /// </summary>
            WeekendDay = 10
        };

        /// <summary>
        /// Scheduler monthly offset used relative.
        /// </summary>
        public enum MonthlyRelativeOffset
        {
            /// <summary>
            /// Undefined.
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// First.
            /// </summary>
            First = 1,
            /// <summary>
            /// Second.
            /// </summary>
            Second = 2,
            /// <summary>
            /// Third.
            /// </summary>
            Third = 3,
            /// <summary>
            /// Fourth.
            /// </summary>
            Fourth = 4,
            /// <summary>
            /// Last.
            /// </summary>
            Last = 5
        };

        /// <summary>
        /// Scheduler monthly type
        /// </summary>
        public enum MonthlyType
        {
            /// <summary>
            /// Undefined.
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// Absolute.
            /// </summary>
            AbsoluteDay = 1,
            /// <summary>
            /// Relative.
            /// </summary>
            RelativeDay = 2
        };

        /// <summary>The sub day types.</summary>
        public enum SubdayType
        {
            /// <summary>
            /// Undefined.
            /// </summary>
            Undefined = 0,
            /// <summary>
            /// Once.
            /// </summary>
            Once = 1,
            /// <summary>
            /// Recurring.
            /// </summary>
            Recurring = 2
        };
    }
    #endregion //Schedule
}
