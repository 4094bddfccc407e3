using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using VideoOS.Platform.Data.MediaProviderInternal;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// A metadata channel of a media provider. The plug-in queues metadata on it, and each
    /// session opened by a recording server gets the queued metadata in order.
    /// </summary>
    public class MetadataProviderChannel
    {
        private readonly int _channel;
        private readonly int _queueLength;
        private readonly Dictionary<RequestHeader, BlockingCollection<MediaData>> _sessionQueues = new Dictionary<RequestHeader, BlockingCollection<MediaData>>();
        private bool _toBeDisconnected;

        /// <summary>
        /// Called when the recording server opens a session on the channel.
        /// </summary>
        public event MediaProviderChannel.SessionOpeningDelegate SessionOpening;

        /// <summary>
        /// Called when the recording server closes a session on the channel.
        /// </summary>
        public event MediaProviderChannel.SessionClosedDelegate SessionClosed;

        /// <summary>
        /// Called after the recording server has changed the settings of the channel; the new
        /// values are in <see cref="ParameterDictionary"/>.
        /// </summary>
        public event EventHandler ParametersChanged;

        internal MetadataProviderChannel(int channel, int queueLength)
        {
            _channel = channel;
            // Each session keeps at most this many packets; a full queue drops the new packet.
            _queueLength = Math.Max(1, queueLength);
            ParameterDictionary = new Dictionary<string, string>();
        }

        /// <summary>
        /// The channel number, 1 for the first metadata device.
        /// </summary>
        public int Channel
        {
            get { return _channel; }
        }

        /// <summary>
        /// The current value of each capability, by capability name.
        /// </summary>
        public Dictionary<string, string> ParameterDictionary { get; internal set; }

        /// <summary>
        /// The metadata device this channel delivers, set when the hardware is defined.
        /// </summary>
        public MetadataDeviceDefintion MetadataDeviceDefintion { get; internal set; }

        /// <summary>
        /// True while at least one session is open.
        /// </summary>
        public bool IsConnected
        {
            get { lock (_sessionQueues) return _sessionQueues.Count > 0; }
        }

        /// <summary>
        /// Ends all sessions of the channel.
        /// </summary>
        public void Disconnect()
        {
            _toBeDisconnected = true;
        }

        internal bool ToBeDisconnnected
        {
            get { return _toBeDisconnected; }
        }

        /// <summary>
        /// Queues a metadata packet for every open session.
        /// </summary>
        internal void QueueMediaData(MediaData mediaData)
        {
            lock (_sessionQueues)
            {
                foreach (var queue in _sessionQueues.Values)
                {
                    if (queue.Count < _queueLength)
                        queue.Add(mediaData);
                }
            }
        }

        /// <summary>
        /// Queues a metadata document, as its XML (UTF-8), with its time for the given session, or for every open
        /// session when the session is null.
        /// </summary>
        public void QueueMetadata(VideoOS.Platform.Metadata.MetadataStream metadata, DateTime dateTime, MediaProviderSession session = null)
        {
            if (metadata == null)
                throw new ArgumentNullException(nameof(metadata));
            var stream = new MemoryStream();
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                new XmlSerializer(metadata.GetType()).Serialize(writer, metadata);
            var mediaData = new MediaData { Bytes = stream.ToArray(), DateTime = dateTime, MediaContent = MediaContent.MetaData };
            lock (_sessionQueues)
            {
                foreach (var pair in _sessionQueues)
                {
                    if ((session == null || pair.Key.MediaProviderSession == session) && pair.Value.Count < _queueLength)
                        pair.Value.Add(mediaData);
                }
            }
        }

        internal BlockingCollection<MediaData> GetMetadataQueue(RequestHeader requestHeader)
        {
            lock (_sessionQueues)
            {
                BlockingCollection<MediaData> queue;
                if (!_sessionQueues.TryGetValue(requestHeader, out queue))
                {
                    queue = new BlockingCollection<MediaData>();
                    _sessionQueues[requestHeader] = queue;
                }
                return queue;
            }
        }

        internal void FireSessionOpeningEvent(RequestHeader requestHeader)
        {
            GetMetadataQueue(requestHeader);
            SessionOpening?.Invoke(requestHeader.MediaProviderSession);
        }

        internal void FireSessionClosedEvent(RequestHeader requestHeader)
        {
            lock (_sessionQueues)
            {
                _sessionQueues.Remove(requestHeader);
            }
            SessionClosed?.Invoke(requestHeader.MediaProviderSession);
        }

        /// <summary>
        /// Takes the capability values that the recording server set on this channel, e.g.
        /// "MDStream.0.0.0.Value" for the first capability of the first type of channel 1, and
        /// stores them by capability name.
        /// </summary>
        internal void UpdateRelevantSettings(RequestHeader requestHeader)
        {
            if (MetadataDeviceDefintion == null)
                return;
            string channelPrefix = "MDStream." + (_channel - 1).ToString(CultureInfo.InvariantCulture) + ".";
            foreach (var pair in requestHeader.SetParameters)
            {
                if (!pair.Key.StartsWith(channelPrefix, StringComparison.Ordinal) || !pair.Key.EndsWith(".Value", StringComparison.Ordinal))
                    continue;
                string[] path = pair.Key.Substring(channelPrefix.Length).Split('.');
                int typeIndex, capabilityIndex;
                if (path.Length != 3 ||
                    !int.TryParse(path[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out typeIndex) ||
                    !int.TryParse(path[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out capabilityIndex) ||
                    typeIndex < 0 || typeIndex >= MetadataDeviceDefintion.MetadataTypes.Count)
                    continue;
                var capabilities = MetadataDeviceDefintion.MetadataTypes[typeIndex].Capabilities;
                if (capabilityIndex >= 0 && capabilityIndex < capabilities.Count)
                    ParameterDictionary[capabilities[capabilityIndex].Name] = pair.Value;
            }
        }

        internal void FireParametersChanged(RequestHeader requestHeader)
        {
            ParametersChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
