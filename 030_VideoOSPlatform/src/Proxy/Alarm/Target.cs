using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Target", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum Target : int {
        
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
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CameraId = 22,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CameraIdAsGuid = 23,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EventTimestampUtc = 24,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SourceOrRelatedSourcesAndRelay = 25,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TimeRange = 26,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EventId = 27,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OwnerId = 28,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Source = 29,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ZoneName = 30,
    }
}
