/*
 * Declares a WCF service contract with one operation, CheckAuthentication, which takes no
 * arguments and returns a string.
 */
using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

namespace VideoOS.Server.Admin.Proxy
{
    [ServiceContract(Namespace = "http://schemas.videoos/ServerService/2008/05/Vmo/01", ConfigurationName = "Proxy.IServerService")]
    public interface IServerService
    {
        /// <summary>
        /// Action and ReplyAction must match the names the service itself uses, or WCF cannot route
        /// the request or match the reply.
        /// </summary>
        [OperationContract(Action = "http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/CheckAuthentication", ReplyAction = "http://schemas.videoos/ServerService/2008/05/Vmo/01/IServerService/CheckAuthenticationResponse")]
        string CheckAuthentication();
    }
}
