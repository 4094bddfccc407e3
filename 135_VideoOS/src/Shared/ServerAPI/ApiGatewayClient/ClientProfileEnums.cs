namespace VideoOS.Shared.ServerAPI.ApiGatewayClient {
    
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum ClientProfileTimelineTimelineHideForNormalViewsTimeout {
        
        [System.Runtime.Serialization.EnumMember(Value="Disabled")]
        Disabled = 0,
        
        [System.Runtime.Serialization.EnumMember(Value="Seconds_5")]
        Seconds_5 = 1,
        
        [System.Runtime.Serialization.EnumMember(Value="Seconds_10")]
        Seconds_10 = 2,
        
        [System.Runtime.Serialization.EnumMember(Value="Seconds_20")]
        Seconds_20 = 3,
        
        [System.Runtime.Serialization.EnumMember(Value="Seconds_30")]
        Seconds_30 = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum ClientProfileTimelineTimelineHideForSmartWallViewsTimeout {
        
        [System.Runtime.Serialization.EnumMember(Value="Disabled")]
        Disabled = 0,
        
        [System.Runtime.Serialization.EnumMember(Value="Seconds_5")]
        Seconds_5 = 1,
        
        [System.Runtime.Serialization.EnumMember(Value="Seconds_10")]
        Seconds_10 = 2,
        
        [System.Runtime.Serialization.EnumMember(Value="Seconds_20")]
        Seconds_20 = 3,
        
        [System.Runtime.Serialization.EnumMember(Value="Seconds_30")]
        Seconds_30 = 4,
    }
    
    /// <summary>
    ///CopyRoleServerTaskItem
    /// (Client Task)
    ///    </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum CopyRoleServerTaskItemSelection {
        
        [System.Runtime.Serialization.EnumMember(Value="Role[116D6610-1AB8-48B1-8228-13C79FB5F9C1]")]
        Role_116D66101AB848B1822813C79FB5F9C1_ = 0,
        
        [System.Runtime.Serialization.EnumMember(Value="Role[1f30d14b-ba91-4e8a-8838-eda17931f8fc]")]
        Role_1f30d14bBa914e8a8838Eda17931f8fc_ = 1,
        
        [System.Runtime.Serialization.EnumMember(Value="Role[322BC1B9-9FDF-4E52-AD0E-F6020095018C]")]
        Role_322BC1B99FDF4E52AD0EF6020095018C_ = 2,
        
        [System.Runtime.Serialization.EnumMember(Value="Role[AAEB71C7-C9EB-44A6-A02B-2A28C94805F1]")]
        Role_AAEB71C7C9EB44A6A02B2A28C94805F1_ = 3,
        
        [System.Runtime.Serialization.EnumMember(Value="Role[D32E444E-FBDC-469E-949C-6C1997CD728B]")]
        Role_D32E444EFBDC469E949C6C1997CD728B_ = 4,
    }
    
    /// <summary>
    ///PanomorphLensNumber
    /// (Fisheye)
    ///    </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum FisheyeLensRegisteredPanomorphLensNumber {
        
        [System.Runtime.Serialization.EnumMember(Value="Generic")]
        Generic = 0,
        
        [System.Runtime.Serialization.EnumMember(Value="A0**V")]
        A0__V = 1,
        
        [System.Runtime.Serialization.EnumMember(Value="A1UST")]
        A1UST = 2,
        
        [System.Runtime.Serialization.EnumMember(Value="A8TRT")]
        A8TRT = 3,
        
        [System.Runtime.Serialization.EnumMember(Value="B0QQV")]
        B0QQV = 4,
        
        [System.Runtime.Serialization.EnumMember(Value="B4QQV")]
        B4QQV = 5,
        
        [System.Runtime.Serialization.EnumMember(Value="B5SST")]
        B5SST = 6,
        
        [System.Runtime.Serialization.EnumMember(Value="B6SST")]
        B6SST = 7,
        
        [System.Runtime.Serialization.EnumMember(Value="B72YV")]
        B72YV = 8,
        
        [System.Runtime.Serialization.EnumMember(Value="B8QQT")]
        B8QQT = 9,
        
        [System.Runtime.Serialization.EnumMember(Value="B9VVT")]
        B9VVT = 10,
        
        [System.Runtime.Serialization.EnumMember(Value="C1ZZV")]
        C1ZZV = 11,
        
        [System.Runtime.Serialization.EnumMember(Value="C2TTV")]
        C2TTV = 12,
        
        [System.Runtime.Serialization.EnumMember(Value="C322V")]
        C322V = 13,
        
        [System.Runtime.Serialization.EnumMember(Value="C4VVV")]
        C4VVV = 14,
        
        [System.Runtime.Serialization.EnumMember(Value="C7SST")]
        C7SST = 15,
        
        [System.Runtime.Serialization.EnumMember(Value="C8WWT")]
        C8WWT = 16,
        
        [System.Runtime.Serialization.EnumMember(Value="C9VVT")]
        C9VVT = 17,
        
        [System.Runtime.Serialization.EnumMember(Value="D1SST")]
        D1SST = 18,
        
        [System.Runtime.Serialization.EnumMember(Value="D2WWV")]
        D2WWV = 19,
        
        [System.Runtime.Serialization.EnumMember(Value="D4SST")]
        D4SST = 20,
        
        [System.Runtime.Serialization.EnumMember(Value="D9SSV")]
        D9SSV = 21,
        
        [System.Runtime.Serialization.EnumMember(Value="E3VVV")]
        E3VVV = 22,
        
        [System.Runtime.Serialization.EnumMember(Value="E5VVT")]
        E5VVT = 23,
        
        [System.Runtime.Serialization.EnumMember(Value="D0ZZV")]
        D0ZZV = 24,
    }
    
    /// <summary>
    ///GenericEventsDataSource
    /// (GenericEvents)
    ///    </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.3.0.0 (NJsonSchema v11.2.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public enum GenericEventsDataSource {
        
        [System.Runtime.Serialization.EnumMember(Value="GenericEventDataSource[b867db0c-be9e-422b-b934-6fc7fa98c5d8]")]
        GenericEventDataSource_b867db0cBe9e422bB9346fc7fa98c5d8_ = 0,
        
        [System.Runtime.Serialization.EnumMember(Value="GenericEventDataSource[8607bccc-2bb5-4b47-a7de-8225d14c4213]")]
        GenericEventDataSource_8607bccc2bb54b47A7de8225d14c4213_ = 1,
        
        [System.Runtime.Serialization.EnumMember(Value="GenericEventDataSource[0f4681db-4c97-4440-9cfa-c2572ee861d4]")]
        GenericEventDataSource_0f4681db4c9744409cfaC2572ee861d4_ = 2,
    }
}
