/*
 * Parses an XML analytics event document into an AnalyticsEvent and completes it for posting.
 * DataHandler is the contract that ProcessAlarm drives, in this order: EventMessage, CreateAlarm,
 * FillSource, FillMessageId, then AnalyticsEvent. AnalyticsEventHandler implements it for
 * documents in one XML namespace. It keeps the source document and the deserialized event as
 * per-instance state, so FillSource and FillMessageId work on whatever CreateAlarm last produced.
 * Device lookup goes through the platform configuration or the shared ServerSettingsManager.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

using VideoOS.Analytics.Events.Settings;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Analytics.Events.Server
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Implementations hold one document and the event built from it. FillSource and FillMessageId
    /// act on the result of CreateAlarm.
    /// </summary>
    public abstract class DataHandler
    {
        public abstract ServerSettingsManager SettingsManager { get; }

        public abstract AnalyticsEvent AnalyticsEvent { get; }

        public abstract string EventMessage { get; }

        public abstract AlarmManager.Result CreateAlarm(out string error);

        public abstract AlarmManager.Result FillSource(string inAddress);

        public abstract void FillMessageId(Guid id);
    }

    public class AnalyticsEventHandler : DataHandler
    {
        public AnalyticsEventHandler(XmlDocument doc, ServerSettingsManager settingsManager)
        {
            if (doc != null)
            {
                // Create an XmlNamespaceManager for resolving namespaces.
                _nsmgr = new XmlNamespaceManager(doc.NameTable);
                // Binds the ns prefix used in the XPath of EventMessage to the document's
                // namespace; elements outside that namespace will not match.
                _nsmgr.AddNamespace("ns", "urn:calbevia-systems");
            }

            _doc = doc;
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// Get event message from xml document.
        /// </summary>
        public override string EventMessage
        {
            get
            {
                if (_doc != null)
                {
                    XmlNode root = _doc.DocumentElement;
                    if (root != null)
                    {
                        // An absolute path from the document root. A missing Message gives an
                        // empty string, which ProcessAlarm treats as an unknown message.
                        XmlNode itemNode = root.SelectSingleNode("/ns:AnalyticsEvent/ns:EventHeader/ns:Message", _nsmgr);
                        if (itemNode != null)
                        {
                            return itemNode.InnerText;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                    else
                    {
                        throw new Exception("System not initialized");
                    }
                }
                else
                {
                    throw new Exception("System not initialized");
                }
            }             
        }

        public override ServerSettingsManager SettingsManager
        {
            get
            {
                return _settingsManager;
            }
        }

        public override AnalyticsEvent AnalyticsEvent
        {
            get
            {
                return _analyticsEvent;
            }
        }

        public override AlarmManager.Result CreateAlarm(out string error)
        {
            error = string.Empty;
            // Cleared first so that a failed parse leaves no event from an earlier call.
            _analyticsEvent = null;
            if (_doc != null)
            {
                // Parse into from xml to object
                try
                {
                    using (System.IO.MemoryStream stream = new MemoryStream())
                    {
                        // The DOM is written back to a stream and rewound so the serializer reads
                        // from position 0. Exceptions other than SerializationException propagate
                        // to HandleRequest.
                        _doc.Save(stream);

                        // Reset Stream position to position 0.
                        stream.Position = 0;

                        _analyticsEvent = (AnalyticsEvent)_serializer.ReadObject(stream);
                    }
                }
                catch (SerializationException ex)
                {                    
                    error = ex.Message;
                    return AlarmManager.Result.AlarmFormatError;
                }

            }
            else
            {
                throw new Exception("System not initialized");
            }
            return AlarmManager.Result.OK;
        }

        public override AlarmManager.Result FillSource(string inAddress)
        {                 
            Item item = null;
            // Lookup order: a non-empty Source.FQID.ObjectId through the platform configuration,
            // else Source.Name, else the sender's address, the last two through the settings
            // manager. An FQID whose ObjectId is empty falls through to the name.
            if (_analyticsEvent != null && _analyticsEvent.EventHeader != null)
            {
                // First try to map by Source.FQID.ObjectId
                if (_analyticsEvent.EventHeader.Source != null && _analyticsEvent.EventHeader.Source.FQID != null && _analyticsEvent.EventHeader.Source.FQID.ObjectId != Guid.Empty)
                {
                    item = Configuration.Instance.GetItem(_analyticsEvent.EventHeader.Source.FQID);
                }
                else 
                {
                    // Second, try to map by Source.Name
                    if (_analyticsEvent.EventHeader.Source != null && _analyticsEvent.EventHeader.Source.Name != null)
                    {
                        if (this._settingsManager == null)
                        {
                            throw new Exception("System not initialized");
                        }
                        item = this._settingsManager.GetHostItem(_analyticsEvent.EventHeader.Source.Name);
                    }
                    else
                    {
                        // Third, try by the sending ip-address
                        if (this._settingsManager == null)
                        {
                            throw new Exception("System not initialized");
                        }
                        item = this._settingsManager.GetHostItem(inAddress);
                    }
                }
                // A missing Source is created so that the match or the fallback below can be
                // written into it.
                if (_analyticsEvent.EventHeader.Source == null) 
                {
                    _analyticsEvent.EventHeader.Source = new EventSource();
                }
                if (item != null)
                {
                    // A match replaces the sender-supplied name and FQID with those of the
                    // configured item.
                    _analyticsEvent.EventHeader.Source.Name = item.Name;
                    _analyticsEvent.EventHeader.Source.FQID = item.FQID;
                    return AlarmManager.Result.OK;
                }
                else
                {
                    if (_analyticsEvent.EventHeader.Source.FQID == null)
                    {
                        // An unmatched event keeps any FQID it brought; otherwise it gets a
                        // placeholder with an empty server, so Source.FQID is never null
                        // afterwards.
                        _analyticsEvent.EventHeader.Source.FQID = new FQID(new ServerId("", "", 0, Guid.Empty), FolderType.No, Guid.Empty);
                    }
                    return AlarmManager.Result.UnknownDevice;
                }
            }
            else
            {
                // Without a parsed event and header there is nothing to fill, and the request ends
                // as SendingError.
                return AlarmManager.Result.SendingError;
            }
            
        }

        public override void FillMessageId(Guid id)
        {
            if (_analyticsEvent != null && _analyticsEvent.EventHeader != null)
            {
                Guid messageIdOriginal = Guid.Empty;
                // A sender-supplied id is kept; only Guid.Empty is replaced by the configured
                // event's id.
                if (messageIdOriginal.Equals(_analyticsEvent.EventHeader.MessageId))
                {
                    _analyticsEvent.EventHeader.MessageId = id;
                }
            }
        }

        // ##### INTERNAL
         
        private XmlDocument _doc;
        private ServerSettingsManager _settingsManager;    
        private XmlNamespaceManager _nsmgr;     
         
        private AnalyticsEvent _analyticsEvent;
        /// <summary>
        /// A single static serializer for the AnalyticsEvent type, shared by every handler
        /// instance.
        /// </summary>
        private static DataContractSerializer _serializer = new DataContractSerializer(typeof(AnalyticsEvent));
    }
}
