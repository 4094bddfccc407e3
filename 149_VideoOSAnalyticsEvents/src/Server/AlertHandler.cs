/*
 * Wraps an incoming Alert XML document and turns it into a platform analytics event. CreateAlarm
 * must run first: it converts the XML with the platform AlertConverter, copies the alarm's fields
 * into a new AnalyticsEvent, and sets the header message to the rule name read by EventMessage.
 * FillSource and FillMessageId then complete that same event in place. FillSource resolves the
 * source camera through the shared ServerSettingsManager, and FillMessageId assigns an id only
 * when none is set. Until CreateAlarm builds an event, AnalyticsEvent stays null and FillSource
 * reports SendingError.
 */
namespace VideoOS.Analytics.Events.Server
{
    using System;
    using System.Xml;

    public class AlertHandler : DataHandler
    {
        #region Private fields

        private readonly XmlDocument _doc;
        private readonly ServerSettingsManager _settingsManager;
        /// <summary>
        /// Null when the document is null; EventMessage and FillSource check it together with _doc
        /// before running any XPath query.
        /// </summary>
        private readonly XmlNamespaceManager _nsmgr;
        private VideoOS.Platform.Data.AnalyticsEvent _analyticsEvent = null;
        private string _eventMessage;

        #endregion Private fields

        #region Constructors

        public AlertHandler(XmlDocument doc, ServerSettingsManager settingsManager)
        {
            if (doc != null)
            {
                _nsmgr = new XmlNamespaceManager(doc.NameTable);
                // The "ns" prefix maps the Alert schema namespace, so that queries such as
                // "/ns:Alert/ns:Rule/@Name" match elements that sit in the document's default
                // namespace.
                _nsmgr.AddNamespace("ns", "http://tempuri.org/Alert.xsd");
            }

            this._doc = doc;
            this._settingsManager = settingsManager;
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Reads the Name attribute of the Rule element once and caches it; a missing attribute
        /// caches an empty string. Throws when there is no document or no root element, and
        /// CreateAlarm turns that into AlarmFormatError.
        /// </summary>
        public override string EventMessage
        {
            get
            {
                if (_eventMessage == null)
                {
                    if (_doc != null && _nsmgr != null)
                    {
                        XmlNode messageNode = _doc.DocumentElement;
                        if (messageNode != null)
                        {
                            XmlNode ruleNameNode = messageNode.SelectSingleNode("/ns:Alert/ns:Rule/@Name", _nsmgr);
                            if (ruleNameNode != null)
                            {
                                _eventMessage = ruleNameNode.InnerText;
                            }
                            else
                            {
                                _eventMessage = string.Empty;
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

                return _eventMessage;
            }
        }

        public override ServerSettingsManager SettingsManager
        {
            get { return _settingsManager; }
        }

        public override Platform.Data.AnalyticsEvent AnalyticsEvent
        {
            get { return _analyticsEvent; }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Returns OK when the conversion succeeds, and also when there is no document or the
        /// converter returns no alarm; in those cases no event is created. Any exception, including
        /// the one from EventMessage, becomes AlarmFormatError, with its message placed in error.
        /// </summary>
        public override AlarmManager.Result CreateAlarm(out string error)
        {
            error = string.Empty;

            try
            {
                // Create alarm from vendor format XML
                if (_doc != null)
                {
                    var converter = new VideoOS.Platform.Data.AlertConverter();
                    VideoOS.Platform.Data.Alarm alarm = converter.CreateAlarm(_doc);
                    if (alarm != null)
                    {
                        _analyticsEvent = new VideoOS.Platform.Data.AnalyticsEvent
                        {
                            Count = alarm.Count,
                            Description = alarm.Description,
                            EndTime = alarm.EndTime,
                            EventHeader = alarm.EventHeader,
                            Location = alarm.Location,
                            ObjectList = alarm.ObjectList,
                            ReferenceList = alarm.ReferenceList,
                            RuleList = alarm.RuleList,
                            SnapshotList = alarm.SnapshotList,
                            StartTime = alarm.StartTime,
                            Vendor = alarm.Vendor
                        };

                        // Replaces whatever message the converter produced with the rule name; an
                        // alert without a rule name leaves the message empty.
                        _analyticsEvent.EventHeader.Message = this.EventMessage;
                    }
                }
            }
            catch (Exception exception)
            {
                error = exception.Message;
                return AlarmManager.Result.AlarmFormatError;
            }

            return AlarmManager.Result.OK;
        }

        public override AlarmManager.Result FillSource(string inAddress)
        {
            Platform.Item item = null;

            // If source object is already filled, use that
            if (_analyticsEvent != null && _analyticsEvent.EventHeader != null)
            {
                if (_analyticsEvent.EventHeader.Source != null && _analyticsEvent.EventHeader.Source.FQID != null && _analyticsEvent.EventHeader.Source.FQID.ObjectId != Guid.Empty)
                {
                    item = Platform.Configuration.Instance.GetItem(_analyticsEvent.EventHeader.Source.FQID);
                }
                else
                {
                    // Try to find device ip on notification body or from notification sender
                    XmlNode hostNode = null;
                    if (_doc != null && _nsmgr != null)
                    {
                        XmlNode sourceNode = _doc.DocumentElement;
                        hostNode = sourceNode.SelectSingleNode("/ns:Alert/ns:Source/ns:Device/@Hostname", _nsmgr);
                    }

                    if (hostNode != null)
                    {
                        if (_settingsManager == null)
                        {
                            throw new Exception("System not initialized");
                        }

                        item = _settingsManager.GetHostItem(hostNode.InnerText);
                    }
                    else
                    {
                        if (_settingsManager == null)
                        {
                            throw new Exception("System not initialized");
                        }

                        item = _settingsManager.GetHostItem(inAddress);
                    }
                }

                // On success the name and FQID are overwritten from the configuration item, so
                // even a pre-filled FQID ends up with the configured name.
                if (item != null)
                {
                    if (_analyticsEvent.EventHeader.Source == null)
                    {
                        _analyticsEvent.EventHeader.Source = new VideoOS.Platform.Data.EventSource();
                    }

                    _analyticsEvent.EventHeader.Source.Name = item.Name;
                    _analyticsEvent.EventHeader.Source.FQID = item.FQID;

                    return AlarmManager.Result.OK;
                }

                return AlarmManager.Result.UnknownDevice;
            }

            return AlarmManager.Result.SendingError;
        }

        /// <summary>
        /// Keeps a MessageId the converter already supplied and replaces only Guid.Empty. Does
        /// nothing before CreateAlarm has built an event.
        /// </summary>
        public override void FillMessageId(Guid id)
        {
            // If message id is not already set, use new id
            if (_analyticsEvent != null && _analyticsEvent.EventHeader != null)
            {
                Guid emptyId = Guid.Empty;
                if (emptyId.Equals(_analyticsEvent.EventHeader.MessageId))
                {
                    _analyticsEvent.EventHeader.MessageId = id;
                }
            }
        }

        #endregion Public methods
    }
}
