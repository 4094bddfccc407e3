/*
 * Wraps one microphone from a recording server's configuration as an IMicrophone and produces the
 * two XML documents that audio clients need: a connection description (ConfigurationXml) and a
 * toolkit source description (GetToolkitConfigurationXml). Each document is written to a memory
 * stream, rewound and loaded back into an XmlDocument. Both take the server address from
 * Recorder.ServerId and the current token from the owning system, so a document built before the
 * token changes carries the old token. Sequence queries go through the recorder with this
 * microphone's Guid.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;
using VideoOS.Utilities.Xml;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A microphone of a recording server, made from the configuration's microphone information: its
    /// sequences through its recorder, and the audio configuration and toolkit source (the recorder's
    /// image server with the system's token) that the audio players connect with, as a speaker's.
    /// </summary>
    internal class MicrophoneOnServer : IMicrophone
    {
        private readonly ISystemInfo _systemInfo;
        private readonly IMicrophoneInfo _microphoneInfo;
        private MicrophoneSecurity _microphoneSecurity;

        internal MicrophoneOnServer(ISystemInfo systemInfo, IRecorder recorder, IMicrophoneInfo microphoneInfo)
        {
            _systemInfo = systemInfo;
            _microphoneInfo = microphoneInfo;
            Recorder = recorder;
            Guid = microphoneInfo.DeviceId;
            Name = microphoneInfo.Name;
            PositioningInformation = new PositioningInformation(microphoneInfo.GisPoint, microphoneInfo.CoverageDirection, microphoneInfo.CoverageDepth, microphoneInfo.CoverageFieldOfView);
        }

        public ISystemInfo SystemInfo => _systemInfo;
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public bool Disabled { get; set; }
        public IRecorder Recorder { get; set; }
        public string DBExportName => null;
        public PositioningInformation PositioningInformation { get; }
        public bool IsEncrypted { get; set; }
        public ITrackInfo[] Tracks => _microphoneInfo.Tracks;

        public MicrophoneSecurity MicrophoneAccess
        {
            // The rights object is built on first access and then reused for the life of the
            // object.
            get { return _microphoneSecurity ?? (_microphoneSecurity = new MicrophoneSecurity(_microphoneInfo.MicrophoneSecurity)); }
        }

        public SequenceType[] GetSequenceTypes()
        {
            return Recorder.GetSequenceTypes(Guid);
        }

        public SequenceCollection GetSequenceAtTimeMinutes(DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter, Guid sequenceType)
        {
            return Recorder.GetSequenceAtTimeMinutes(Guid, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, sequenceType);
        }

        /// <summary>
        /// The whole document is rebuilt on every read, so it picks up the current token.
        /// </summary>
        public string ConnectionXml => ConfigurationXml().OuterXml;

        public XmlDocument ConfigurationXml()
        {
            using (MemoryStream stream = new MemoryStream())
            using (XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8))
            {
                // The true argument marks the XML declaration as standalone.
                writer.WriteStartDocument(true);
                writer.WriteStartElement("audiodevice");
                writer.WriteElementString("guid", Guid.ToString());
                writer.WriteElementString("displayname", Name);
                writer.WriteElementString("serveruri", Recorder.ServerId.Uri.AbsoluteUri);
                // The token is URL-encoded because it sits in a query-string style value. For
                // example, a token a+b gives id=<guid>&connectiontoken=a%2bb.
                writer.WriteElementString("connectparam", string.Format("id={0}&connectiontoken={1}", Guid, HttpUtility.UrlEncode(_systemInfo.Token)));
                writer.WriteStartElement("userrights");
                var security = _microphoneInfo.MicrophoneSecurity;
                // Without a security record, both rights are written as yes. With one, each right
                // maps its flag to yes or no.
                writer.WriteElementString("live", security == null || security.Live ? "yes" : "no");
                writer.WriteElementString("browse", security == null || security.Browse ? "yes" : "no");
                writer.WriteEndElement(); // userrights
                writer.WriteEndElement(); // audiodevice
                writer.WriteEndDocument();
                writer.Flush();
                // The writer leaves the stream at its end, so the stream is rewound for the load
                // to start at the beginning of the document.
                stream.Position = 0;
                return SafeXmlDocument.LoadMemoryStream(stream);
            }
        }

        public XmlDocument GetToolkitConfigurationXml(Guid streamId)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
                writer.WriteStartDocument(true);
                writer.WriteStartElement("toolkit");
                writer.WriteAttributeString("type", "source");
                writer.WriteElementString("provider", "is");
                writer.WriteStartElement("config");
                // Unlike the connection document, this one names the media type and carries the
                // token unencoded as element text, where the writer escapes XML characters itself.
                writer.WriteElementString("media_type", "Audio");
                writer.WriteElementString("server_uri", Recorder.ServerId.Uri.AbsoluteUri);
                writer.WriteElementString("device_id", Guid.ToString());
                writer.WriteStartElement("authorization");
                writer.WriteAttributeString("method", "token");
                writer.WriteStartElement("token");
                writer.WriteAttributeString("update_key", "istoken");
                writer.WriteString(_systemInfo.Token);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Flush pushes the buffered output into the stream before it is rewound.
                writer.Flush();
                stream.Position = 0;
                return SafeXmlDocument.LoadMemoryStream(stream);
            }
        }
    }
}
