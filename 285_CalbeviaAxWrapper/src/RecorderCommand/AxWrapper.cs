namespace Calbevia.AxWrapper.RecorderCommand
{
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public enum SmartSearchStatusType
    {
        
        UnspecifiedError,
        
        SearchInProgress,
        
        SearchResultReady,
        
        SearchEndTimeReached,
        
        SearchCancelled,
    }
}

namespace Calbevia.AxWrapper.RecorderStatus
{


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", Name="IOState")]
    internal enum IOState
    {
        
        [System.Runtime.Serialization.EnumMember()]
        Activated,
        
        [System.Runtime.Serialization.EnumMember()]
        Deactivated,
        
        [System.Runtime.Serialization.EnumMember()]
        NotAvailable,
    }
}
