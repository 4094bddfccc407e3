using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.Proxy
{
    [DataContract(Name = "AspectRatioInfo", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public enum AspectRatioInfo
    {
        [EnumMember]
        Aspect16x9 = 0,
        [EnumMember]
        Aspect4x3 = 1,
    }

    [DataContract(Name = "ElementInsertionMethodInfo", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    public enum ElementInsertionMethodInfo
    {
        [EnumMember]
        Linked = 0,
        [EnumMember]
        Independent = 1,
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "ExceptionStatusInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public enum ExceptionStatusInfo
    {
        [EnumMember]
        Inactive = 0,
        [EnumMember]
        InProgress = 1,
        [EnumMember]
        Succeeded = 2,
        [EnumMember]
        Failed = 3,
        [EnumMember]
        Stopping = 4,
        [EnumMember]
        Stopped = 5,
    }
}
