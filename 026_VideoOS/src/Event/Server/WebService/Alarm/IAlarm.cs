/*
 * Enumerations the alarm web service exchanges as data contracts, each named and placed in the
 * Proxy.Alarm data contract namespace so its wire name matches the one the client proxy declares.
 * A member marked EnumMember serializes under its own name, not its number, so renaming one
 * changes the wire form while renumbering does not. The explicit numbers still matter to any code
 * that casts, stores or compares the integer. Several pairs of types here repeat the same members
 * and values but stay distinct types.
 */
using System;

namespace VideoOS.Event.Server.WebService.Alarm
{
    /// <summary>
    /// Secifies which target should be used in searching, sorting criterias etc.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Target", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Target : int {
        
        /// <summary>
        /// The numbers run from 0 through 22 without gaps, and default(Target) is LocalId.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LocalId = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Id = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        State = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Priority = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timestamp = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SourceName = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Name = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AssignedTo = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Type = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RuleType = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Location = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Message = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CustomTag = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VendorName = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ObjectValue = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Description = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ObjectId = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Modified = 17,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PriorityName = 18,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Category = 19,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CategoryName = 20,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StateName = 21,
        
        /// <summary>
        /// CameraId is the highest Target value, so a member added after it would take 23.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CameraId = 22,
    }
    
    /// <summary>
    /// Unknown comes last at 3 rather than first, so a StatisticType left at its default reads as
    /// Total.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="StatisticType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum StatisticType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Total = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Priority = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        State = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 3,
    }

    /// <summary>
    /// Operator and SearchOperator below have the same members and values, but they are separate
    /// types, so a value of one has to be cast to the other.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Operator", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Operator : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Equals = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotEquals = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LessThan = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GreaterThan = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Contains = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BeginsWith = 5,
    }

    /// <summary>
    /// default(LogicalOperator) is And, which is 0.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LogicalOperator", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum LogicalOperator : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        And = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Or = 1,
    }
    
    /// <summary>
    /// Order and Direction below have the same members and values; both default to Ascending.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Order", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Order : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ascending = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Descending = 1,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="SearchOperator", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum SearchOperator : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Equals = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotEquals = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LessThan = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GreaterThan = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Contains = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BeginsWith = 5,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Direction", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Direction : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ascending = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Descending = 1,
    }
    
    /// <summary>
    /// UnknownSession, not Unknown, holds 0, so a fault type left at its default reads as
    /// UnknownSession.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmFaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum AlarmFaultType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownSession = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DbRead = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Read = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DbConnection = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Serialization = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DbWrite = 6,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        DbUpdate = 7,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 8,

        // The names the alarm command services beside it use (no contract members: a fault goes out under the value's
        // name above); InvalidArgument is the type of their "Invalid authentication" fault, as they say.
        InternalError = Unknown,
        /// <summary>
        /// InternalError and Internal both equal Unknown (1), so a switch can name only one of the
        /// three, and Enum.ToString on 1 may return any of these names.
        /// </summary>
        Internal = Unknown,
        /// <summary>
        /// UnreachableAlarmService and InvalidArgument both equal 8, so an equality test cannot
        /// tell them apart from InvalidAuthentication.
        /// </summary>
        UnreachableAlarmService = InvalidAuthentication,
        InvalidArgument = InvalidAuthentication,
        /// <summary>
        /// SessionNotFound is 0, the same value as UnknownSession and the enum's default.
        /// </summary>
        SessionNotFound = UnknownSession,
        /// <summary>
        /// DatabaseMissingData is 2, so it compares equal to DbRead.
        /// </summary>
        DatabaseMissingData = DbRead,
    }
}
