using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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

        public StreamsConfiguration()
        {
        }

        /// <summary>
        /// A copy of the configuration: its streams can be changed without changing the original's.
        /// </summary>
        public StreamsConfiguration(StreamsConfiguration configuration)
        {
            LoadXml(configuration.SaveXml());
        }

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
        /// Adds a copy of each stream, in order.
        /// </summary>
        public void AddRange(IEnumerable<StreamInfo> streams)
        {
            foreach (StreamInfo streamInfo in streams)
                Add(streamInfo);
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
        /// Removes the stream from this configuration.
        /// </summary>
        public bool Remove(StreamInfo streamInfo)
        {
            if (!_streams.Remove(streamInfo))
                return false;
            streamInfo.Element.ParentNode?.RemoveChild(streamInfo.Element);
            return true;
        }

        /// <summary>
        /// Checks the streams against the device's definition (its streams and the stream combinations it
        /// supports) and the device's tracks; each rule that fails sets its flag of the result.
        /// </summary>
        public StreamValidationResult ValidateConfiguration(DeviceDefinition deviceDefinition, IEnumerable<TrackConfiguration> tracks)
        {
            var trackList = tracks.ToList();
            var definitions = _streams.Select(s => deviceDefinition.Streams.FindByReferenceId(s.StreamReferenceId)).ToList();
            var recorded = _streams.Where(s => s.TrackDefinition.HasValue).ToList();
            var result = new StreamValidationResult
            {
                SameStreamsError = _streams.GroupBy(s => s.StreamReferenceId).Any(g => g.Count() > 1),
                SameStreamNamesError = _streams.Where(s => !string.IsNullOrWhiteSpace(s.Name)).GroupBy(s => s.Name, StringComparer.Ordinal).Any(g => g.Count() > 1),
                EmptyStreamNameError = _streams.Exists(s => string.IsNullOrWhiteSpace(s.Name)),
                EmptySelectionError = _streams.Exists(s => !s.LiveFeed && !s.TrackDefinition.HasValue),
                InvalidSelectionError = _streams.Exists(s => !s.LiveFeed && s.LiveRunAlways),
                UnknownStreamError = definitions.Contains(null),
                OnlyOneStreamAllowedError = _streams.Count > 1 && !deviceDefinition.IsMultipleStreamsSupported(),
                OnlyOneDefaultLiveStreamError = _streams.Count(s => s.LiveDefault) > 1,
                MustHaveOneDefaultLiveStreamError = _streams.Count > 0 && !_streams.Exists(s => s.LiveDefault),
                OnlyOnePrimaryTrackStreamError = recorded.Count(s => s.TrackDefinition == WellKnownDeviceTrackDefinition.Primary) > 1,
                MustHaveOnePrimaryTrackStreamError = _streams.Count > 0 && !recorded.Exists(s => s.TrackDefinition == WellKnownDeviceTrackDefinition.Primary),
                TwoOrMoreStreamsWithSameTrackStreamError = recorded.GroupBy(s => s.TrackDefinition).Any(g => g.Count() > 1),
                UnknownTrackStreamError = recorded.Exists(s => !trackList.Exists(t => t.TrackDefinitionId == s.TrackDefinition)),
                OnlyOneDefaultPlaybackStreamError = trackList.Count(t => t.DefaultPlayback) > 1,
                MustHaveOneDefaultPlaybackStreamError = trackList.Count > 0 && !trackList.Exists(t => t.DefaultPlayback),
            };
            // A combination supports the streams when it allows as many streams of each stream type.
            var combinations = deviceDefinition.StreamCombinations;
            result.StreamCombinationError = !result.UnknownStreamError && combinations.Supported &&
                !combinations.Any(c => c.Base.allowedconcurrent != null && definitions.GroupBy(d => d.StreamType).All(g => g.Count() <= c.FindStreamMaxCount(g.Key)));
            return result;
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

        /// <summary>
        /// A stream of a device's definition that is not recorded; shown live when liveFeed is set.
        /// </summary>
        public StreamInfo(Guid streamReferenceId, StreamHwid hwid, string name, bool liveFeed, bool liveDefault = false)
            : this(streamReferenceId, hwid, name, liveFeed, liveDefault, false, null)
        {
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
        public bool LiveDefault
        {
            get { return IsTrue("livedefault"); }
            set { SetFlag("livedefault", value); }
        }

        /// <summary>
        /// True when the stream runs live whether or not it is viewed ("livemode" Always).
        /// </summary>
        public bool LiveRunAlways
        {
            get { return string.Equals(_element["livemode"]?.InnerText, "Always", StringComparison.OrdinalIgnoreCase); }
            set { SetValue("livemode", value ? "Always" : null); }
        }

        /// <summary>
        /// True when the stream is the primary recorded track of a hosted device ("primarytrack").
        /// </summary>
        public bool IsPrimaryTrack => IsTrue("primarytrack");

        /// <summary>
        /// Whether the stream feeds live viewing (livefeed).
        /// </summary>
        public bool LiveFeed
        {
            get { return IsTrue("livefeed"); }
            set { SetFlag("livefeed", value); }
        }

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

    /// <summary>
    /// A track of a device as the streams validation reads it: the track definition, and whether playback uses it by
    /// default and merges the edge recordings into it.
    /// </summary>
    public class TrackConfiguration
    {
        public TrackConfiguration(Guid trackDefinitionId, bool defaultPlayback, bool mergeEdge)
        {
            TrackDefinitionId = trackDefinitionId;
            DefaultPlayback = defaultPlayback;
            MergeEdge = mergeEdge;
        }

        public Guid TrackDefinitionId { get; private set; }
        public bool DefaultPlayback { get; private set; }
        public bool MergeEdge { get; private set; }
    }

    /// <summary>
    /// The rules that a streams configuration fails (see <see cref="StreamsConfiguration.ValidateConfiguration"/>).
    /// </summary>
    public class StreamValidationResult
    {
        public bool HasError =>
            SameStreamsError || SameStreamNamesError || EmptyStreamNameError || EmptySelectionError || InvalidSelectionError ||
            StreamCombinationError || OnlyOneStreamAllowedError || OnlyOneDefaultLiveStreamError || MustHaveOneDefaultLiveStreamError ||
            OnlyOnePrimaryTrackStreamError || MustHaveOnePrimaryTrackStreamError || TwoOrMoreStreamsWithSameTrackStreamError ||
            UnknownTrackStreamError || UnknownStreamError || OnlyOneDefaultPlaybackStreamError || MustHaveOneDefaultPlaybackStreamError;

        /// <summary>Two streams of the same reference id.</summary>
        public bool SameStreamsError { get; set; }
        public bool SameStreamNamesError { get; set; }
        public bool EmptyStreamNameError { get; set; }
        /// <summary>A stream neither live nor recorded.</summary>
        public bool EmptySelectionError { get; set; }
        /// <summary>A stream not live that is set to run always.</summary>
        public bool InvalidSelectionError { get; set; }
        /// <summary>No stream combination of the device allows the streams.</summary>
        public bool StreamCombinationError { get; set; }
        /// <summary>More than one stream where the device supports one.</summary>
        public bool OnlyOneStreamAllowedError { get; set; }
        public bool OnlyOneDefaultLiveStreamError { get; set; }
        public bool MustHaveOneDefaultLiveStreamError { get; set; }
        public bool OnlyOnePrimaryTrackStreamError { get; set; }
        public bool MustHaveOnePrimaryTrackStreamError { get; set; }
        public bool TwoOrMoreStreamsWithSameTrackStreamError { get; set; }
        /// <summary>A stream recorded to a track that the device does not have.</summary>
        public bool UnknownTrackStreamError { get; set; }
        /// <summary>A stream that the device's definition does not hold.</summary>
        public bool UnknownStreamError { get; set; }
        public bool OnlyOneDefaultPlaybackStreamError { get; set; }
        public bool MustHaveOneDefaultPlaybackStreamError { get; set; }
    }
}
