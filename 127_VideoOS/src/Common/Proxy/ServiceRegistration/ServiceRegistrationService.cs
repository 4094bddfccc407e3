using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VideoOS.Common.Proxy.ServiceRegistration
{
    /// <summary>
    /// The management server's service registration web service, as far as the failover service
    /// asks it: the registered services and their addresses.
    /// </summary>
    [WebServiceBinding(Name = "ServiceRegistrationServiceSoap", Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceRegistrationService : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServiceRegistration/GetServices",
            RequestNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration",
            ResponseNamespace = "http://videoos.net/2/MeltaLioCSServiceRegistration",
            Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ServiceInfo[] GetServices()
        {
            return (ServiceInfo[])Invoke("GetServices", new object[0])[0];
        }
    }

    /// <summary>
    /// A registered service: its type, instance and addresses.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceInfo
    {
        public Guid type { get; set; }

        public Guid instance { get; set; }

        public string[] uri { get; set; }

        public string name { get; set; }

        public string description { get; set; }
    }

    // The results of the asynchronous calls that the event handlers of ProxyClassesWSDL.cs name.
    public class GetServiceDataCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetServiceDataCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class GetServicesCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetServicesCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class GetServicesIncludingDisabledCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal GetServicesIncludingDisabledCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class RegisterServiceCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal RegisterServiceCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class SetServiceDataCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal SetServiceDataCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
}
