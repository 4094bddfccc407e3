namespace VideoOS.EventServer.Alarms.RestApi.Client
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum ComparisonOperatorCriteria
    {
        [System.Runtime.Serialization.EnumMember(Value = @"equals")]
        Equals = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"notEquals")]
        NotEquals = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"lt")]
        LowerThan = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"gt")]
        GreaterThan = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"contains")]
        Contains = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"startsWith")]
        StartsWith = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"oneOf")]
        OneOf = 6,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum AlarmTargetOperatorCriteria
    {
        [System.Runtime.Serialization.EnumMember(Value = @"id")]
        Id = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"localId")]
        LocalId = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"time")]
        Timestamp = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"source.name")]
        SourceName = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"message")]
        Message = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"type")]
        Type = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"analyticData.vendor")]
        AnalyticDataVendorName = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"analyticData.location")]
        AnalyticDataLocation = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"analyticData.object")]
        AnalyticDataObject = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"rule.type")]
        RuleType = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"description")]
        Description = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"assignedTo")]
        AssignedTo = 11,

        [System.Runtime.Serialization.EnumMember(Value = @"camera.id")]
        CameraId = 12,

        [System.Runtime.Serialization.EnumMember(Value = @"category.id")]
        CategoryId = 13,

        [System.Runtime.Serialization.EnumMember(Value = @"category.name")]
        CategoryName = 14,

        [System.Runtime.Serialization.EnumMember(Value = @"modified")]
        Modified = 15,

        [System.Runtime.Serialization.EnumMember(Value = @"name")]
        Name = 16,

        [System.Runtime.Serialization.EnumMember(Value = @"priority.id")]
        PriorityId = 17,

        [System.Runtime.Serialization.EnumMember(Value = @"priority.name")]
        PriorityName = 18,

        [System.Runtime.Serialization.EnumMember(Value = @"source.id")]
        SourceId = 19,

        [System.Runtime.Serialization.EnumMember(Value = @"state.id")]
        StateId = 20,

        [System.Runtime.Serialization.EnumMember(Value = @"state.name")]
        StateName = 21,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum AlarmListColumn
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Priority")]
        Priority = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"PriorityName")]
        PriorityName = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"State")]
        State = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"StateName")]
        StateName = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"Category")]
        Category = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"CategoryName")]
        CategoryName = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"Id")]
        Id = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"Time")]
        Time = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"Name")]
        Name = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"Source")]
        Source = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"Message")]
        Message = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"Rule")]
        Rule = 11,

        [System.Runtime.Serialization.EnumMember(Value = @"Vendor")]
        Vendor = 12,

        [System.Runtime.Serialization.EnumMember(Value = @"Location")]
        Location = 13,

        [System.Runtime.Serialization.EnumMember(Value = @"CustomTag")]
        CustomTag = 14,

        [System.Runtime.Serialization.EnumMember(Value = @"Image")]
        Image = 15,

        [System.Runtime.Serialization.EnumMember(Value = @"Type")]
        Type = 16,

        [System.Runtime.Serialization.EnumMember(Value = @"ObjectValue")]
        ObjectValue = 17,

        [System.Runtime.Serialization.EnumMember(Value = @"AssignedTo")]
        AssignedTo = 18,

        [System.Runtime.Serialization.EnumMember(Value = @"ServerName")]
        ServerName = 19,

        [System.Runtime.Serialization.EnumMember(Value = @"Zones")]
        Zones = 20,
    }
}
