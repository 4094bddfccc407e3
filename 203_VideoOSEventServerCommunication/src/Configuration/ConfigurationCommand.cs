namespace VideoOS.EventServer.Communication.Configuration
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="AlarmListColumn", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
	public enum AlarmListColumn : int
	{
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Priority = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        PriorityName = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        State = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        StateName = 3,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Category = 4,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CategoryName = 5,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Id = 6,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Time = 7,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Name = 8,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Source = 9,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Message = 10,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rule = 11,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Vendor = 12,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Location = 13,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CustomTag = 14,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Image = 15,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Type = 16,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ObjectValue = 17,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        AssignedTo = 18,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServerName = 19,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Zones = 20,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="ConfigurationFaultType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public enum ConfigurationFaultType : int
	{
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Unknown = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		InvalidAuthentication = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		InvalidID = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ExistingID = 3,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		InvalidParameter = 4,
	}
		
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="EnableRule", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public enum EnableRule : int
	{
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Always = 0,

		[System.Runtime.Serialization.EnumMemberAttribute()]
		TimeProfile = 1,

		[System.Runtime.Serialization.EnumMemberAttribute()]
		EventTriggered = 2,
	}
}
