namespace VideoOS.Common.Proxy.ServiceRegistrationService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.CodeDom.Compiler;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void EnableServiceCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

}
