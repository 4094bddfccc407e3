using System;

namespace VideoOS.Central.Util
{
    /// <summary>
    /// System Constants
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// System event type
        /// </summary>
        public const string SystemEventType = "System Event";
        
        /// <summary>
        /// System alarm type
        /// </summary>
        public const string SystemAlarmType = "System Alarm";


        /// <summary>
        /// GUID for alarm rule type definition
        /// </summary>
        public static readonly Guid AlarmRuleType_AlarmDefinition = new Guid("4547f085-8b68-4639-826f-8722afb0ffc5");

        /// <summary>
        /// Notification sound guids
        /// </summary>
        public static readonly Guid SoundNotification_Asterisk = new Guid("7369ec94-aebd-461c-98c7-f316875b4b46");
        /// <summary>
        /// GUID for beep sound notification
        /// </summary>
        public static readonly Guid SoundNotification_Beep = new Guid("e5e42849-5095-4e35-9ae9-745316cc0789");
        /// <summary>
        /// GUID for exclamation sound notification 
        /// </summary>
        public static readonly Guid SoundNotification_Exclamation = new Guid("35f31ee4-b145-40c9-8df4-e094502bda36");
        /// <summary>
        /// GUID for hand sound notification
        /// </summary>
        public static readonly Guid SoundNotification_Hand = new Guid("10037f60-987d-4632-a70a-867dd78d060c");
        /// <summary>
        /// GUID for question sound notification
        /// </summary>
        public static readonly Guid SoundNotification_Question = new Guid("8125f132-6af2-4c77-a6dc-0b3607e66d18");
        /// <summary>
        /// The five Windows sounds above: built in, played through SystemSounds
        /// </summary>
        public static readonly Lazy<System.Collections.Generic.HashSet<Guid>> WindowsSounds = new Lazy<System.Collections.Generic.HashSet<Guid>>(() => new System.Collections.Generic.HashSet<Guid> { SoundNotification_Asterisk, SoundNotification_Beep, SoundNotification_Exclamation, SoundNotification_Hand, SoundNotification_Question });

        //==================ALARM AND EVENT CONSTANTS===============
        /// <summary>
        /// GUID for alarm priority level high
        /// </summary>
        public static readonly Guid PriorityHigh = new Guid("8188FF24-B5DA-4C19-9EBF-C1D8FC2CAA75");
        /// <summary>
        /// GUID for alarm priority level medium
        /// </summary>
        public static readonly Guid PriorityMedium = new Guid("9AD9338B-22BA-4F2E-BF62-E6948AE99BBF");
        /// <summary>
        /// GUID for alarm priority level low
        /// </summary>
        public static readonly Guid PriorityLow = new Guid("34F1F987-6854-44FB-88A5-DAA0ADD1E38A");

        /// <summary>
        /// Guid for alarm state New
        /// </summary>
        public static readonly Guid StateNew = new Guid("60AB3977-090A-4381-A644-8BB51AF2FDAA");
        /// <summary>
        /// Guid for aalrm state In progress
        /// </summary>
        public static readonly Guid StateInProgress = new Guid("D9D8E200-B335-476B-BD8B-B85B8EFC41B6");
        /// <summary>
        /// Guid for alarm state On hold
        /// </summary>
        public static readonly Guid StateOnHold = new Guid("A6B840A5-B48A-49CF-A83C-B2A0B010BEED");
        /// <summary>
        /// Guid for alarm state Closed
        /// </summary>
        public static readonly Guid StateClosed = new Guid("E9DEEC24-E845-4946-AEA2-C7C43D916D40");

