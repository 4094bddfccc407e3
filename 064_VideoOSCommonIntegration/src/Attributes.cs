using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Event generator type
    /// </summary>
    [DataContract]
    [GeneratedCode("ExampleLogUtil", "1.0.0.0")]
    public enum EventGeneratorType
    {
        /// <summary>
        /// Unknown EventGeneratorType
        /// </summary>
        [EnumMember] Unknown = 0,
        /// <summary>
        /// System or internal EventGeneratorType
        /// </summary>
        [EnumMember] System = 1,
        /// <summary>
        /// RecorderPlugin EventGeneratorType
        /// </summary>
        [EnumMember] RecorderPlugin = 2,
        /// <summary>
        /// Device EventGeneratorType
        /// </summary>
        [EnumMember] Device = 3,
        /// <summary>
        /// Recorder EventGeneratorType
        /// </summary>
        [EnumMember] Recorder = 4,
        /// <summary>
        /// Server EventGeneratorType
        /// </summary>
        [EnumMember] Server = 5,
        /// <summary>
        /// Timer EventGeneratorType
        /// </summary>
        [EnumMember] Timer = 6,
        /// <summary>
        /// External EventGeneratorType
        /// </summary>
        [EnumMember] External = 7,
        /// <summary>
        /// DriverDevice EventGeneratorType
        /// </summary>
        [EnumMember] DriverDevice = 8,
        /// <summary>
        /// DriverHardware EventGeneratorType
        /// </summary>
        [EnumMember] DriverHardware = 9,
        /// <summary>
        /// Hardware EventGeneratorType
        /// </summary>
        [EnumMember] Hardware = 10,
        /// <summary>
        /// DRARIVEL EventGeneratorType
        /// </summary>
        [EnumMember] DRARIVEL = 11,
        /// <summary>
        /// DRARIVELDevice EventGeneratorType
        /// </summary>
        [EnumMember] DRARIVELDevice = 12,
        /// <summary>
        /// SystemDashboard EventGeneratorType
        /// </summary>
        [EnumMember] SystemDashboard = 13,
        // Values the management server (059) uses; appended so that the numbers above stay.
        [EnumMember] ViewItem = 14,
        // The generator types of the event types that the admin client's event tree (260) places.
        [EnumMember] Plugin = 15,
        [EnumMember] Driver = 16,
        [EnumMember] Recorders = 17,
        [EnumMember] ExternalEvent = 18,
        [EnumMember] TimerEvent = 19,
        [EnumMember] UserDefinedEvent = 20,
        [EnumMember] GenericEvent = 21,
        [EnumMember] Analytics = 22,
        [EnumMember] AnalyticsEvents = 23,
        [EnumMember] SystemDashboardExtension = 24,
        [EnumMember] DRARIVELEvent = 25,
        [EnumMember] DRARIVELExternalEvent = 26,
        // The generator type that the admin client's device output action (080) tests events for; this
        // build's own value (nothing here generates it).
        [EnumMember] MetaData = 27
    }

    /// <summary>
    /// Event generator subtype
    /// </summary>
    [DataContract]
    public enum EventGeneratorSubtype
    {
        /// <summary>
        /// Unknown EventGeneratorSubtype
        /// </summary>
        [EnumMember] Unknown = 0,
        /// <summary>
        /// User defined EventGeneratorSubtype
        /// </summary>
        [EnumMember] UserDefined = 1,
        /// <summary>
        /// System EventGeneratorSubtype, must reference Guid to determine subtype
        /// </summary>
        [EnumMember] System = 2,
        /// <summary>
        /// Generic EventGeneratorSubtype, must reference Guid to determine subtype
        /// </summary>
        [EnumMember] Generic = 3,
        // Values the management server (059) uses; appended so that the numbers above stay.
        [EnumMember] Log = 4,
        [EnumMember] PTZLog = 5,
    }

    /// <summary>
    /// Driver kind
    /// </summary>
    public enum DriverKind
    {
        /// <summary>
        /// Native driver kind 
        /// </summary>
        NativeDriver = 0,
        /// <summary>
        /// Test driver kind 
        /// </summary>
        TestDriver = 1,
        /// <summary>
        /// VPS driver kind 
        /// </summary>
        VpsDriver = 2,
        /// <summary>
        /// ICP driver kind 
        /// </summary>
        IcpDriver = 3,
        /// <summary>
        /// DRARIVEL driver kind 
        /// </summary>
        DrarivelDriver = 4,
        /// <summary>
        /// Other driver kind 
        /// </summary>
        OtherDriver = 5
    }

    /// <summary>
    /// Device position
    /// </summary>
    public enum DevicePosition
    {
        /// <summary>
        /// Ceiling position
        /// </summary>
        Ceiling = 0,
        /// <summary>
        /// Wall position
        /// </summary>
        Wall = 1,
        /// <summary>
        /// Ground position
        /// </summary>
        Ground = 2
    }
}
