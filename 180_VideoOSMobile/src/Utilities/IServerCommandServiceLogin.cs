namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// The login operation of the management server's server command service (WCF), which
    /// ServerCommandServiceClientLogin calls.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", ConfigurationName="VideoOS.Mobile.Utilities.IServerCommandServiceLogin")]
    public interface IServerCommandServiceLogin
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse")]
        VideoOS.WebService.Common.ServerCommandService.LoginInfo Login(System.Guid instanceId, string currentToken);
    }
}
