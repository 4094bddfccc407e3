/*
 * Makes synchronous SOAP calls to the recorder command service and defines the XML-serialized
 * types that those calls carry. Each public method puts its arguments into an object array,
 * session token first and then in signature order. It passes that array with the operation name to
 * SoapHttpClientProtocol.Invoke, which serializes the request, posts it and deserializes the
 * reply. Methods that return a value cast element zero of the reply array. The data classes only
 * tell XmlSerializer which element names and which namespace to use.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace VideoOS.ICPSyvenexDriver.Proxies.Recorder
{
    /// <summary>
    /// Client of the remote recording server's command service (RecorderCommandService.asmx,
    /// namespace http://videoos.net/2/MeltaLioCSRecorderCommand): PTZ, presets, outputs, driver
    /// commands and sequences. Each call is a SOAP document request carrying the token.
    /// </summary>
    [WebServiceBinding(Name = "RecorderCommandServiceSoap", Namespace = Ns)]
    [DesignerCategory("code")]
    public class RecorderCommandService : SoapHttpClientProtocol
    {
        /// <summary>
        /// The same namespace string is the SOAPAction prefix and the request and response
        /// namespace, so it must match the server's service description exactly.
        /// </summary>
        private const string Ns = "http://videoos.net/2/MeltaLioCSRecorderCommand";

        /// <summary>
        /// The SOAPAction is the namespace followed by the operation name. The array given to
        /// Invoke is matched to the signature's parameters by position, so its order and count must
        /// match them.
        /// </summary>
        [SoapDocumentMethod(Ns + "/PTZRectangle", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZRectangle(string token, Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right)
        {
            // The array keeps the signature's order left, top, bottom, right, not left, top,
            // right, bottom. Reordering either one changes which value the server reads as which
            // edge.
            Invoke("PTZRectangle", new object[] { token, deviceId, refWidth, refHeight, left, top, bottom, right });
        }

        [SoapDocumentMethod(Ns + "/PTZCenter", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZCenter(string token, Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom)
        {
            Invoke("PTZCenter", new object[] { token, deviceId, refWidth, refHeight, centerX, centerY, zoom });
        }

        [SoapDocumentMethod(Ns + "/PTZGetAbsolutePosition", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public PTZArgs PTZGetAbsolutePosition(string token, Guid deviceId)
        {
            // A SOAP fault arrives as an exception from Invoke, so the cast is reached only when
            // the server answered normally.
            return (PTZArgs)Invoke("PTZGetAbsolutePosition", new object[] { token, deviceId })[0];
        }

        [SoapDocumentMethod(Ns + "/PTZMoveStart", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveStart(string token, Guid deviceId, PTZArgs ptzArgs)
        {
            // PTZMoveStart, PTZMoveAbsolute and PTZMoveRelative send the same three values and
            // differ only in the operation name.
            Invoke("PTZMoveStart", new object[] { token, deviceId, ptzArgs });
        }

        [SoapDocumentMethod(Ns + "/PTZMoveAbsolute", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveAbsolute(string token, Guid deviceId, PTZArgs ptzArgs)
        {
            Invoke("PTZMoveAbsolute", new object[] { token, deviceId, ptzArgs });
        }

        [SoapDocumentMethod(Ns + "/PTZMoveRelative", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveRelative(string token, Guid deviceId, PTZArgs ptzArgs)
        {
            Invoke("PTZMoveRelative", new object[] { token, deviceId, ptzArgs });
        }

        [SoapDocumentMethod(Ns + "/PTZMoveHome", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveHome(string token, Guid deviceId)
        {
            Invoke("PTZMoveHome", new object[] { token, deviceId });
        }

        [SoapDocumentMethod(Ns + "/PTZMoveStop", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PTZMoveStop(string token, Guid deviceId)
        {
            Invoke("PTZMoveStop", new object[] { token, deviceId });
        }

        [SoapDocumentMethod(Ns + "/PresetMoveTo", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void PresetMoveTo(string token, Guid deviceId, string presetName)
        {
            Invoke("PresetMoveTo", new object[] { token, deviceId, presetName });
        }


        [SoapDocumentMethod(Ns + "/SendDriverCommand", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public void SendDriverCommand(string token, Guid deviceId, string command)
        {
            Invoke("SendDriverCommand", new object[] { token, deviceId, command });
        }

        [SoapDocumentMethod(Ns + "/SequencesGetAroundWithSpan", RequestNamespace = Ns, ResponseNamespace = Ns)]
        public SequenceEntry[] SequencesGetAroundWithSpan(string token, Guid deviceId, Guid sequenceType, DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter)
        {
            // The reply's element zero is the deserialized array of SequenceEntry; an empty reply
            // comes back as an empty or null array, so callers check both.
            return (SequenceEntry[])Invoke("SequencesGetAroundWithSpan", new object[] { token, deviceId, sequenceType, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter })[0];
        }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PTZArgs
    {
        /// <summary>
        /// Because XmlElement is on an array, each item is written as its own movement element
        /// directly inside PTZArgs, with no wrapping element. A null or empty array sends no
        /// elements at all.
        /// </summary>
        [XmlElement("movement")]
        public PTZPairDouble[] movement { get; set; }

        [XmlElement("speed")]
        public PTZPairDouble[] speed { get; set; }

        [XmlElement("automatic")]
        public PTZPairBoolean[] automatic { get; set; }

        /// <summary>
        /// This property has no attribute, so its element is named Normalized, capitalized unlike
        /// the lowercase elements above.
        /// </summary>
        public bool Normalized { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PTZPairDouble
    {
        /// <summary>
        /// The lowercase property names here become the element names name and value exactly as
        /// written.
        /// </summary>
        public string name { get; set; }

        public double value { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PTZPairBoolean
    {
        public string name { get; set; }

        public bool value { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class TimeDuration
    {
        /// <summary>
        /// A duration travels as a count of microseconds, so 2.5 seconds is sent as 2,500,000. A
        /// TimeSpan converts as Ticks divided by 10, since one tick is 100 nanoseconds.
        /// </summary>
        public long MicroSeconds { get; set; }
    }


    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class SequenceEntry
    {
        /// <summary>
        /// XmlSerializer writes DateTime as xsd:dateTime: a Utc value ends in Z, a Local value
        /// carries its offset and an Unspecified value carries neither.
        /// </summary>
        public DateTime TimeBegin { get; set; }

        public DateTime TimeTrigged { get; set; }

        public DateTime TimeEnd { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class JPEGData
    {
        public DateTime Time { get; set; }

        /// <summary>
        /// The image bytes are written as base64 text inside the Data element.
        /// </summary>
        public byte[] Data { get; set; }
    }


    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class MulticastInfo
    {
        public Guid DeviceId { get; set; }

        public string Address { get; set; }

        public int Port { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class ManualRecordingInfo
    {
        public Guid DeviceId { get; set; }

        public bool IsManualRecording { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class ManualRecordingResult
    {
        public Guid DeviceId { get; set; }

        public int ResultCode { get; set; }

        public string Message { get; set; }
    }
}
