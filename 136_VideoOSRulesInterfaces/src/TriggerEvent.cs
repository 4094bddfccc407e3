using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Management.Common;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// <para>TriggerEvent represents a specific <see cref="EventDefinition">EventDefinition</see> that have occurred
    /// at a specific time.</para>
    /// <para>This kind of event occurs due to some stimulus from another entity
    /// (other component class in Event Server and/or other client modules such as the rule engine and DRARIVEL plugins).</para>
    /// <para>Though the Timer Event Source in principle will provide events that recur at regular intervals,
    /// this class represents a single event, and each timer 'tick' will beget a new instance.</para>
    /// </summary>
    [DebuggerDisplay("TriggerEvent. Type: {Name}; Id: {EventTypeId}")]
    public class TriggerEvent : TriggerEventBase
    {
        /// <summary>
        /// Determines whether the event has been acknowledged by the event server before arriving at the rule engine.
        /// </summary>
        public bool HasBeenProcessedByEventServer { get; set; }

        /// <summary>
        /// The definition is not serialized and is null after deserialization, so Name then reads
        /// "&lt;Unknown&gt;".
        /// </summary>
        [NonSerialized]
        private EventDefinition _definition;

        /// <summary>
        /// Every instance creates a default logger; the four-argument constructor replaces it after
        /// the shared setup.
        /// </summary>
        private ILogger _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("RuleSystem");

        /// <summary>
        /// Gets or sets the definition of the trigger event.
        /// </summary>
        public EventDefinition Definition
        {
            [DebuggerStepThrough]
            get => _definition;
            [DebuggerStepThrough]
            set => _definition = value;
        }

        private EventMetaDataCollection _metadata = new EventMetaDataCollection();

        /// <summary>
        /// Gets the collection of meta data for this event.
        /// </summary>
        public EventMetaDataCollection MetaData
        {
            [DebuggerStepThrough]
            get => _metadata;
        }

        /// <summary>
        /// Gets a value indicating whether event is a global or event-server level event.
        /// </summary>
        public bool IsGlobal
        {
            get
            {
                var isGlobal = false;
                // The event is global when either its definition says so or the flag was set
                // explicitly; setting false cannot override a global definition.
                if (_definition != null && _definition.OccursGlobally)
                {
                    isGlobal = true;
                }
                else if (_isGlobal)
                {
                    isGlobal = true;
                }
                return isGlobal;
            }
            set => _isGlobal = value;
        }
        /// <summary>
        /// The explicit flag is not serialized either, so after deserialization only the definition
        /// can make the event global.
        /// </summary>
        [NonSerialized]
        private bool _isGlobal;

        /// <summary>
        /// TriggerEvent ctor.
        /// </summary>
        /// <param name="sourceId">Unique identifier for the source. Typically a <see cref="Guid">device</see> or <see cref="SourceGuid">special guid</see>.</param>
        /// <param name="eventTypeId">Event type id.</param>
        /// <param name="eventTimeUtc">Event 'from' time in Universal Time Coordinates (UTC).</param>
        public TriggerEvent(Guid sourceId, Guid eventTypeId, DateTime eventTimeUtc) : base(sourceId, eventTypeId, eventTimeUtc)
        {
        }

        /// <summary>
        /// TriggerEvent ctor.
        /// </summary>
        /// <param name="sourceId">Unique identifier for the source. Typically a device or special guid.</param>
        /// <param name="eventTypeId">Event type id.</param>
        /// <param name="metaData">Additional information/state about the event.</param>
        public TriggerEvent(Guid sourceId, Guid eventTypeId, EventMetaDataCollection metaData) : base(sourceId, eventTypeId)
        {
            if (metaData != null)
            {
                // The given collection is kept by reference, not copied.
                _metadata = metaData;
                var eventTime = GetEventTimeFromMetadata(metaData);
                // MinValue means no usable timestamp was found, so the time set by the base
                // constructor is kept.
                if (eventTime != DateTime.MinValue)   
                {
                    Time = eventTime;
                }
            }
        }

        /// <summary>
        /// TriggerEvent ctor.
        /// In this constructor the <see cref="EventMetaData"/> is missing.
        /// Used for legacy events.
        /// </summary>
        /// <param name="sourceId">Unique identifier for the source. Typically a device or special guid.</param>
        /// <param name="eventTypeId">Event type id.</param>
        public TriggerEvent(Guid sourceId, Guid eventTypeId) : this(sourceId, eventTypeId, null)
        {
        }

        /// <summary>
        /// TriggerEvent constructor.
        /// </summary>
        /// <param name="sourceId">Unique identifier for the source. Typically a device or special guid.</param>
        /// <param name="eventTypeId">Event type id.</param>
        /// <param name="metaData">Additional information/state about the event.</param>
        /// <param name="logger">Logger used in this instance</param>
        public TriggerEvent(Guid sourceId, Guid eventTypeId, EventMetaDataCollection metaData, ILogger logger) : this(sourceId, eventTypeId, metaData)
        {
            _logger = logger;
        }

        /// <summary>
        /// The name of the event (the name of the EventDefinition).
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get
            {
                if (_definition == null)
                {
                    // Returns a placeholder rather than null when no definition is attached.
                    return "<Unknown>";
                }
                return _definition.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// Property shortcut to accessing this server ruleengine's device event custom argument.
        /// </summary>
        public IReadOnlyCollection<Guid> TargetDeviceIds
        {
            get
            {
                var result = new List<Guid>();
                try
                {
                    if (_metadata != null && _metadata.ContainsKey(EventMetadataNames.EventTargetDevices))
                    {
                        if (_metadata[EventMetadataNames.EventTargetDevices]?.Value != null)
                        {
                            EventMetaData metaData = _metadata[EventMetadataNames.EventTargetDevices];
                            // The external resolver is turned off so the metadata XML cannot pull
                            // in outside resources.
                            XmlDocument doc = new XmlDocument { XmlResolver = null };
                            doc.LoadXml(metaData.Value);
                            foreach (XmlNode deviceIdNode in doc.GetElementsByTagName("deviceId"))
                            {
                                string deviceId = deviceIdNode.InnerText;
                                // Empty deviceId elements are skipped rather than treated as
                                // errors.
                                if (!string.IsNullOrEmpty(deviceId))
                                {
                                    result.Add(new Guid(deviceId));
                                }
                            }
                        }
                    }
                }
                catch (Exception e) when (e is ArgumentNullException || e is FormatException || e is OverflowException || e is XmlException)
                {
                    // Parse errors are logged and whatever ids were read before the failure are
                    // still returned.
                    _logger.LogError("Property TriggerEvent.TargetDeviceIds: {Exception}", e);
                }
                return result.AsReadOnly();
            }
        }

        /// <summary>
        /// Makes a copy of the TriggerEvent object (shallow copy). This method does not copy
        /// the associated definition directly, rather just a reference to the definition.
        /// </summary>
        /// <returns>A new instance of TriggerEvent based on this instance.</returns>
        public TriggerEvent Clone()
        {
            var newEvent = new TriggerEvent(this.SourceId, this.EventTypeId, this.Time);
            newEvent.IsRemoteEvent = IsRemoteEvent;
            newEvent.HasBeenProcessedByEventServer = HasBeenProcessedByEventServer;
            if (_metadata != null)
            {
                // A new collection is made, but the metadata entries themselves are shared with
                // the original.
                newEvent._metadata = new EventMetaDataCollection(_metadata);
            }
            // The definition is shared by reference, not cloned.
            newEvent._definition = _definition;
            newEvent._isGlobal = _isGlobal;
            return newEvent;
        }

        /// <summary>
        /// Gets the Event Time from the <see cref="MetaData"/>.
        /// If "CustomData" attribute or the "Timestamp" element is missing - return <see cref="DateTime.MinValue"/>.
        /// </summary>
        public static DateTime GetEventTimeFromMetadata(EventMetaDataCollection metadata)
        {
            var result = DateTime.MinValue;
            try
            {
                // A null collection throws NullReferenceException, which is not caught here.
                if (metadata.TryGetValue("CustomData", out EventMetaData metaData))
                {
                    string metadataValue = metaData?.Value;

                    if (!string.IsNullOrEmpty(metadataValue))
                    {
                        XmlDocument doc = new XmlDocument { XmlResolver = null };

                        // Loaded through a reader with resolution turned off so no external
                        // entities are fetched.
                        using (XmlReader reader = XmlReader.Create(new StringReader(metadataValue), new XmlReaderSettings { XmlResolver = null }))
                        {
                            doc.Load(reader);
                        }

                        foreach (XmlNode nameNode in doc.GetElementsByTagName("Timestamp"))
                        {
                            string timestamp = nameNode.InnerText;
                            // The first Timestamp that parses wins. A value without a zone is
                            // taken as UTC, and one with an offset is converted to UTC.
                            if (!string.IsNullOrEmpty(timestamp) &&
                                DateTime.TryParse(timestamp, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime ts))
                            {
                                result = ts;
                                break;
                            }
                        }
                    }
                }
            }
            catch (XmlException)
            {
            }
            return result;
        }
    }
}
