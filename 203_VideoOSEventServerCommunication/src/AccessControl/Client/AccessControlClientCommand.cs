namespace VideoOS.EventServer.Communication.AccessControl.Client
{
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name="LogicalOperator", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum LogicalOperator
    {
        
        [EnumMember()]
        And,
        
        [EnumMember()]
        Or,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name="SearchOperator", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum SearchOperator
    {
        
        [EnumMember()]
        Equals,
        
        [EnumMember()]
        NotEquals,
        
        [EnumMember()]
        LessThan,
        
        [EnumMember()]
        GreaterThan,
        
        [EnumMember()]
        Contains,
        
        [EnumMember()]
        BeginsWith,
    }
}
