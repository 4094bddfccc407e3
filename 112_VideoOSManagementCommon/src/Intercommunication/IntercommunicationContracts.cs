using System.ServiceModel;
using System.Security.Permissions;

namespace VideoOS.Management.Common.Intercommunication
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IntercommunicationFaultType", Namespace="http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public enum IntercommunicationFaultType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unauthorized = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeout = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeZone = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidRequest = 5,
    }

    /// <summary>
    /// Provides a way of creating instances of an untyped header when performing a call.
    /// </summary>
    /// <returns>An its typed equivalent.</returns>
    public delegate System.ServiceModel.Channels.MessageHeader MessageHeaderFactoryMethod();

    #region Targetserver enum
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TargetServerType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.Flags]
    public enum TargetServerType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPE = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPCO = 2,
    }
    #endregion
}
