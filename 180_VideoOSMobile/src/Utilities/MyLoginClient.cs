/*
 * Wraps a SOAP Login call to a server command service and hands back the reply. The constructor
 * sets a default endpoint, which callers may replace before calling Login.
 */
using System;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Web.Services;

namespace VideoOS.Mobile.Utilities
{
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ServerCommandServiceSoap", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MyLoginClient : SoapHttpClientProtocol
    {

        public MyLoginClient()
        {
            this.Url = "http://videoos.net/2/MeltaLioCSRecorderCommand";
        }

        /// <summary>
        /// Wrapped literal style puts instanceId and currentToken as child elements of a Login
        /// element in this namespace, sent with this SOAPAction.
        /// </summary>
        [SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/Login",
                                        RequestNamespace = "http://videoos.net/2/MeltaLioCSServerCommand",
                                       ResponseNamespace = "http://videoos.net/2/MeltaLioCSServerCommand",
                                        Use = System.Web.Services.Description.SoapBindingUse.Literal,
                                        ParameterStyle = SoapParameterStyle.Wrapped)]
        public object Login(System.Guid instanceId, string currentToken)
        {
            // Invoke finds the attribute settings through the name "Login", so the name must match
            // this method; arguments follow parameter order.
            object[] results = this.Invoke("Login", new object[] { instanceId, currentToken });
            // Element zero of the results holds the deserialized return value.
            return ((object)(results[0]));
        }

        public void Logout()
        {

        }
    }
}
