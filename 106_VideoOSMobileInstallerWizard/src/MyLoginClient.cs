/*
 * Calls a SOAP Login operation. The constructor sets the endpoint URL. Login sends the instance id
 * and token through Invoke and returns the raw first result.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace VideoOS.Mobile.InstallerWizard
{
    /// <summary>
    /// Used to log into Recording Server
    /// </summary>
    [WebServiceBindingAttribute(Name="ServerCommandServiceSoap", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MyLoginClient : SoapHttpClientProtocol
    {
        public MyLoginClient()
        {
            // this is the path to the public methods of the Recording Server
            this.Url = "http://videoos.net/2/MeltaLioCSRecorderCommand";
        }

        /// <summary>
        /// The action and namespaces must match the service's binding, and Wrapped style wraps the
        /// arguments in a "Login" element.
        /// </summary>
        [SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/Login",
        RequestNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace = "http://videoos.net/2/MeltaLioCSServerCommand",
        Use = System.Web.Services.Description.SoapBindingUse.Literal,
        ParameterStyle = SoapParameterStyle.Wrapped)]
        public object Login(Guid instanceId, string currentToken) { 
            // The name passed to Invoke must match this method, and the array order must match its
            // parameters.
            object[] results = this.Invoke("Login", new object[] {
                instanceId,
                currentToken });
            
           // The reply comes back as an untyped object, so callers must cast it themselves.
           return results[0];

        }
       

        public void Logout()
        {
        }
    }
}
