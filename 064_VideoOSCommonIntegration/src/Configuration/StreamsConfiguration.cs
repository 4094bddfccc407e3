using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// The streams of a device as its Streams XML holds them: &lt;streams&gt;&lt;stream hwid="..."&gt;&lt;name&gt;...&lt;/name&gt;...&lt;/stream&gt;&lt;/streams&gt;.
    /// A stream's other elements are kept as they are.
    /// </summary>
    public class StreamsConfiguration : IEnumerable<StreamInfo>
    {
        private XmlDocument _document;
        private readonly List<StreamInfo> _streams = new List<StreamInfo>();

        public int Count => _streams.Count;

        /// <summary>
        /// The streams of a device's streams XML (empty for null or empty XML).
        /// </summary>
        public static StreamsConfiguration FromXml(string xml)
        {
            var configuration = new StreamsConfiguration();
            configuration.LoadXml(xml);
            return configuration;
        }

        public void LoadXml(string xml)
        {
            _streams.Clear();
            _document = new XmlDocument { XmlResolver = null };
            if (string.IsNullOrEmpty(xml))
            {
                _document.AppendChild(_document.CreateElement("streams"));
                return;
            }
            _document.LoadXml(xml);
            foreach (XmlNode node in _document.DocumentElement.ChildNodes)
            {
                if (node is XmlElement element && element.Name == "stream")
                    _streams.Add(new StreamInfo(element));
            }
        }

        /// <summary>
        /// Adds a copy of the stream to this configuration.
        /// </summary>
        public void Add(StreamInfo streamInfo)
        {
            if (_document == null)
                LoadXml(null);
            var element = (XmlElement)_document.ImportNode(streamInfo.Element, true);
            _document.DocumentElement.AppendChild(element);
            _streams.Add(new StreamInfo(element));
        }

        /// <summary>
        /// Makes sure a stream is shown live by default and one is recorded to the primary track:
        /// the first stream becomes so where none is.
        /// </summary>
        public void EnsureLiveAndRecordSelections()
        {
            if (_streams.Count == 0)
                return;
            if (!_streams.Exists(s => s.LiveDefault))
            {
                _streams[0].SetFlag("livefeed", true);
                _streams[0].SetFlag("livedefault", true);
            }
            if (!_streams.Exists(s => s.TrackDefinition == WellKnownDeviceTrackDefinition.Primary))
            {
                _streams[0].TrackDefinition = WellKnownDeviceTrackDefinition.Primary;
            }
        }

        /// <summary>
        /// The stream of a reference id, if the configuration holds it.
        /// </summary>
        public bool TryGetByReferenceId(Guid streamReferenceId, out StreamInfo streamInfo)
        {
            streamInfo = _streams.Find(s => s.StreamReferenceId == streamReferenceId);
            return streamInfo != null;
        }

        public string SaveXml()
        {
            return _document?.OuterXml ?? string.Empty;
        }

        public IEnumerator<StreamInfo> GetEnumerator()
        {
            return _streams.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// One stream of a device's streams XML.
    /// </summary>
    public class StreamInfo
    {
        private readonly XmlElement _element;

        internal StreamInfo(XmlElement element)
        {
            _element = element;
        }

        /// <summary>
        /// A copy of the stream, to be added to a configuration.
        /// </summary>
        public StreamInfo(StreamInfo streamInfo)
        {
            _element = (XmlElement)streamInfo._element.CloneNode(true);
        }

        /// <summary>
        /// A stream of a device's definition (reference id, hardware id, name) with its live and
        /// recording choices; a null track definition means it is not recorded.
        /// </summary>
        public StreamInfo(Guid streamReferenceId, StreamHwid hwid, string name, bool liveFeed, bool liveDefault, bool liveDefaultStreamAlways, Guid? trackDefinition)
        {
            _element = new XmlDocument { XmlResolver = null }.CreateElement("stream");
            if (hwid != null)
                Hwid = hwid;
            Name = name;
            SetValue("referenceid", streamReferenceId.ToString());
            SetFlag("livefeed", liveFeed);
            SetFlag("livedefault", liveDefault);
            SetValue("livemode", liveDefaultStreamAlways ? "Always" : null);
            TrackDefinition = trackDefinition;
        }

        internal XmlElement Element => _element;

        public StreamHwid Hwid
        {
            get { return new StreamHwid(_element.GetAttribute("hwid")); }
            set { _element.SetAttribute("hwid", value.Text); }
        }

        /// <summary>
        /// The track the stream is recorded to ("trackdefinition"); null when it is not recorded.
        /// Setting it also sets whether the stream is recorded.
        /// </summary>
        public Guid? TrackDefinition
        {
            get { return Guid.TryParse(_element["trackdefinition"]?.InnerText, out Guid id) ? id : (Guid?)null; }
            set
            {
                SetValue("trackdefinition", value?.ToString());
                SetFlag("record", value.HasValue);
            }
        }

        internal void SetFlag(string elementName, bool value)
        {
            SetValue(elementName, value ? "True" : "False");
        }

        private void SetValue(string elementName, string value)
        {
            XmlElement element = _element[elementName];
            if (value == null)
            {
                if (element != null)
                    _element.RemoveChild(element);
                return;
            }
            if (element == null)
                element = (XmlElement)_element.AppendChild(_element.OwnerDocument.CreateElement(elementName));
            element.InnerText = value;
        }

        /// <summary>
        /// The id under which the recorder knows the stream ("referenceid"); Guid.Empty when none.
        /// </summary>
        public Guid StreamReferenceId => Guid.TryParse(_element["referenceid"]?.InnerText, out Guid id) ? id : Guid.Empty;

        /// <summary>
        /// True when the stream is the device's default live stream ("livedefault").
        /// </summary>
        public bool LiveDefault => IsTrue("livedefault");

        /// <summary>
        /// True when the stream runs live whether or not it is viewed ("livemode" Always).
        /// </summary>
        public bool LiveRunAlways => string.Equals(_element["livemode"]?.InnerText, "Always", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// True when the stream is the primary recorded track of a hosted device ("primarytrack").
        /// </summary>
        public bool IsPrimaryTrack => IsTrue("primarytrack");

        /// <summary>
        /// Whether the stream feeds live viewing (livefeed).
        /// </summary>
        public bool LiveFeed => IsTrue("livefeed");

        /// <summary>
        /// Whether the stream is recorded (record).
        /// </summary>
        public bool Record => IsTrue("record");

        private bool IsTrue(string elementName)
        {
            return string.Equals(_element[elementName]?.InnerText, "True", StringComparison.OrdinalIgnoreCase);
        }

        public string Name
        {
            get { return _element["name"]?.InnerText; }
            set
            {
                XmlElement name = _element["name"] ?? (XmlElement)_element.AppendChild(_element.OwnerDocument.CreateElement("name"));
                name.InnerText = value;
            }
        }
    }
}
