using System;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Domain.Communication
{
    /// <summary>
    /// All enums in this file share this contract namespace and are serialized by member name, so
    /// the names must match the peers'.
    /// </summary>
    [DataContract(Name = "Order", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Order
    {
        [EnumMember]
        Ascending,
        [EnumMember]
        Descending,
        // The name the events domain (087) uses.
        Asc = Ascending
    }

    /// <summary>
    /// Each member names a field in the same contract namespace. Renaming or removing one breaks
    /// serialized values already in use.
    /// </summary>
    [DataContract(Name = "Target", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Target
    {
        [EnumMember]
        LocalId,
        [EnumMember]
        Id,
        [EnumMember]
        State,
        [EnumMember]
        Priority,
        [EnumMember]
        Timestamp,
        [EnumMember]
        SourceName,
        [EnumMember]
        Name,
        [EnumMember]
        AssignedTo,
        [EnumMember]
        Type,
        [EnumMember]
        TypeId,
        [EnumMember]
        RuleType,
        [EnumMember]
        Location,
        [EnumMember]
        Message,
        [EnumMember]
        CustomTag,
        [EnumMember]
        VendorName,
        [EnumMember]
        ObjectValue,
        [EnumMember]
        ObjectData,
        [EnumMember]
        Description,
        [EnumMember]
        ObjectId,
        [EnumMember]
        Modified,
        [EnumMember]
        PriorityName,
        [EnumMember]
        Category,
        [EnumMember]
        CategoryName,
        [EnumMember]
        StateName,
        [EnumMember]
        CameraId,
        [EnumMember]
        ZoneName,
        // Event line fields of the events domain (087): the event table's own key and creation time
        [EnumMember]
        UniqueId,
        [EnumMember]
        UtcCreated,
        // The alarms infrastructure's (029) alarm search criteria and its alarm view's fields
        // (before the aliases below, so that each takes a value of its own)
        [EnumMember]
        ManagementServer,
        [EnumMember]
        Server,
        [EnumMember]
        RelatedHardwareId,
        // and the events domain's names of the fields above, which clients send for event lines too.
        EventLocalID = LocalId,
        EventID = Id,
        EventTimestamp = Timestamp,
        EventSourceName = SourceName,
        EventName = Name,
        EventType = Type,
        EventRuleType = RuleType,
        EventMessage = Message,
        EventTag = CustomTag,
        EventVendorName = VendorName,
        EventObjectValue = ObjectValue,
        EventObjectData = ObjectData,
        EventSourceID = ObjectId,
        // the alarms domain's (170) name of the category the access-control events carry,
        SourceType = Category,
        // and the events infrastructure's (051) names: its event line columns and sort targets.
        Time = Timestamp,
        Guid = UniqueId,
        Tag = CustomTag,
        LocalTimestamp = Timestamp,
        UtcTimestamp = UtcCreated,
        Source = SourceName,
        Vendor = VendorName,
        ObjectType = ObjectValue,
        Rule = RuleType,
        // The alarms infrastructure's (029) names of the alarm and event header fields above,
        AlarmId = LocalId,
        AlarmIdString = Id,
        AlarmAssignedTo = AssignedTo,
        AlarmState = State,
        AlarmStateName = StateName,
        AlarmLocalizedState = StateName,
        AlarmPriority = Priority,
        AlarmCategory = Category,
        AlarmCategoryName = CategoryName,
        AlarmLocation = Location,
        AlarmDescription = Description,
        AlarmObjectId = ObjectId,
        AlarmTouched = Modified,
        Touched = Modified,
        AlarmZoneNames = ZoneName,
        Zone = ZoneName,
        TimeStamp = Timestamp,
        EventHeader = Name,
        EventHeaderTimestamp = Timestamp,
        EventHeaderType = Type,
        EventHeaderPriority = Priority,
        EventHeaderPriorityName = PriorityName,
        EventHeaderMessage = Message,
        EventHeaderCustomTag = CustomTag,
        EventHeaderRuleType = RuleType,
        EventHeaderObjectValue = ObjectValue,
        EventHeaderSource = SourceName,
        EventHeaderVendorName = VendorName,
        // and the alarms (255) and events (071) REST APIs' names of the fields their filters and
        // sort orders name.
        LastChangedTime = Modified,
        StateLevel = State,
        EventState = State,
        EventStateName = StateName,
        PriorityLevel = Priority,
        CategoryLevel = Category,
        SourceId = ObjectId,
        SourceRestId = ObjectId,
        EventTypeName = Type,
        AlarmTag = CustomTag,
        AlarmToDataObjects = ObjectValue,
        AlarmToDataObjectsText = ObjectData,
        AlarmToDataVendorId = VendorName,
        AlarmToDataRuleName = RuleType,
        AnalyticDataObject = ObjectValue,
        AnalyticDataObjectValue = ObjectValue,
        AnalyticDataObjectData = ObjectData,
        AnalyticDataVendorName = VendorName,
        AnalyticDataRuleName = RuleType,
        AnalyticDataLocation = Location
    }

    [DataContract(Name = "LogicalOperator", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum LogicalOperator
    {
        [EnumMember]
        And,
        [EnumMember]
        Or
    }
    /// <summary>
    /// The first six members match SearchOperator in name and order, so their underlying values are
    /// equal as well. Only those six survive a cast to SearchOperator.
    /// </summary>
    [DataContract(Name = "Operator", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Operator
    {
        [EnumMember]
        Equals,
        [EnumMember]
        NotEquals,
        [EnumMember]
        LessThan,
        [EnumMember]
        GreaterThan,
        [EnumMember]
        Contains,
        [EnumMember]
        BeginsWith,
        [EnumMember]
        OneOf,
        [EnumMember]
        OtherThan,
        [EnumMember]
        ContainsOneOf,
        // Operators of the events domain (087): a reference compared like Equals, and a match
        [EnumMember]
        EqualRef,
        [EnumMember]
        Match,
        // The alarms REST API's (255) range and negated pattern operators, which its filters may
        // allow (before the aliases below, so that each takes a value of its own)
        [EnumMember]
        Between,
        [EnumMember]
        NBetween,
        [EnumMember]
        NLike,
        // and the events domain's names of the operators above.
        StartsWith = BeginsWith,
        EqualsAny = OneOf,
        ContainsAny = ContainsOneOf,
        // and the alarms domain's (170) names.
        Equal = Equals,
        NotEqual = NotEquals,
        EqualTo = Match,
        // and the SQL expression generator's (279) and the alarms REST API's (255) names.
        Like = BeginsWith,
        ContainedIn = Contains,
        NotContains = OtherThan,
        // and the common REST API's (056): its filter parsers' names, and the operator of a
        // filter given as a plain value.
        LowerThan = LessThan,
        Gt = GreaterThan,
        Lt = LessThan,
        Default = Equals,
        // and the alarms (255) and events (071) REST APIs' names of the operators their filters
        // allow and their conditions take.
        Eq = Equals,
        Ne = NotEquals,
        In = OneOf,
        NIn = OtherThan,
        IsEqual = Equals,
        IsNotEqual = NotEquals,
        IsLess = LessThan,
        IsGreater = GreaterThan,
        IsIn = OneOf,
        IsNotIn = OtherThan,
        Includes = OneOf,
        IsContaining = Contains,
        IsNotContaining = NLike
    }

    /// <summary>
    /// Member for member the same as Order, yet a separate contract type; converting between them
    /// needs an explicit cast.
    /// </summary>
    [DataContract(Name = "Direction", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Direction
    {
        [EnumMember]
        Ascending,
        [EnumMember]
        Descending
    }
    
    /// <summary>
    /// Keep this member order in step with Operator so values cast between them keep their meaning.
    /// </summary>
    [DataContract(Name = "SearchOperator", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum SearchOperator
    {
        [EnumMember]
        Equals,
        [EnumMember]
        NotEquals,
        [EnumMember]
        LessThan,
        [EnumMember]
        GreaterThan,
        [EnumMember]
        Contains,
        [EnumMember]
        BeginsWith
    }
}
