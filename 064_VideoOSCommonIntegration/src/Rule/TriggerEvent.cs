using System;
using System.Diagnostics;
using VideoOS.Management.Common;
using System.Xml;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// A collection of all known metadata names that are
    /// added to trigger events by the Rule Engine/Event Server
    /// </summary>
    public class EventMetadataNames
    {
        /// <summary>
        /// The name of event meta data containing the event session id.
        /// Only valid for events which have a valid SessionId set in
        /// the event server
        /// </summary>
        public const string EventSessionId = "System.EventSessionId";
        /// <summary>
        /// The name of event meta data containing the session deferred state of actions associated with this event
        /// Only valid for events which have a valid SessionId set in
        /// the event server
        /// </summary>
        public const string EventIsDeferred = "System.EventIsDeferred";

        /// <summary>
        /// The name of the event meta data containing any referenced devices in the event
        /// </summary>
        public const string EventTargetDevices = "TargetDevices";

        /// <summary>
        /// The name of event meta data containing custom xml defined in a plugin (inline or via configuration)
        /// </summary>
        public const string CustomData = "CustomData";
    }

    /// <summary>
    /// Represents an event inside the system e.g. a peripheral input state or a motion start/stop
    /// </summary>
    [DebuggerDisplay("TriggerEvent. Type: {Name}; Id: {EventTypeId}")]
    public class TriggerEvent : TriggerEventBase
    {
        /// <summary>
        /// NonSerialized has no effect unless the class is marked Serializable, and this class is
        /// not.
        /// </summary>
        [NonSerialized]
        private EventDefinition _definition;
        [NonSerialized]
        private bool _isGlobal = false;

        private EventMetaDataCollection _metadata = new EventMetaDataCollection();

        /// <summary>
        /// Creates a new empty TriggerEvent
        /// </summary>
        /// <param name="sourceId">
        /// The id of the event source
        /// </param>
        /// <param name="eventTypeId">
        /// The event source related event type id
        /// </param>
        /// <param name="eventTimeUtc">
        /// The time to mark the event with
        /// </param>
        public TriggerEvent(Guid sourceId, Guid eventTypeId, DateTime eventTimeUtc) : base(sourceId, eventTypeId, eventTimeUtc)
        {
        }

        /// <summary>
        /// Creates a new TriggerEvent
        /// </summary>
        /// <param name="sourceId">
        /// The id of the event source
        /// </param>
        /// <param name="eventTypeId">
        /// The event source related event type id
        /// </param>
        /// <param name="metaData">
        /// The metadata that describe the event
        /// </param>
        public TriggerEvent(Guid sourceId, Guid eventTypeId, EventMetaDataCollection metaData) : base(sourceId, eventTypeId)
        {
            if (metaData != null)
            {
                // The caller's collection is kept by reference, not copied, so later changes on
                // either side are shared.
                this._metadata = metaData;
                DateTime time = GetEventTimeFromMetadata(metaData);
                // MinValue marks "no usable timestamp found", so the creation time stays in force.
                if (time != DateTime.MinValue)
                {
                    Time = time;
                }
            }
        }

        /// <summary>
        /// Creates a new empty TriggerEvent
        /// </summary>
        /// <param name="sourceId">
        /// The id of the event source
        /// </param>
        /// <param name="eventTypeId">
        /// The event source related event type id
        /// </param>
        public TriggerEvent(Guid sourceId, Guid eventTypeId) : this(sourceId, eventTypeId, (EventMetaDataCollection)null)
        {
        }

        /// <summary>
        /// Creates a copy of this instance
        /// </summary>
        /// <returns>An exact copy of this instance</returns>
        public TriggerEvent Clone()
        {
            TriggerEvent result = new TriggerEvent(this.SourceId, this.EventTypeId, this.Time);
            result.IsRemoteEvent = this.IsRemoteEvent;
            if (this._metadata != null)
            {
                // Shallow copy: the dictionary is new but the EventMetaData instances are shared
                // with the original.
                result._metadata = new EventMetaDataCollection(this._metadata);
            }
            // The definition is shared, not copied.
            result._definition = this._definition;
            result._isGlobal = this._isGlobal;

            return result;
        }

        /// <summary>
        /// Gets/sets the event definition instance
        /// </summary>
        public EventDefinition Definition
        {
            [DebuggerStepThrough]
            get { return _definition; }
            [DebuggerStepThrough]
            set { _definition = value; }
        }

        /// <summary>
        /// Gets the read only meta data collection instance
        /// </summary>
        public EventMetaDataCollection MetaData
        {
            [DebuggerStepThrough]
            get { return _metadata; }
        }

        /// <summary>
        /// Gets/sets the flag indicating if this is a global event source event
        /// </summary>
        public bool IsGlobal
        {
            get 
            {
                bool result = false;
                // A definition that occurs globally overrides the flag, so setting IsGlobal to
                // false cannot make such an event non-global.
                if (_definition != null && _definition.OccursGlobally)
                {
                    result = true;
                }
                else if (_isGlobal)
                {
                    result = true;
                }
                return result;
            }
            set
            {
                _isGlobal = value;
            }
        }

        /// <summary>
        /// Gets the name of the event
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get
            {
                // "<Unknown>" means no definition; an empty string means a definition without a
                // name.
                string result = "<Unknown>";
                if (this._definition != null)
                {
                    result = this._definition.Name;
                    if (result == null)
                    {
                        result = string.Empty;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Reads the first parseable Timestamp element in the CustomData XML. Returns MinValue when
        /// there is none, when no format matches, or when the XML is malformed.
        /// </summary>
        private static DateTime GetEventTimeFromMetadata(EventMetaDataCollection metadata)
        {
            DateTime dateTime = DateTime.MinValue;

            string[] dateTimeFormats = new string[]
            {
                // VMS internal format
                "yyyy-MM-ddTHH:mm:ss.fffzzz",
                // UTC format
                "yyyy-MM-ddTHH:mm:ss.fffZ",
                // Add new, expected formats at the end
            };

            try
            {
                if (metadata.ContainsKey(EventMetadataNames.CustomData))
                {
                    string customData = metadata[EventMetadataNames.CustomData]?.Value;
                    if (!string.IsNullOrEmpty(customData))
                    {
                        XmlDocument metadataDoc = new XmlDocument();
                        // No resolver, so the XML cannot pull in external entities or DTDs.
                        metadataDoc.XmlResolver = null;
                        metadataDoc.LoadXml(customData);
                        foreach (XmlNode node in metadataDoc.GetElementsByTagName("Timestamp"))
                        {
                            string dateTimeString = node.InnerText;
                            // Exact formats only. A zone offset such as +02:00 is converted to
                            // UTC, and the Z form stays UTC.
                            if (!string.IsNullOrEmpty(dateTimeString) && DateTime.TryParseExact(dateTimeString, dateTimeFormats, System.Globalization.CultureInfo.InvariantCulture,
                                System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime result))
                            {
                                dateTime = result;
                                break;
                            }
                        }
                    }
                }
            }
            catch (XmlException)
            {
                // No valid xml
            }

            return dateTime;
        }
    }
}