        /// <summary>
        /// System events group
        /// </summary>
        public static readonly Guid SystemEventsGroup = new Guid("B1CA6710-F244-4CE2-8DAF-662E342C405A");
        /// <summary>
        /// Device event group
        /// </summary>
        public static readonly Guid DeviceEventsGroup = new Guid("1EACBCAD-D566-4375-834B-CFBE3D937CAA");
        /// <summary>
        /// Generic device event group
        /// </summary>
        public static readonly Guid HardwareEventsGroup = new Guid("6B90AEE7-E6A5-4B5C-82AA-1686C19AFE19");
        /// <summary>
        /// Recording server event group
        /// </summary>
        public static readonly Guid RecordingServerEventsGroup = new Guid("64D2C24B-A92F-48A0-B9CA-707AF7828D67");
        /// <summary>
        /// External event group
        /// </summary>
        public static readonly Guid ExternalEventsGroup = new Guid("5946B6FA-44D9-4F4C-82BB-46A17B924265");
        /// <summary>
        /// System monitor event group
        /// </summary>
        public static readonly Guid SystemMonitorEventsGroup = new Guid("2FB8E979-188E-44CC-B1B7-A7ED9C91E5C0");
        /// <summary>
        /// Access control event category
        /// </summary>
        public static readonly Guid AccessControlCategoryEventGroup = new Guid("921F36DC-8D7A-4895-BB9B-265D44F9E784");
        /// <summary>
        /// Access control event group
        /// </summary>
        public static readonly Guid AccessControlEventGroup = new Guid("D29800D6-2FE9-4410-90F3-A88BB342AB32");
        /// <summary>
        /// Analytics event group
        /// </summary>
        public static readonly Guid AnalyticsEventsGroup = new Guid("a96692c8-51b1-4f87-b12c-0d3d9cbfc5a4");
        /// <summary>
        /// License plate recognition event group
        /// </summary>
        public static readonly Guid LprEventsGroup = new Guid("6530AFE1-BD9D-447C-A796-380CBAD2D11C");
        /// <summary>
        /// Transact event group
        /// </summary>
        public static readonly Guid TransactEventsGroup = new Guid("69d5a520-576c-4040-9fcc-f4442aa21438");
        /// <summary>
        /// Built-in external event type
        /// </summary>
        public static readonly Guid ExternalEventType = new Guid("0FCB1955-0E80-4FD4-A78A-DB47EE89700C");
        /// <summary>
        /// Unknown Event group
        /// </summary>
        public static readonly Guid UnknownEventGroup = Guid.Empty;

        /// <summary>
        /// Defines the identity of the administrator/owner in access control systems.
        /// </summary>
        public static readonly Guid InternalAccessControlAdminUserName = new Guid("45052A73-09B4-4744-B95A-3128D948675E");

        /// <summary>
        /// Defines the license plate recognition server kind guid.
        /// </summary>
        public static readonly Guid LprServerKind = new Guid("6b1845a7-851f-4f0b-9644-940463a5c2e7");
        /// <summary>
        /// Service type guid for the license plate recognition service. This is registered with the Management Server.
        /// </summary>
        public static readonly Guid LprServiceType = new Guid("ba177cb7-5a9b-42b8-988d-cfba91ca44e3");

        /// <summary>
        /// Default retention group ID
        /// </summary>
        public static readonly Guid DefaultRetentionGroupId = new Guid("60CB1591-1424-4A0F-BF5A-A75112DCAED1");

        /// <summary>
        /// Default retention group name
        /// </summary>
        public const string DefaultRetentionGroupName = "Default";

        /// <summary>
        /// Underscore character used in string constants
        /// </summary>
        public const char Underscore = '_';

        /// <summary>
        /// WhiteSpace character used in string constants
        /// </summary>
        public const char WhiteSpace = ' ';
    }

    /// <summary>
    /// AlarmAction contants
    /// </summary>
    public static class AlarmActionConstants
    {
        /// <summary>
        /// GUID for alarm action change map
        /// </summary>
        public static readonly Guid AlarmActionMapChange = new Guid("6EDB0B0A-7CC7-4D24-9AC6-5A95D22931F6");
    }

    /// <summary>
    /// Defines constants used with thread management.
    /// </summary>
    public static class ThreadConstants
    {
        /// <summary>
        /// Defines the default stack size to be used when creating threads.
        /// If not set, Windows API default size will be used (1 MB). 
        /// </summary>
        public static readonly int DefaultThreadStackSize = 256 * 1024;
    }
}
