namespace VideoOS.Management.Client.Proxy {
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/ServerService/2008/05/Vmo/01", ConfigurationName="VideoOS.Management.Client.Proxy.IServerService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IServerService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/CheckAuthentica" +
            "tion", ReplyAction="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/CheckAuthentica" +
            "tionResponse")]
        string CheckAuthentication();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/GetServerVersion" +
            "", ReplyAction="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/GetServerVersion" +
            "Response")]
        System.Version GetServerVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/GetServerInformat" +
            "ion", ReplyAction="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/GetServerInformat" +
            "ionResponse")]
        VideoOS.Management.Client.Proxy.ServerInformation GetServerInformation();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/UpdateServerInfo" +
            "rmation", ReplyAction="http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/UpdateServerInfo" +
            "rmationResponse")]
        VideoOS.Management.Client.Proxy.ServerInformation UpdateServerInformation(string name, string description, VideoOS.Management.Common.ServerAddress[] serverAddresses);
    }
}
