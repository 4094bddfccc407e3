/*
 * Holds the sequence explorer's view settings and persists them as one SequenceExplorerInfo
 * element. These cover thumbnail size, playback, time slicing, bookmark and sequence search, smart
 * search grid and scope, navigation times, splitter sizes and the selected cameras. Each setter
 * sets IsDirty only when the value actually changes. Serialize writes every value as an attribute,
 * plus a selectedCameras child holding one indexed element per camera. Deserialize reads each
 * attribute on its own and keeps the current value when that attribute is missing or does not
 * parse, so a partial element still loads what it can. Times are written and read in UTC through
 * XmlConvert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class SequencePreviewState : StateBase
    {
        internal override SerializedType SerializedType { get { return SerializedType.LocalMachineUserServer; } }

        /// <summary>
        /// The same name is used to write the element and to find it again in Deserialize, so both
        /// sides must keep it identical.
        /// </summary>
        private const string _sequenceExplorerInfo = "SequenceExplorerInfo";

        /// <summary>
        /// The default is 80. It is written with the invariant culture and read back with the
        /// invariant culture, so a value like 92.5 keeps its decimal point on any machine locale.
        /// </summary>
        private double _thumbSize = 80;
        public double ThumbSize
        {
            get { return _thumbSize; }
            set
            {
                if (_thumbSize != value)
                {
                    _thumbSize = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Defaults to on; stored as "True" or "False".
        /// </summary>
        private bool _autoPlay = true;
        public bool AutoPlay
        {
            get { return _autoPlay; }
            set
            {
                if (_autoPlay != value)
                {
                    _autoPlay = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// The default is five minutes. It round-trips as text through TimeSpan.ToString and
        /// TimeSpan.TryParse, e.g. "00:05:00".
        /// </summary>
        private TimeSpan _previewTimelineSpan = TimeSpan.FromMinutes(5);
        public TimeSpan PreviewTimelineSpan
        {
            get { return _previewTimelineSpan; }
            set
            {
                if (_previewTimelineSpan != value)
                {
                    _previewTimelineSpan = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// The default is 30 seconds, written as "00:00:30".
        /// </summary>
        private TimeSpan _selectedTimeInterval = new TimeSpan(0, 0, 30);
        public TimeSpan SelectedTimeInterval
        {
            get { return _selectedTimeInterval; }
            set
            {
                if (_selectedTimeInterval != value)
                {
                    _selectedTimeInterval = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// The default is Int32.MaxValue, which is written and read back as the plain number
        /// "2147483647".
        /// </summary>
        private int _listModeIndex = Int32.MaxValue;
        public int ListModeIndex
        {
            get { return _listModeIndex; }
            set
            {
                if (_listModeIndex != value)
                {
                    _listModeIndex = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// SetSelectedCameras replaces this reference with the caller's list rather than copying
        /// it.
        /// </summary>
        private List<Guid> _selectedCameras = new List<Guid>();

        /// <summary>
        /// Its backing field is declared further down with the search-mode field.
        /// </summary>
        public bool IsCustomSlicingIntervalUsed
        {
            get { return _isCustomSlicingIntervalUsed; }
            set
            {
                if (_isCustomSlicingIntervalUsed != value)
                {
                    _isCustomSlicingIntervalUsed = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// The default is null. XmlWriter writes a null attribute value as an empty string, so
        /// after a save and load this comes back as "" rather than null.
        /// </summary>
        public string SearchMode
        {
            get { return _searchMode; }
            set
            {
                if (_searchMode != value)
                {
                    _searchMode = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Each call wraps the current list in a new read-only view without copying it. A view
        /// taken earlier keeps showing the old list once SetSelectedCameras swaps in a new one.
        /// </summary>
        public ReadOnlyCollection<Guid> SelectedCameras
        {
            get { return new ReadOnlyCollection<Guid>(_selectedCameras); }
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public void SetSelectedCameras(List<Guid> selectedCameras)
        {
            // This compares list references, not contents. Any new list marks the state dirty even
            // if it holds the same ids, while the list already stored does not, even if its
            // contents were changed in the meantime. Callers should therefore pass a fresh list
            // rather than edit the one they passed before.
            if (_selectedCameras != selectedCameras)
            {
                _selectedCameras = selectedCameras;
                IsDirty = true;
            }
        }

        /// <summary>
        /// The default is DateTime.MinValue. Unlike the navigate times below, MinValue is stored
        /// here as given.
        /// </summary>
        private DateTime _currentTime = DateTime.MinValue;
        public DateTime CurrentTime
        {
            get { return _currentTime; }
            set
            {
                if (_currentTime != value)
                {
                    _currentTime = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Initialised to the UTC time at which the state object was created.
        /// </summary>
        private DateTime _sequenceSearchNavigateTime = DateTime.UtcNow;

        public DateTime SequenceSearchNavigateTime
        {
            get { return _sequenceSearchNavigateTime; }
            set
            {
                if (_sequenceSearchNavigateTime != value)
                {
                    // Assigning DateTime.MinValue stores the current UTC time instead, so this
                    // property never holds MinValue. Because the stored value is never MinValue,
                    // the change check always passes for MinValue, and such an assignment always
                    // refreshes the time and marks the state dirty.
                    _sequenceSearchNavigateTime = value != DateTime.MinValue ? value : DateTime.UtcNow;
                    IsDirty = true;
                }
            }
        }

        private string _serverAddress;
        public string ServerAddress
        {
            get { return _serverAddress; }
            set
            {
                if (_serverAddress != value)
                {
                    _serverAddress = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// The four splitter values are stored as plain strings, all defaulting to "100*".
        /// Deserialize restores them only as a complete set of four.
        /// </summary>
        private string _verticalSplitterLeft = "100*";
        public string VerticalSplitterLeft
        {
            get { return _verticalSplitterLeft; }
            set
            {
                if (_verticalSplitterLeft != value)
                {
                    _verticalSplitterLeft = value;
                    IsDirty = true;
                }
            }
        }

        private string _verticalSplitterRight = "100*";
        public string VerticalSplitterRight
        {
            get { return _verticalSplitterRight; }
            set
            {
                if (_verticalSplitterRight != value)
                {
                    _verticalSplitterRight = value;
                    IsDirty = true;
                }
            }
        }

        private string _horizontalSplitterTop = "100*";
        public string HorizontalSplitterTop
        {
            get { return _horizontalSplitterTop; }
            set
            {
                if (_horizontalSplitterTop != value)
                {
                    _horizontalSplitterTop = value;
                    IsDirty = true;
                }
            }
        }

        private string _horizontalSplitterBottom = "100*";
        public string HorizontalSplitterBottom
        {
            get { return _horizontalSplitterBottom; }
            set
            {
                if (_horizontalSplitterBottom != value)
                {
                    _horizontalSplitterBottom = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool _loop;
        public bool Loop
        {
            get { return _loop; }
            set
            {
                if (_loop != value)
                {
                    _loop = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Backing field for IsCustomSlicingIntervalUsed, declared above; it defaults to false.
        /// </summary>
        private bool _isCustomSlicingIntervalUsed;

        /// <summary>
        /// Backing field for SearchMode; it defaults to null.
        /// </summary>
        private string _searchMode;
        private bool _userBookmarksOnly;
        public bool UserBookmarksOnly
        {
            get { return _userBookmarksOnly; }
            set
            {
                if (_userBookmarksOnly != value)
                {
                    _userBookmarksOnly = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Holds the text written as "keywordbookmarksearch". It defaults to null and comes back
        /// empty after a round trip, for the same reason as SearchMode.
        /// </summary>
        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Saved and loaded as an invariant integer, defaulting to 0.
        /// </summary>
        private int _selectedSequenceSearchScopeIndex;
        public int SelectedSequenceSearchScopeIndex
        {
            get { return _selectedSequenceSearchScopeIndex; }
            set
            {
                if (_selectedSequenceSearchScopeIndex != value)
                {
                    _selectedSequenceSearchScopeIndex = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// The default from-time is DateTime.MinValue and the default to-time is DateTime.MaxValue.
        /// Both are written through XmlConvert in UTC mode.
        /// </summary>
        private DateTime _selectedSequenceSearchCustomFromTime = DateTime.MinValue;
        public DateTime SelectedSequenceSearchCustomFromTime
        {
            get { return _selectedSequenceSearchCustomFromTime; }
            set
            {
                if (_selectedSequenceSearchCustomFromTime != value)
                {
                    _selectedSequenceSearchCustomFromTime = value;
                    IsDirty = true;
                }
            }
        }

        private DateTime _selectedSequenceSearchCustomToTime = DateTime.MaxValue;
        public DateTime SelectedSequenceSearchCustomToTime
        {
            get { return _selectedSequenceSearchCustomToTime; }
            set
            {
                if (_selectedSequenceSearchCustomToTime != value)
                {
                    _selectedSequenceSearchCustomToTime = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Defaults to Guid.Empty and is written in the standard Guid text form.
        /// </summary>
        private Guid _selectedSequenceSearchType;
        public Guid SelectedSequenceSearchType
        {
            get { return _selectedSequenceSearchType; }
            set
            {
                if (_selectedSequenceSearchType != value)
                {
                    _selectedSequenceSearchType = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Defaults to Guid.Empty; on load it changes only if the attribute parses as a Guid.
        /// </summary>
        private Guid _smartSearchSelectedCamera = Guid.Empty;
        public Guid SmartSearchSelectedCamera
        {
            get { return _smartSearchSelectedCamera; }
            set
            {
                if (_smartSearchSelectedCamera != value)
                {
                    _smartSearchSelectedCamera = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// The past scope defaults to -24 and the future scope to 24; both constants are public.
        /// They are stored as signed integers, so the negative value round-trips as "-24".
        /// </summary>
        public const int DefaultSmartSearchPastScope = -24;
        private int _smartSearchPastScope = DefaultSmartSearchPastScope;
        public int SmartSearchPastScope
        {
            get { return _smartSearchPastScope; }
            set
            {
                if (_smartSearchPastScope != value)
                {
                    _smartSearchPastScope = value;
                    IsDirty = true;
                }
            }
        }

        public const int DefaultSmartSearchFutureScope = 24;
        private int _smartSearchFutureScope = DefaultSmartSearchFutureScope;
        public int SmartSearchFutureScope
        {
            get { return _smartSearchFutureScope; }
            set
            {
                if (_smartSearchFutureScope != value)
                {
                    _smartSearchFutureScope = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Defaults to 50. Any integer is accepted, both from the setter and from the XML.
        /// </summary>
        private int _smartSearchMotionLevel = 50;
        public int SmartSearchMotionLevel
        {
            get { return _smartSearchMotionLevel; }
            set
            {
                if (_smartSearchMotionLevel != value)
                {
                    _smartSearchMotionLevel = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// The grid width and height default to 0, and the mask defaults to null.
        /// </summary>
        private int _smartSearchGridWidth;
        public int SmartSearchGridWidth
        {
            get { return _smartSearchGridWidth; }
            set
            {
                if (_smartSearchGridWidth != value)
                {
                    _smartSearchGridWidth = value;
                    IsDirty = true;
                }
            }
        }

        private int _smartSearchGridHeight;
        public int SmartSearchGridHeight
        {
            get { return _smartSearchGridHeight; }
            set
            {
                if (_smartSearchGridHeight != value)
                {
                    _smartSearchGridHeight = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Stored verbatim as a string attribute; a null mask is written as an empty attribute.
        /// </summary>
        private string _smartSearchGridMask;
        public string SmartSearchGridMask
        {
            get { return _smartSearchGridMask; }
            set
            {
                if (_smartSearchGridMask != value)
                {
                    _smartSearchGridMask = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Starts at the UTC creation time. Its setter replaces MinValue with the current UTC time,
        /// the same as SequenceSearchNavigateTime.
        /// </summary>
        private DateTime _smartSearchNavigateTime = DateTime.UtcNow;

        public DateTime SmartSearchNavigateTime
        {
            get { return _smartSearchNavigateTime; }
            set
            {
                if (_smartSearchNavigateTime != value)
                {
                    _smartSearchNavigateTime = value != DateTime.MinValue ? value : DateTime.UtcNow;
                    IsDirty = true;
                }
            }
        }

        public SequencePreviewState() : base(StateTypes.SequencePreviewState)
        {
        }

        /// <summary>
        /// Writes one SequenceExplorerInfo element containing all settings as attributes, with the
        /// camera list nested inside. The element is opened here and closed at the end, so callers
        /// just position the writer where it should go.
        /// </summary>
        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            writer.WriteStartElement(_sequenceExplorerInfo);

            writer.WriteAttributeString("Version", "1.0");

            // The thumbnail size, the scope and motion values, the grid values and the list index
            // are all written with the invariant culture. This matches how Deserialize reads them
            // back.
            writer.WriteAttributeString("thumbSize", ThumbSize.ToString(CultureInfo.InvariantCulture));
            // bool.ToString yields "True" or "False", and bool.TryParse in Deserialize accepts
            // these without regard to case.
            writer.WriteAttributeString("autoplay", AutoPlay.ToString());

            writer.WriteAttributeString("previewTimelineSpan", PreviewTimelineSpan.ToString());

            writer.WriteAttributeString("loop", Loop.ToString());
            writer.WriteAttributeString("selectedTimeInterval", SelectedTimeInterval.ToString());
            writer.WriteAttributeString("isCustomSlicingIntervalUsed", IsCustomSlicingIntervalUsed.ToString());
            writer.WriteAttributeString("searchMode", SearchMode);
            writer.WriteAttributeString("userbookmarksonly", UserBookmarksOnly.ToString());
            writer.WriteAttributeString("keywordbookmarksearch", SearchText);
            writer.WriteAttributeString("selectedsequencesearchscopeindex", SelectedSequenceSearchScopeIndex.ToString(CultureInfo.InvariantCulture));
            // All time attributes go through XmlConvert with UTC mode, and Deserialize reads them
            // with the same mode, so the loaded values are UTC.
            writer.WriteAttributeString("sequencesearchcustomfromtime", XmlConvert.ToString(SelectedSequenceSearchCustomFromTime, XmlDateTimeSerializationMode.Utc));
            writer.WriteAttributeString("sequencesearchcustomtotime", XmlConvert.ToString(SelectedSequenceSearchCustomToTime, XmlDateTimeSerializationMode.Utc));
            writer.WriteAttributeString("selectedsequencesearchtype", SelectedSequenceSearchType.ToString());
            writer.WriteAttributeString("smartSearchSelectedCamera", SmartSearchSelectedCamera.ToString());
            writer.WriteAttributeString("smartSearchPastScope", SmartSearchPastScope.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("smartSearchFutureScope", SmartSearchFutureScope.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("smartSearchMotionLevel", SmartSearchMotionLevel.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("smartSearchGridHeight", SmartSearchGridHeight.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("smartSearchGridWidth", SmartSearchGridWidth.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("smartSearchGridMask", SmartSearchGridMask);
            // This writes the backing field directly; the value is the same one the property
            // returns.
            writer.WriteAttributeString("smartSearchNavigateTime", XmlConvert.ToString(_smartSearchNavigateTime, XmlDateTimeSerializationMode.Utc));

            writer.WriteAttributeString("listModeIndex", ListModeIndex.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("currentTime", XmlConvert.ToString(_currentTime, XmlDateTimeSerializationMode.Utc));
            writer.WriteAttributeString("sequenceSearchNavigateTime", XmlConvert.ToString(_sequenceSearchNavigateTime, XmlDateTimeSerializationMode.Utc));

            writer.WriteAttributeString("verticalsplitterleft", VerticalSplitterLeft);
            writer.WriteAttributeString("verticalsplitterright", VerticalSplitterRight);

            writer.WriteAttributeString("horizontalsplittertop", HorizontalSplitterTop);
            writer.WriteAttributeString("horizontalsplitterbottom", HorizontalSplitterBottom);

            // The read-only view is taken once and indexed in the loop below.
            ReadOnlyCollection<Guid> selectedCamerasLocal = SelectedCameras;
            writer.WriteStartElement("selectedCameras");
            for (int i = 0; i < selectedCamerasLocal.Count; i++)
            {
                // Element names carry the zero-based position: two cameras give cameraNumber_0 and
                // cameraNumber_1. Deserialize looks them up by exactly these names.
                writer.WriteElementString("cameraNumber_" + i, selectedCamerasLocal[i].ToString());
            }
            writer.WriteEndElement();

            // Closes SequenceExplorerInfo; this must pair with the WriteStartElement at the top.
            writer.WriteEndElement();
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        public override void Deserialize(XmlNode xmlNode)
        {
            try
            {
                if (null != xmlNode)
                {
                    XmlNode node = xmlNode.SelectSingleNode(_sequenceExplorerInfo);
                    if (null != node)
                    {
                        // If the element has no attribute collection, the whole attribute block is
                        // skipped, but the camera list is still read below.
                        if (null != node.Attributes)
                        {
                            if (node.Attributes["thumbSize"] != null)
                            {
                                double thumbSizeTemp;
                                // NumberStyles.Any with the invariant culture accepts forms such
                                // as "80", "80.0" or "8E1". Text that does not parse leaves
                                // ThumbSize unchanged.
                                if (double.TryParse(node.Attributes["thumbSize"].InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out thumbSizeTemp))
                                {
                                    ThumbSize = thumbSizeTemp;
                                }
                            }

                            if (node.Attributes["autoplay"] != null)
                            {
                                bool autoPlayTemp;
                                if (bool.TryParse(node.Attributes["autoplay"].InnerText, out autoPlayTemp))
                                {
                                    AutoPlay = autoPlayTemp;
                                }
                            }

                            if (node.Attributes["previewTimelineSpan"] != null)
                            {
                                TimeSpan previewTimeLineSpanTemp;
                                // TimeSpan.TryParse accepts the "00:05:00" form that Serialize
                                // writes. Failure leaves the current span in place.
                                if (TimeSpan.TryParse(node.Attributes["previewTimelineSpan"].InnerText, out previewTimeLineSpanTemp))
                                {
                                    PreviewTimelineSpan = previewTimeLineSpanTemp;
                                }
                            }

                            if (node.Attributes["loop"] != null)
                            {
                                bool loopTemp;
                                if (bool.TryParse(node.Attributes["loop"].InnerText, out loopTemp))
                                {
                                    Loop = loopTemp;
                                }
                            }
                            if (node.Attributes["selectedTimeInterval"] != null)
                            {
                                TimeSpan selectedTimeInterval;
                                if (TimeSpan.TryParse(node.Attributes["selectedTimeInterval"].InnerText, out selectedTimeInterval))
                                {
                                    SelectedTimeInterval = selectedTimeInterval;
                                }
                            }

                            if (node.Attributes["isCustomSlicingIntervalUsed"] != null)
                            {
                                bool isCustomSlicingIntervalUsed;
                                if (bool.TryParse(node.Attributes["isCustomSlicingIntervalUsed"].InnerText, out isCustomSlicingIntervalUsed))
                                {
                                    IsCustomSlicingIntervalUsed = isCustomSlicingIntervalUsed;
                                }
                            }
                            if (node.Attributes["userbookmarksonly"] != null)
                            {
                                bool userBookmarksOnly;
                                if (bool.TryParse(node.Attributes["userbookmarksonly"].InnerText, out userBookmarksOnly))
                                {
                                    UserBookmarksOnly = userBookmarksOnly;
                                }
                            }
                            // Search text is taken verbatim with no parsing, so an empty attribute
                            // sets it to an empty string.
                            if (node.Attributes["keywordbookmarksearch"] != null)
                            {
                                SearchText = node.Attributes["keywordbookmarksearch"].InnerText;
                            }
                            if (node.Attributes["selectedsequencesearchscopeindex"] != null)
                            {
                                int selectedSequenceSearchScopeIndexTemp;
                                // int.TryParse here runs under the current culture, unlike the
                                // ThumbSize read. Text that fails, such as an overflowing value,
                                // keeps the current index.
                                if (int.TryParse(node.Attributes["selectedsequencesearchscopeindex"].InnerText, out selectedSequenceSearchScopeIndexTemp))
                                {
                                    SelectedSequenceSearchScopeIndex = selectedSequenceSearchScopeIndexTemp;
                                }
                            }
                            if (node.Attributes["sequencesearchcustomfromtime"] != null)
                            {
                                // XmlConvert.ToDateTime throws FormatException on bad text. The
                                // empty catch keeps the current value, so one corrupt time does
                                // not stop the remaining attributes from loading.
                                try
                                {
                                    SelectedSequenceSearchCustomFromTime = XmlConvert.ToDateTime(node.Attributes["sequencesearchcustomfromtime"].InnerText, XmlDateTimeSerializationMode.Utc);
                                }
                                catch (FormatException)
                                {}
                            }
                            if (node.Attributes["sequencesearchcustomtotime"] != null)
                            {
                                try
                                {
                                    SelectedSequenceSearchCustomToTime = XmlConvert.ToDateTime(node.Attributes["sequencesearchcustomtotime"].InnerText, XmlDateTimeSerializationMode.Utc);
                                }
                                catch (FormatException)
                                {}
                            }
                            if (node.Attributes["selectedsequencesearchtype"] != null)
                            {
                                Guid attribGuid;
                                // Only text that parses as a Guid replaces the current search
                                // type.
                                if (Guid.TryParse(node.Attributes["selectedsequencesearchtype"].InnerText, out attribGuid))
                                {
                                    SelectedSequenceSearchType = attribGuid;
                                }
                            }

                            if (node.Attributes["smartSearchSelectedCamera"] != null)
                            {
                                Guid attribGuid;
                                if (Guid.TryParse(node.Attributes["smartSearchSelectedCamera"].InnerText, out attribGuid))
                                {
                                    SmartSearchSelectedCamera = attribGuid;
                                }
                            }
                            if (node.Attributes["smartSearchPastScope"] != null)
                            {
                                int smartSearchPastScope;
                                // A missing, malformed or overflowing value keeps the current
                                // scope, which defaults to -24.
                                if (int.TryParse(node.Attributes["smartSearchPastScope"].InnerText, out smartSearchPastScope))
                                {
                                    SmartSearchPastScope = smartSearchPastScope;
                                }
                            }
                            if (node.Attributes["smartSearchFutureScope"] != null)
                            {
                                int smartSearchFutureScope;
                                if (int.TryParse(node.Attributes["smartSearchFutureScope"].InnerText, out smartSearchFutureScope))
                                {
                                    SmartSearchFutureScope = smartSearchFutureScope;
                                }
                            }
                            if (node.Attributes["smartSearchMotionLevel"] != null)
                            {
                                int smartSearchMotionLevel;
                                if (int.TryParse(node.Attributes["smartSearchMotionLevel"].InnerText, out smartSearchMotionLevel))
                                {
                                    SmartSearchMotionLevel = smartSearchMotionLevel;
                                }
                            }
                            if (node.Attributes["smartSearchGridHeight"] != null)
                            {
                                int smartSearchGridHeight;
                                if (int.TryParse(node.Attributes["smartSearchGridHeight"].InnerText, out smartSearchGridHeight))
                                {
                                    SmartSearchGridHeight = smartSearchGridHeight;
                                }
                            }
                            if (node.Attributes["smartSearchGridWidth"] != null)
                            {
                                int smartSearchGridWidth;
                                if (int.TryParse(node.Attributes["smartSearchGridWidth"].InnerText, out smartSearchGridWidth))
                                {
                                    SmartSearchGridWidth = smartSearchGridWidth;
                                }
                            }
                            if (node.Attributes["smartSearchGridMask"] != null)
                            {
                                // The grid mask is copied as text without any check against the
                                // grid width or height.
                                SmartSearchGridMask = node.Attributes["smartSearchGridMask"].InnerText;
                            }
                            if (node.Attributes["smartSearchNavigateTime"] != null)
                            {
                                try
                                {
                                    // If the stored time is DateTime.MinValue, the setter turns it
                                    // into the current UTC time.
                                    SmartSearchNavigateTime = XmlConvert.ToDateTime(node.Attributes["smartSearchNavigateTime"].InnerText, XmlDateTimeSerializationMode.Utc);
                                }
                                catch (FormatException)
                                { }
                            }

                            if (node.Attributes["searchMode"] != null)
                            {
                                // SearchMode is copied as raw text; any string is accepted.
                                SearchMode = node.Attributes["searchMode"].InnerText;
                            }

                            if (node.Attributes["listModeIndex"] != null)
                            {
                                int listModeIndexTemp;
                                if (int.TryParse(node.Attributes["listModeIndex"].InnerText, out listModeIndexTemp))
                                {
                                    ListModeIndex = listModeIndexTemp;
                                }
                            }

                            if (node.Attributes["currentTime"] != null)
                            {
                                try
                                {
                                    // A stored MinValue comes back as MinValue, since CurrentTime
                                    // applies no replacement.
                                    CurrentTime = XmlConvert.ToDateTime(node.Attributes["currentTime"].InnerText, XmlDateTimeSerializationMode.Utc);
                                }
                                catch (FormatException)
                                {}
                            }

                            if (node.Attributes["sequenceSearchNavigateTime"] != null)
                            {
                                try
                                {
                                    // The same MinValue replacement as for SmartSearchNavigateTime
                                    // applies through this setter.
                                    SequenceSearchNavigateTime = XmlConvert.ToDateTime(node.Attributes["sequenceSearchNavigateTime"].InnerText, XmlDateTimeSerializationMode.Utc);
                                }
                                catch (FormatException)
                                {}
                            }

                            // The splitters are applied only when all four attributes exist, so a
                            // partial set never mixes loaded and default sizes.
                            if (node.Attributes["verticalsplitterleft"] != null
                                && node.Attributes["verticalsplitterright"] != null
                                && node.Attributes["horizontalsplittertop"] != null
                                && node.Attributes["horizontalsplitterbottom"] != null)
                            {
                                VerticalSplitterLeft = node.Attributes["verticalsplitterleft"].InnerText;
                                VerticalSplitterRight = node.Attributes["verticalsplitterright"].InnerText;
                                HorizontalSplitterTop = node.Attributes["horizontalsplittertop"].InnerText;
                                HorizontalSplitterBottom = node.Attributes["horizontalsplitterbottom"].InnerText;
                            }
                        }

                        // The camera ids are read even when the element has no attributes.
                        XmlNode selectedCamerasNode = node.SelectSingleNode("selectedCameras");
                        if (selectedCamerasNode != null)
                        {
                            Guid cameraIdTemp;
                            List<Guid> selCameraIds = new List<Guid>();
                            // The loop runs once per child node and looks each child up by its
                            // indexed name. A gap in the numbering hides later entries: children
                            // cameraNumber_0 and cameraNumber_2 give a count of 2, so indices 0
                            // and 1 are tried and only cameraNumber_0 is found. Entries that are
                            // not valid Guids are skipped.
                            for (int i = 0; i < selectedCamerasNode.ChildNodes.Count; i++)
                            {
                                XmlNode cameraNumberElement = node.SelectSingleNode("selectedCameras/cameraNumber_" + i);
                                if (null != cameraNumberElement)
                                {
                                    string cameraId = cameraNumberElement.InnerText;
                                    if (Guid.TryParse(cameraId, out cameraIdTemp))
                                    {
                                        selCameraIds.Add(cameraIdTemp);
                                    }
                                }
                            }
                            // When the element is present, the list is always replaced, even by an
                            // empty one. Because it is a new list reference, this always marks the
                            // state dirty.
                            SetSelectedCameras(selCameraIds);
                        }
                    }
                }
            }
            catch (XPathException)
            {}
        }

        /// <summary>
        /// Nothing here changes for offline use.
        /// </summary>
        internal override void LoadOfflineDefaults()
        {
        }

        public override object Clone()
        {
            // This is a shallow copy: the clone shares the same selected-camera list with the
            // original, so a change to that list's contents shows in both.
            return MemberwiseClone();
        }
    }
}
