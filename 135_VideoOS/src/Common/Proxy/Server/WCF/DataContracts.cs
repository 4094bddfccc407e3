namespace VideoOS.Common.Proxy.Server.WCF
{
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Name = "EventSource")]
    public enum EventSource
    {
        [EnumMember()] Undefined = 0,
        [EnumMember()] Device = 1,
        [EnumMember()] External = 2,
        [EnumMember()] Hardware = 3,
        [EnumMember()] Recorder = 4,
        [EnumMember()] Server = 5,
        [EnumMember()] System = 6,
        [EnumMember()] Timer = 7
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand", Name = "AuthorizationActionType")]
    public enum AuthorizationActionType
    {
        [EnumMember()] None,
        [EnumMember()] LogOn
    }
}
