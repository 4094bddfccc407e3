using System.ServiceModel.Channels;
using System.Text;

namespace VideoOS.PriteTia.Communication.Clients
{
    /// <summary>
    /// The binding of the controller's web services: SOAP 1.2 with WS-Addressing over HTTP, signed in
    /// with the client's user name and password.
    /// </summary>
    public class VapixBinding : CustomBinding
    {
        public VapixBinding()
            : base(
                new TextMessageEncodingBindingElement(MessageVersion.Soap12WSAddressing10, Encoding.UTF8),
                new HttpTransportBindingElement { AuthenticationScheme = System.Net.AuthenticationSchemes.Basic })
        {
        }
    }
}
