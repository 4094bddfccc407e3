/*
 * Provides the SOAP ILoginClient used for Negotiate logins and for the older service path, built
 * on the web services client protocol. Login sends the operation by name to the current Url. The
 * explicit interface members forward Url and Credentials to the protocol's own properties, so
 * values set through ILoginClient reach each request.
 */
namespace VideoOS.Mobile.InstallerWizard
{
    using System;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    #pragma warning disable 1591

    [System.Web.Services.WebServiceBindingAttribute(Name="ServerCommandServiceSoap", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class LoginClient : System.Web.Services.Protocols.SoapHttpClientProtocol, VideoOS.Mobile.InstallerWizard.ILoginClient {

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/Login", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object Login(System.Guid instanceId, string currentToken) {
            // Arguments are passed in the order of the Login signature, and the first element of
            // the result array is the reply, returned untyped.
            object[] results = this.Invoke("Login", new object[] {
                        instanceId,
                        currentToken});
            return ((object)(results[0]));
        }

        // Interface implementation
        string ILoginClient.Url
        {
            get { return this.Url; }
            set { this.Url = value; }
        }

        // Interface implementation
        System.Net.ICredentials ILoginClient.Credentials
        {
            get { return this.Credentials; }
            set { this.Credentials = value; }
        }

        public void Logout()
        {

        }
    }

    #pragma warning restore 1591
}
