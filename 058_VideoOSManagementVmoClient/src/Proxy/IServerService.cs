using VideoOS.Management.Client.Proxy;
namespace VideoOS.Management.VmoClient.Proxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ServerService/2008/05/Vmo/01", ConfigurationName="VideoOS.Management.VmoClient.Proxy.IServerService")]
    public interface IServerService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/CheckAuthenticat" +
            "ion", ReplyAction="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/CheckAuthenticat" +
            "ionResponse")]
        string CheckAuthentication();

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/GetServerVersio" +
            "n", ReplyAction="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/GetServerVersio" +
            "nResponse")]
        System.Version GetServerVersion();

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/GetServerInform" +
            "ation", ReplyAction="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/GetServerInform" +
            "ationResponse")]
        ServerInformation GetServerInformation();

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/UpdateServerIn" +
            "formation", ReplyAction="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/UpdateServerIn" +
            "formationResponse")]
        ServerInformation UpdateServerInformation(string name, string description, VideoOS.Management.Common.ServerAddress[] serverAddresses);
    }
}
