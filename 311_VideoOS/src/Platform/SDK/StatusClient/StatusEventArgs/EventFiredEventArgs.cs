/*
 * Carries one fired event's time, source id, event id and metadata, and splits the metadata while
 * it is built. An entry keyed TargetDevices is parsed as XML into lists of device ids and
 * device-group ids. Every other entry goes into a string dictionary. GetUniqueKey combines the
 * time with the source and event ids, and the status client uses that key to drop repeated
 * user-defined events.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml;
using VideoOS.Platform.SDK.Proxy.Status2.Net;
using VideoOS.Utilities.Xml;

namespace VideoOS.Platform.SDK.StatusClient.StatusEventArgs
{
    /// <summary>
    /// Event arguments that occurs when an event with source on this recording server is generated.
    /// </summary>
    public class EventFiredEventArgs : StatusApiEventArgs 
    {
        private readonly Guid _sourceId;
        private readonly Guid _eventId;
        private readonly Collection<Guid> _deviceIds;
        private readonly Collection<Guid> _deviceGroupIds;
        private readonly Dictionary<string, string> _otherMetadata;
                           
        /// <inheritdoc />
        public EventFiredEventArgs(DateTime time, Guid sourceId, Guid eventId, KeyValue[] keyValues) : base(time)
        {
            _sourceId = sourceId;
            _eventId = eventId;
            // The collections are always created, so with null or empty key values the properties
            // return empty collections, never null.
            _deviceGroupIds = new Collection<Guid>();
            _deviceIds = new Collection<Guid>();
            _otherMetadata = new Dictionary<string, string>();
            if (keyValues != null)
            {
                foreach (KeyValue keyValue in keyValues)
                {
                    // The TargetDevices entry is consumed here and never appears in Metadata; a
                    // second such entry appends to the same lists.
                    if (keyValue.Key == "TargetDevices")
                    {
                        try
                        {
                            // Any failure in this block, such as malformed XML or an InnerText
                            // that is not a Guid, is caught and logged. Ids added before the
                            // failure stay, so the lists can be partial.
                            XmlDocument xmlDocument = SafeXmlDocument.LoadXml(keyValue.Value);
                            XmlNodeList nodeList = xmlDocument.SelectNodes("targetDevices/deviceIds/deviceId");
                            if (nodeList != null)
                            {
                                foreach (XmlNode node in nodeList)
                                {
                                    _deviceIds.Add(new Guid(node.InnerText));
                                }
                            }
                            nodeList = xmlDocument.SelectNodes("targetDevices/deviceGroupIds/deviceGroupId");
                            if (nodeList != null)
                            {
                                foreach (XmlNode node in nodeList)
                                {
                                    _deviceGroupIds.Add(new Guid(node.InnerText));
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            EnvironmentManager.Instance.Log(true, "EventFiredEventArgs", exception.Message);
                        }
                    }
                    else
                    {
                        // Indexer assignment means a repeated key keeps the last value rather than
                        // throwing, as Add would.
                        _otherMetadata[keyValue.Key] = keyValue.Value;
                    }
                }
            }
        }
        /// <summary>
        /// Gets the source id of the event.
        /// </summary>
        public Guid SourceId
        {
            get { return _sourceId; }
        }
        /// <summary>
        /// Gets the event id of the event.
        /// </summary>
        public Guid EventId
        {
            get { return _eventId; }
        }
        /// <summary>
        /// Gets the device ids of the event.
        /// </summary>
        public Collection<Guid> DeviceIds
        {
            get { return _deviceIds; }
        }
        /// <summary>
        /// Gets the device group ids of the event.
        /// </summary>
        public Collection<Guid> DeviceGroupIds
        {
            get { return _deviceGroupIds; }
        }
        /// <summary>
        /// Get the other metadata of the event.
        /// </summary>
        public Dictionary<string,string> Metadata
        {
            get { return _otherMetadata; }
        }

        /// <inheritdoc />
        public override string GetUniqueKey()
        {
            // The Guids are appended in their default hyphenated form with no separators: type
            // name, then time, then source id, then event id.
            return base.GetUniqueKey() + _sourceId + _eventId;
        }
    }
}
