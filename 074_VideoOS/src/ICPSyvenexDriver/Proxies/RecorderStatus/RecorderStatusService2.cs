using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VideoOS.ICPSyvenexDriver.Proxies.RecorderStatus
{
    /// <summary>
    /// Client of the remote recorder's status service (RecorderStatusService2.asmx, namespace
    /// http://videoos.net/2/MeltaLioCSRecorderStatus2): a status session subscribes events and
    /// GetStatus long-polls for the events that fired.
    /// </summary>
    [WebServiceBinding(Name = "RecorderStatusService2Soap", Namespace = Ns)]
    [DesignerCategory("code")]
    public class RecorderStatusService2 : SoapHttpClientProtocol
    {
        private const string Ns = "http://videoos.net/2/MeltaLioCSRecorderStatus2";

        /// <summary>
        /// The service on the remote system's host and port, under the scheme of its address.
        /// </summary>
        public RecorderStatusService2(Uri uri)
        {
            Url = new UriBuilder(uri.Scheme, uri.Host, uri.Port, "RecorderStatusService/RecorderStatusService2.asmx").Uri.AbsoluteUri;
        }

        [SoapDocumentMethod(Ns + "/StartStatusSession", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Guid StartStatusSession(string token)
        {
            return (Guid)Invoke("StartStatusSession", new object[] { token })[0];
        }

        [SoapDocumentMethod(Ns + "/StopStatusSession", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void StopStatusSession(string token, Guid statusSessionId)
        {
            Invoke("StopStatusSession", new object[] { token, statusSessionId });
        }

        [SoapDocumentMethod(Ns + "/SubscribeEventStatus", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void SubscribeEventStatus(string token, Guid statusSessionId, Guid[] eventIds)
        {
            Invoke("SubscribeEventStatus", new object[] { token, statusSessionId, eventIds });
        }

        [SoapDocumentMethod(Ns + "/GetStatus", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public Status GetStatus(string token, Guid statusSessionId, int millisecondsTimeout)
        {
            return (Status)Invoke("GetStatus", new object[] { token, statusSessionId, millisecondsTimeout })[0];
        }
    }

    /// <summary>
    /// The events that fired since the last GetStatus.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class Status
    {
        public EventStatus[] EventStatusArray { get; set; }
    }

    /// <summary>
    /// An event of a device (its source) at the remote system's time.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class EventStatus
    {
        public Guid EventId { get; set; }

        public Guid SourceId { get; set; }

        public DateTime Time { get; set; }
    }
}
