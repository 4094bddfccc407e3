using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm
{
    /// <summary>
    /// AlarmFaultType
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmFaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum AlarmFaultType {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        DbRead = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Read = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        DbConnection = 3,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Serialization = 4,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        DbWrite = 5,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        DbUpdate = 6,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 7,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownSession = 8,
    }
}
