using System;
using System.Collections.Generic;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Logger;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Wrapper for a event line eventserver object with presentation values.
    /// </summary>
    public class ObservableEvent : ObservableItem
    {
        #region private fields

        /// <summary>
        /// Null until a row is loaded; most getters then return placeholders, but
        /// FirstCameraId dereferences it and throws.
        /// </summary>
        private VideoOS.Platform.Proxy.Alarm.EventLine _eventLine;
        private byte[] _thumbImageData;
        private ImageContainer _sourceImageData;
        /// <summary>
        /// Computed once per event and then cached; null means nothing has been fetched yet or
        /// there were no usable references.
        /// </summary>
        private List<ImageContainer> _referenceImageData;

        #endregion


        /// <summary>
        /// default constructor
        /// </summary>
        public ObservableEvent(EventTypeManager eventTypeManager, VideoOS.Platform.Item serverItem, Version serverVersion) : base(eventTypeManager, serverItem, serverVersion)
        {
            _eventLine = null;
        }

        /// <summary>
        /// constructor with an event line value for initialization
        /// </summary>
        /// <param name="eventLine">initial event line for the columns</param>
        public ObservableEvent(VideoOS.Platform.Proxy.Alarm.EventLine eventLine, EventTypeManager eventTypeManager, VideoOS.Platform.Item serverItem, Version serverVersion) : base(eventTypeManager, serverItem, serverVersion)
        {
            _eventLine = eventLine;
        }

        #region Column wrapper methods

        /// <summary>
        /// returns the column name of the image column
        /// </summary>
        public string ColumnNameImage => "Image";

        /// <summary>
        /// returns the column name of the time column
        /// </summary>
        public string ColumnNameTime => "Time";

        /// <summary>
        /// gets / sets the eventserver event line value
        /// </summary>
        public VideoOS.Platform.Proxy.Alarm.EventLine EventLine
        {
            get { return _eventLine; }
            set { _eventLine = value; }
        }

        /// <summary>
        /// gets the local event id
        /// </summary>
        public int LocalId
        {
            get
            {
                if (_eventLine != null)
                {
                    return _eventLine.LocalId;
                }
                // -1 marks a row whose event line has not been loaded yet.
                return -1;
            }
        }

        /// <summary>
        /// gets the event type
        /// </summary>
        public string Type
        {
            get
            {
                // A row without data shows the loading text, so it can be told apart from a loaded
                // event that has no type.
                if (_eventLine == null)
                    return VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.Loading;
                if ((_eventLine != null) && (_eventLine.Type != null))
                {

                    return _eventLine.Type.Trim();
                }
                else
                {
                    return "";
                }
            }
        }

        public string CustomTag
        {
            get
            {
                if ((_eventLine != null) && (_eventLine.CustomTag != null))
                {

                    return _eventLine.CustomTag.Trim();
                }
                else
                {
                    return "";
                }
            }
        }

        public string Vendor
        {
            get
            {
                if ((_eventLine != null) && (_eventLine.VendorName != null))
                {

                    return _eventLine.VendorName.Trim();
                }
                else
                {
                    return "";
                }
            }
        }

        public string RuleType1
        {
            get
            {
                if ((_eventLine != null) && (_eventLine.RuleType != null))
                {

                    return _eventLine.RuleType.Trim();
                }
                else
                {
                    return "";
                }
            }
        }

        public string ObjectValue
        {
            get
            {
                if ((_eventLine != null) && (_eventLine.ObjectValue != null))
                {

                    return _eventLine.ObjectValue.Trim();
                }
                else
                {
                    return "";
                }
            }
        }

        public string Name
        {
            get
            {
                if ((_eventLine != null) && (_eventLine.Name != null))
                {

                    return _eventLine.Name.Trim();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// gets the eventserver internal id for the event
        /// </summary>
        public override System.Guid ID
        {
            get
            {
                if (_eventLine != null)
                {
                    return _eventLine.Id;
                }
                return System.Guid.Empty;
            }
        }

        /// <summary>
        /// gets the event message
        /// </summary>
        public string Message
        {
            get
            {
                if ((_eventLine != null) && (_eventLine.Message != null))
                {
                    // The trimmed message serves as a key into the event type manager, which turns
                    // it into display text.
                    return _eventTypeManager.LookupEventType(_eventLine.Message.Trim());
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// gets the event source name
        /// </summary>
        public string Source
        {
            get
            {
                if ((_eventLine != null) && (_eventLine.SourceName != null))
                {
                    return _eventLine.SourceName.Trim();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// gets the id of the event source
        /// </summary>
        public System.Guid ObjectId
        {
            get
            {
                if (_eventLine != null)
                {
                    return _eventLine.SourceId;
                }

                return System.Guid.Empty;
            }
        }

        /// <summary>
        /// gets / sets the event date as a datetime value
        /// </summary>
        public override System.DateTime Time
        {
            // A placeholder row without an event line reports the minimum time and ignores sets.
            get { return _eventLine != null ? _eventLine.Timestamp : System.DateTime.MinValue; }
            set { if (_eventLine != null) _eventLine.Timestamp = value; }
        }

        /// <summary>
        /// gets the formatted date string
        /// </summary>
        public string Timestamp
        {
            get
            {
                if (_eventLine != null)
                {
                    // The timestamp is converted to the time zone chosen in the client, so display
                    // follows that setting rather than the machine's.
                    var local = TimeZoneInfo.ConvertTime(_eventLine.Timestamp, VideoOS.Platform.ClientControl.Instance.SelectedTimeZoneInfo);
                    // Time comes first and then the date, in the current culture's formats, for
                    // example a long time string followed by a short date string.
                    return local.ToLongTimeString() + " " + local.ToShortDateString();
                }
                return "";
            }
        }

        /// <summary>
        /// gets the formatted date string (long version)
        /// </summary>
        public string TimestampLong
        {
            get
            {
                if (_eventLine != null)
                {
                    var local = TimeZoneInfo.ConvertTime(_eventLine.Timestamp, VideoOS.Platform.ClientControl.Instance.SelectedTimeZoneInfo);
                    return string.Format("{0} {1}", local.ToLongDateString(), local.ToLongTimeString());
                }
                return "";
            }
        }

        /// <summary>
        /// returns true if a thumb image is set
        /// </summary>
        public bool HasThumbImage
        {
            get { return _thumbImageData != null; }
        }

        /// <summary>
        /// gets / sets the image which belongs to the event
        /// </summary>
        public override byte[] ThumbImageData
        {
            get { return _thumbImageData; }
            set
            {
                // Assigning the same array reference raises no notifications, so avoiding needless
                // view refreshes.
                if (_thumbImageData != value)
                {
                    _thumbImageData = value;

                    // ImageText and HasThumbImage are derived from the thumbnail, so their
                    // bindings are told to refresh as well.
                    NotifyPropertyChanged("ImageText");
                    NotifyPropertyChanged("ThumbImageData");
                    NotifyPropertyChanged("HasThumbImage");
                }
            }
        }

        /// <summary>
        /// gets the image text string (record available or not)
        /// </summary>
        public string ImageText
        {
            get
            {
                if (ThumbImageData == null)
                {
                    return VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.NoRecordedImage;
                }

                return FirstCameraName;
            }
        }

        /// <summary>
        /// gets the name of the camera, where the thumb image is taken from
        /// </summary>
        public string FirstCameraName
        {
            get
            {
                return CommonData.GetCameraName(FirstCameraId);
            }
        }

        /// <summary>
        /// gets the camera id of the event
        /// </summary>
        public override System.Guid FirstCameraId
        {
            // Throws when no event line is set, which also breaks FirstCameraName and ImageText
            // for an unloaded row that has a thumbnail.
            get { return _eventLine.CameraId; }
        }

        /// <summary>
        /// send by datachange event for the underlying event value
        /// </summary>
        public void NotifySqlDataChanged()
        {
            NotifyPropertyChanged("Title");
            NotifyPropertyChanged("Header1");
            NotifyPropertyChanged("Header2");
            NotifyPropertyChanged("Color");
        }

        /// <summary>
        /// send by datachange event for the underlying image value
        /// </summary>
        public void NotifyImageDataChanged()
        {
            NotifyPropertyChanged("ThumbImageData");
        }

        public ImageContainer GetSourceImageData(VideoOS.Platform.Data.BaseEvent baseEvent)
        {
            // Only a concrete camera, not a folder or group, can supply an image; the result is
            // cached after the first successful fetch.
            if (_sourceImageData == null && baseEvent?.EventHeader?.Source?.FQID != null
                    && baseEvent.EventHeader.Source.FQID.Kind == VideoOS.Platform.Kind.Camera
                    && baseEvent.EventHeader.Source.FQID.FolderType == VideoOS.Platform.FolderType.No)
            {
                _sourceImageData = GetImageData(baseEvent.EventHeader.Source.FQID, baseEvent.EventHeader.Timestamp);
            }

            return _sourceImageData;
        }

        public List<ImageContainer> GetReferenceImageData(VideoOS.Platform.Data.BaseEvent baseEvent)
        {
            // Only analytics events carry a reference list; other kinds of event leave this null.
            if (_referenceImageData == null && baseEvent is VideoOS.Platform.Data.AnalyticsEvent analyticsEvent)
            {
                if (analyticsEvent?.EventHeader != null && analyticsEvent.ReferenceList != null && analyticsEvent.ReferenceList.Count > 0)
                {
                    List<ImageContainer> imageList = new List<ImageContainer>();
                    foreach (var reference in analyticsEvent.ReferenceList)
                    {
                        // A new exporter is created and disposed for every reference, even for
                        // references that get skipped.
                        using (ImageExporter dataQuery = new ImageExporter())
                        {
                            if (reference.FQID != null && reference.FQID.Kind == VideoOS.Platform.Kind.Camera && reference.FQID.FolderType == VideoOS.Platform.FolderType.No)
                            {
                                var item = GetImageData(reference.FQID, analyticsEvent.EventHeader.Timestamp);
                                // References with no image at that time are left out, so the list
                                // can be shorter than the reference list.
                                if (item != null)
                                {
                                    imageList.Add(item);
                                }
                            }
                        }
                    }

                    // An empty list is cached as well, so a reference list with no usable images
                    // is not fetched again.
                    _referenceImageData = imageList;
                }
            }

            return _referenceImageData;
        }

        #endregion
    }

    #region PrintForm

    /// <summary>
    /// Fills the shared print layout with one alarm's data and images, and writes an audit entry
    /// when printing.
    /// </summary>
    class AlarmPrintForm : PrintForm
    {
        private AlarmCacheController _cache;
        private ObservableAlarm _alarmLine;
        private string _history;
        private VideoOS.Platform.Proxy.Alarm.AlarmUpdate[] _updates;

        public AlarmPrintForm(ObservableAlarm alarmLine, AlarmCacheController cache) : this(alarmLine, null, cache)
        {
        }

        public AlarmPrintForm(ObservableAlarm alarmLine, string history, AlarmCacheController cache)
        {
            _cache = cache;
            _alarmLine = alarmLine;
            _history = history;
        }

        /// <summary>
        /// The alarm's history from its server: from version 3 its updates, with the names in full
        /// only when the display names box is checked; before that the history text given, or else
        /// fetched.
        /// </summary>
        protected override void UpdateHistory()
        {
            var client = _cache.AlarmCommandClientManager.GetAlarmCommandClient(_alarmLine.ServerId);
            if (_alarmLine.ServerVersion > 2)
            {
                _updates = _updates ?? client.GetAlarmUpdateHistory(_alarmLine.ID);
                richTextBoxExHistory.Text = CommonData.FormatHistory(_updates, _displayNames.Checked);
            }
            else
            {
                _history = _history ?? CommonData.FormatHistory(client.GetAlarmHistory(_alarmLine.ID));
                richTextBoxExHistory.Text = _history;
            }
        }

        protected override void SetImages()
        {
            // A null alarm from the cache leaves both images unset, and the report prints without
            // them.
            var alarm = _cache.GetAlarm(_alarmLine);
            if (alarm != null)
            {
                _sourceImage = _alarmLine.GetSourceImageData(alarm);
            }

            if (alarm != null)
            {
                _referenceImages = _alarmLine.GetReferenceImageData(alarm);
            }
        }

        protected override void LogPrintAlarm(VideoOS.Platform.ServerId serverId)
        {
            var logger = _cache.GetAuditLogger(serverId);
            if (logger != null)
            {
                // Nothing is audited if no logger exists for that server.
                logger.LogPrintAlarm(_alarmLine.ID, _alarmLine.LocalId);
            }
        }

        protected override string HeadLine
        {
            get { return _alarmLine.Name; }
        }

        protected override string Time
        {
            get { return _alarmLine.TimestampLong; }
        }

        protected override string CameraName
        {
            get { return _alarmLine.Source; }
        }

        protected override string Mode
        {
            get { return VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings.StringResources.Alarm; }
        }
    }
    #endregion
}
