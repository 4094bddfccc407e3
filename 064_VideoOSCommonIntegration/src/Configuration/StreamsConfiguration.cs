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

        public StreamHwid Hwid => new StreamHwid(_element.GetAttribute("hwid"));

        /// <summary>
        /// The id under which the recorder knows the stream ("referenceid"); Guid.Empty when none.
        /// </summary>
        public Guid StreamReferenceId => Guid.TryParse(_element["referenceid"]?.InnerText, out Guid id) ? id : Guid.Empty;

        /// <summary>
        /// True when the stream is the device's default live stream ("livedefault").
        /// </summary>
        public bool LiveDefault => IsTrue("livedefault");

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
