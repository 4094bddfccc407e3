 /*
  * Wraps an AlarmLine record for display in the alarm list, exposing its fields as bindable
  * properties that trim text, localize known state and priority names, and fall back to -1, empty
  * text, Guid.Empty or DateTime.MinValue when no line is held. A wrapper built without a line
  * shows the loading text as its Type until a line is assigned through AlarmLine. Setters write
  * through to the held line and raise change notifications only when the value differs, including
  * for dependent properties such as ColorPriority and ImageText. UpdateItem copies the editable
  * fields from another wrapper, and the two image getters fetch and cache source and reference
  * images once a call succeeds.
  */
 using System;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform;
using VideoOS.UI.Common.Data;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Observable; holds an alarm line
    /// </summary>
    public class ObservableAlarm : ObservableItem
    {
        /// <summary>
        /// The wrapped record. Most getters read it and most setters write into it, so a null here
        /// switches every property to its fallback value.
        /// </summary>
        private AlarmLine _alarmLine;
        /// <summary>
        /// Thumbnail bytes supplied from outside through ThumbImageData; a null value drives
        /// HasThumbImage to false and ImageText to the no-image text.
        /// </summary>
        private byte[] _thumbImageData;

        /// <summary>
        /// Cached result of GetSourceImageData. It stays null until a qualifying alarm yields an
        /// image, so calls keep retrying until then.
        /// </summary>
        private ImageContainer _sourceImageData;
        /// <summary>
        /// Cached result of GetReferenceImageData. Once set, even to an empty list, it is returned
        /// without another fetch.
        /// </summary>
        private List<ImageContainer> _referenceImageData;

        // Alarm states
        public enum AlarmStates
        {
            /// <summary>
            /// These numeric codes are matched against AlarmLine.State by StateName and StateString
            /// to choose the localized state text, for example 11 selects State11String.
            /// </summary>
            New = 1,
            InProgress = 4,
            OnHold = 9,
            Closed = 11
        } ;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventTypeManager"></param>
        /// <param name="serverItem"></param>
        /// <param name="serverVersion"></param>
        public ObservableAlarm(EventTypeManager eventTypeManager, Item serverItem, Version serverVersion)
            : base(eventTypeManager, serverItem, serverVersion)
        {
            // The line is left null, so properties such as Type report the loading text until the
            // AlarmLine setter supplies a line.
            _alarmLine = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="alarmLine"></param>
        /// <param name="eventTypeManager"></param>
        /// <param name="serverItem"></param>
        /// <param name="serverVersion"></param>
        public ObservableAlarm(AlarmLine alarmLine, EventTypeManager eventTypeManager, Item serverItem, Version serverVersion)
            : base(eventTypeManager, serverItem, serverVersion)
        {
            _alarmLine = alarmLine;
        }

        /// <summary>
        /// Returns column name
        /// </summary>
        public string ColumnNameImage
        {
            get
            {
                return "Image";
            }
        }

        /// <summary>
        /// Returns column name
        /// </summary>
        public string ColumnNameTime
        {
            get
            {
                return "Time";
            }
        }

        /// <summary>
        /// Returns alarm line, representing the alarm
        /// </summary>
        public AlarmLine AlarmLine
        {
            get
            {
                return _alarmLine;
            }
            // Assigns the line without raising any change notification, so bound views are not
            // told that the derived properties have changed.
            set
            {
                _alarmLine = value;
            }
        }

        /// <summary>
        /// Reports true when priority, assignee or state differ between this alarm and the given
        /// one. If either side, or either side's line, is null it reports false, even though the
        /// two could differ.
        /// </summary>
        public bool HasOtherContent(ObservableAlarm alarm)
        {
            if (AlarmLine == null)
                return false;
            if (alarm == null)
                return false;
            if (alarm.AlarmLine == null)
                return false;

            if (Priority != alarm.Priority)
                return true;
            // AssignedTo compares trimmed text, so values that differ only by surrounding spaces
            // count as equal.
            if (AssignedTo != alarm.AssignedTo)
                return true;
            if (State != alarm.State)
                return true;
            return false;
        }

        /// <summary>
        /// Local id
        /// </summary>
        public int LocalId
        {
            // Returns -1 as a sentinel when no line is held.
            get
            {
                if (_alarmLine != null)
                    return _alarmLine.LocalId;
                return -1;
            }
        }

        /// <summary>
        /// Alarm state
        /// </summary>
        public int State
        {
            get
            {
                if (_alarmLine != null)
                    return _alarmLine.State;
                return -1;
            }
            // The setter casts to ushort, so with C#'s default unchecked conversion a value such
            // as -1 would be stored as 65535. Without a held line the set is silently ignored.
            set
            {
                if (_alarmLine != null)
                {
                    if (_alarmLine.State != (ushort)value)
                    {
                        _alarmLine.State = (ushort)value;
                        NotifyPropertyChanged("State");
                    }
                }
            }
        }

        /// <summary>
        /// Alarm state
        /// </summary>
        public string StateName
        {
            // The built-in state name is localized only when the name text and the numeric state
            // agree. For example, "Closed" with State 11 gives State11String, while "Closed" with
            // State 4, or any custom name, is returned as stored.
            get 
            {
                if (_alarmLine != null)
                {
                    switch (_alarmLine.StateName)
                    {
                        case "Closed":
                            if (_alarmLine.State == (int)AlarmStates.Closed)
                            {
                                return CommonData.State11String;
                            }
                            break;
                        case "In progress":
                            if (_alarmLine.State == (int)AlarmStates.InProgress)
                            {
                                return CommonData.State4String;
                            }
                            break;
                        case "New":
                            if (_alarmLine.State == (int)AlarmStates.New)
                            {
                                return CommonData.State1String;
                            }
                            break;
                        case "On hold":
                            if (_alarmLine.State == (int)AlarmStates.OnHold)
                            {
                                return CommonData.State9String;
                            }
                            break;
                    }
                    return _alarmLine.StateName;
                }
                else
                {
                    return "";
                }
            }
            // This changes only the name text. State, and therefore StateString, is not changed by
            // it.
            set
            {
                if (_alarmLine != null)
                {
                    if (_alarmLine.StateName != value)
                    {
                        _alarmLine.StateName = value;
                        NotifyPropertyChanged("StateName");
                    }
                }
            }
        }

        /// <summary>
        /// Alarm state, string representation
        /// </summary>
        public string StateString
        {
            // Unlike StateName, this chooses the text from the numeric state alone. For example,
            // State 9 gives State9String whatever StateName says, and an unlisted code such as 7
            // falls back to the stored StateName.
            get
            {
                if (_alarmLine != null)
                {
                    switch ((AlarmStates)_alarmLine.State)
                    {
                        case AlarmStates.Closed:
                            return CommonData.State11String;
                        case AlarmStates.InProgress:
                            return CommonData.State4String;
                        case AlarmStates.New:
                            return CommonData.State1String;
                        case AlarmStates.OnHold:
                            return CommonData.State9String;
                        default:
                            return _alarmLine.StateName;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm category
        /// </summary>
        public int Category
        {
            get
            {
                if (_alarmLine != null)
                    return _alarmLine.Category;
                return -1;
            }
            // The same ushort cast and no-line behavior apply as for State.
            set
            {
                if (_alarmLine != null)
                {
                    if (_alarmLine.Category != (ushort)value)
                    {
                        _alarmLine.Category = (ushort)value;
                        NotifyPropertyChanged("Category");
                    }
                }
            }
        }

        /// <summary>
        /// Alarm category name
        /// </summary>
        public string CategoryName
        {
            get
            {
                if (_alarmLine != null)
                    return _alarmLine.CategoryName;
                return "";
            }
            set
            {
                if (_alarmLine != null)
                {
                    if (_alarmLine.CategoryName != value)
                    {
                        _alarmLine.CategoryName = value;
                        NotifyPropertyChanged("CategoryName");
                    }
                }
            }
        }

        /// <summary>
        /// Alarm priority
        /// </summary>
        public int Priority
        {
            get
            {
                if (_alarmLine != null)
                    return _alarmLine.Priority;
                return -1;
            }
            // ColorPriority is derived from Priority, so its notification is raised here as well
            // so that the row color refreshes.
            set
            {
                if (_alarmLine != null)
                {
                    if (_alarmLine.Priority != (ushort)value)
                    {
                        _alarmLine.Priority = (ushort)value;
                        NotifyPropertyChanged("Priority");
                        NotifyPropertyChanged("ColorPriority");
                    }
                }
            }
        }

        /// <summary>
        /// Alarm priority name
        /// </summary>
        public string PriorityName
        {
            // Works like StateName: "High", "Medium" and "Low" are localized only when paired with
            // priorities 1, 2 and 3 respectively. Otherwise the stored name is returned.
            get
            {
                if (_alarmLine != null)
                {
                    switch (_alarmLine.PriorityName)
                    {
                        case "High":
                            if (_alarmLine.Priority == 1)
                            {
                                return CommonData.Priority1String;
                            }
                            break;
                        case "Medium":
                            if (_alarmLine.Priority == 2)
                            {
                                return CommonData.Priority2String;
                            }
                            break;
                        case "Low":
                            if (_alarmLine.Priority == 3)
                            {
                                return CommonData.Priority3String;
                            }
                            break;
                    }
                    return _alarmLine.PriorityName;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (_alarmLine != null)
                {
                    if (_alarmLine.PriorityName != value)
                    {
                        _alarmLine.PriorityName = value;
                        NotifyPropertyChanged("PriorityName");
                    }
                }
            }
        }

        /// <summary>
        /// Alarm priority, string representation
        /// </summary>
        public string PriorityString
        {
            // This uses the numeric priority alone. Priorities 1 to 3 map to localized text, and
            // any other value becomes the Priority label followed by the number, for example the
            // label plus " 5" for priority 5.
            get
            {
                if (_alarmLine != null)
                {
                    switch (_alarmLine.Priority)
                    {
                        case 1:
                            return CommonData.Priority1String;
                        case 2:
                            return CommonData.Priority2String;
                        case 3:
                            return CommonData.Priority3String;
                        default:
                            return StringResources.Priority + " " + _alarmLine.Priority;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm type
        /// </summary>
        public string Type
        {
            get
            {
                // The loading text marks a wrapper created without a line. A line whose Type is
                // null gives empty text instead.
                if (_alarmLine == null)
                {
                    return StringResources.Loading;
                }
                if ((_alarmLine != null) && (_alarmLine.Type != null))
                {
                    return _alarmLine.Type.Trim();
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm custom tag
        /// </summary>
        public string CustomTag
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.CustomTag != null))
                {
                    return _alarmLine.CustomTag.Trim();
                }
                return "";
            }
        }
        
        /// <summary>
        /// Alarm vendor
        /// </summary>
        public string Vendor
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.VendorName != null))
                {
                    return _alarmLine.VendorName.Trim();
                }
                return "";
            }
        }

        /// <summary>
        /// The zones of the alarm's device, or the "none" text for a device in no zone
        /// </summary>
        public string Zones
        {
            get
            {
                // A null or empty name array falls back to the no-zones text. Otherwise the names
                // are joined with a comma and space, so ["A", "B"] becomes "A, B".
                if ((_alarmLine != null) && (_alarmLine.ZoneNames != null) && (_alarmLine.ZoneNames.Length > 0))
                {
                    return string.Join(", ", _alarmLine.ZoneNames);
                }
                return SmartClient.resources.Strings.ZonesNone;
            }
        }

        /// <summary>
        /// Alarm location
        /// </summary>
        public string Location
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.Location != null))
                {
                    return _alarmLine.Location.Trim();
                }
                return "";
            }
        }

        /// <summary>
        /// The type of rule that triggered the alarm
        /// </summary>
        public string RuleType1
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.RuleType != null))
                {
                    // The rule type is trimmed and both sides are uppercased with the invariant
                    // culture, so this fixed identifier matches regardless of letter case and is
                    // shown as NewAlarmDefItemName. Any other rule type is shown trimmed.
                    if (_alarmLine.RuleType.Trim().ToUpperInvariant() == "4547f085-8b68-4639-826f-8722afb0ffc5".ToUpperInvariant())
                        return StringResources.NewAlarmDefItemName;
                    return _alarmLine.RuleType.Trim();
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm object value
        /// </summary>
        public string ObjectValue
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.ObjectValue != null))
                {
                    return _alarmLine.ObjectValue.Trim();
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm name
        /// </summary>
        public string Name
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.Name != null))
                {
                    return _alarmLine.Name.Trim();
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm id
        /// </summary>
        public override System.Guid ID
        {
            get
            {
                if (_alarmLine != null)
                {
                    return _alarmLine.Id;
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Alarm assigned to
        /// </summary>
        public string AssignedTo
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.AssignedTo != null))
                {
                    return _alarmLine.AssignedTo.Trim();
                }
                return "";
            }
            set
            {
                // The assignee is updated whenever an alarm line is held; a null value clears it.
                if (_alarmLine != null)
                {
                    string trimmed = (value != null) ? value.Trim() : null;
                    if (_alarmLine.AssignedTo != trimmed)
                    {
                        _alarmLine.AssignedTo = trimmed;
                        NotifyPropertyChanged("AssignedTo");
                    }
                }
            }
        }

        /// <summary>
        /// Alarm description
        /// </summary>
        public string Description
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.Description != null))
                {
                    return _alarmLine.Description.Trim();
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm message text
        /// </summary>
        public string Message
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.Message != null))
                {
                    // The trimmed message is passed through the event type manager from the base
                    // class, so the caller sees the manager's lookup result rather than the raw
                    // stored text.
                    return _eventTypeManager.LookupEventType(_alarmLine.Message.Trim());
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm source name
        /// </summary>
        public string Source
        {
            get
            {
                if ((_alarmLine != null) && (_alarmLine.SourceName != null))
                {
                    return _alarmLine.SourceName.Trim();
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm source id
        /// </summary>
        public Guid ObjectId
        {
            get
            {
                if (_alarmLine != null)
                {
                    return _alarmLine.SourceId;
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Alarm timestamp
        /// </summary>
        public override DateTime Time
        {
            get
            {
                // A placeholder without an alarm line reports the minimum time and ignores sets.
                if (_alarmLine != null)
                    return _alarmLine.Timestamp;
                return DateTime.MinValue;
            }
            set
            {
                if (_alarmLine != null)
                    _alarmLine.Timestamp = value;
            }
        }

        /// <summary>
        /// Alarm timestamp, string representation
        /// </summary>
        public string Timestamp
        {
            get
            {
                if (_alarmLine != null)
                {
                    DateTime st = _alarmLine.Timestamp;
                    // The time is converted to the time zone the client has selected before
                    // formatting. The short form puts the long time first and the short date after
                    // it.
                    DateTime ct = System.TimeZoneInfo.ConvertTime(st, ClientControl.Instance.SelectedTimeZoneInfo);
                    return ct.ToLongTimeString() + " " + ct.ToShortDateString();
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm timestamp, long string representation
        /// </summary>
        public string TimestampLong
        {
            get
            {
                if (_alarmLine != null)
                {
                    DateTime st = _alarmLine.Timestamp;
                    DateTime ct = System.TimeZoneInfo.ConvertTime(st, ClientControl.Instance.SelectedTimeZoneInfo);
                    // The long form puts the long date first and the long time after it, both in
                    // the client's selected time zone.
                    return string.Format("{0} {1}", ct.ToLongDateString(), ct.ToLongTimeString());
                }
                return "";
            }
        }

        /// <summary>
        /// Alarm priority color, string representation
        /// </summary>
        public string ColorPriority
        {
            get
            {
                // The switch reads the Priority property rather than the line itself, so a wrapper
                // without a line reports -1 and is drawn Gray. Priorities 1 to 6 map to fixed
                // named colors, and any other value also falls back to Gray.
                switch (Priority)
                {
                    case 1:
                        return "IndianRed";
                    case 2:
                        return "Pink";
                    case 3:
                        return "PeachPuff";
                    case 4:
                        return "LightSteelBlue";
                    case 5:
                        return "LightBlue";
                    case 6:
                        return "CadetBlue";
                    default:
                        return "Gray";
                }
            }
        }

        /// <summary>
        /// Indicates whether a thumb image is available
        /// </summary>
        public bool HasThumbImage
        {
            get
            {
                return !(_thumbImageData == null);
            }
        }

        /// <summary>
        /// Thumb image data; image data buffer
        /// </summary>
        public override byte[] ThumbImageData
        {
            get
            {
                return _thumbImageData;
            }
            // Arrays are compared by reference, so assigning a new array with the same bytes still
            // raises notifications. ImageText and HasThumbImage are raised as well because both
            // are derived from this value.
            set
            {
                if (_thumbImageData != value)
                {
                    _thumbImageData = value;
                    NotifyPropertyChanged("ImageText");
                    NotifyPropertyChanged("ThumbImageData");
                    NotifyPropertyChanged("HasThumbImage");
                }
            }
        }

        /// <summary>
        /// Image descriptor; depending on whether image data is available
        /// </summary>
        public string ImageText
        {
            get
            {
                // With no thumbnail the no-recorded-image text is shown. Otherwise the name of the
                // alarm's camera is shown.
                if (ThumbImageData == null)
                {
                    return StringResources.NoRecordedImage;
                }
                return FirstCameraName;
            }
        }

        /// <summary>
        /// Source camera name
        /// </summary>
        public string FirstCameraName
        {
            get
            {
                // The name is resolved through CommonData from the camera id held on the line.
                return CommonData.GetCameraName(FirstCameraId);
            }
        }

        /// <summary>
        /// Source camera id
        /// </summary>
        public override Guid FirstCameraId
        {
            get
            {
                // This reads the line directly without a null check, so it expects the wrapper to
                // hold a line.
                return _alarmLine.CameraId;
            }
        }

        /// <summary>
        /// Indicates whether the alarm matches current filter
        /// </summary>
        public override bool FilterMatch
        {
            get
            {
                // The filter result is taken from the line without a null check, so it also needs
                // a held line.
                return _alarmLine.FilterMatch;
            }
        }

        /// <summary>
        /// Updates the item
        /// </summary>
        /// <param name="item"></param>
        public override void UpdateItem(ObservableItem item)
        {
            // Items of any other type are ignored. For an alarm, both this wrapper and the other
            // one are expected to hold lines, because AlarmLine is dereferenced on both.
            if (item is ObservableAlarm)
            {
                ObservableAlarm alarm = item as ObservableAlarm;

                // Each field is copied through its property setter so that change notifications
                // fire. The AssignedTo setter trims, so an incoming assignee with surrounding
                // spaces is stored trimmed.
                if (AlarmLine.Priority != alarm.AlarmLine.Priority)
                    Priority = alarm.AlarmLine.Priority;
                if (AlarmLine.PriorityName != alarm.AlarmLine.PriorityName)
                    PriorityName = alarm.AlarmLine.PriorityName;

                if (AlarmLine.State != alarm.AlarmLine.State)
                    State = alarm.AlarmLine.State;
                if (AlarmLine.StateName != alarm.AlarmLine.StateName)
                    StateName = alarm.AlarmLine.StateName;

                if (AlarmLine.Category != alarm.AlarmLine.Category)
                    Category = alarm.AlarmLine.Category;
                if (AlarmLine.CategoryName != alarm.AlarmLine.CategoryName)
                    CategoryName = alarm.AlarmLine.CategoryName;

                if (AlarmLine.AssignedTo != alarm.AlarmLine.AssignedTo)
                    AssignedTo = alarm.AlarmLine.AssignedTo;
            }
        }

        /// <summary>
        /// Notification to update UI based on data update from remote alarm
        /// </summary>
        public void NotifySqlDataChanged()
        {
            // Raises notifications for Title, Header1, Header2 and Color, which are not declared
            // in this class, so that bound views re-read them after the remote data changes.
            NotifyPropertyChanged("Title");
            NotifyPropertyChanged("Header1");
            NotifyPropertyChanged("Header2");
            NotifyPropertyChanged("Color");
        }

        /// <summary>
        /// Notification to update UI based on image data update
        /// </summary>
        public void NotifyImageDataChanged()
        {
            // Re-raises ThumbImageData only. ImageText and HasThumbImage are not raised here.
            NotifyPropertyChanged("ThumbImageData");
        }

        /// <summary>
        /// Gets source image data
        /// </summary>
        public ImageContainer GetSourceImageData(VideoOS.Platform.Data.Alarm alarm)
        {
            // After one non-null result, later calls return the cached image and ignore the alarm
            // argument, even if a different alarm is passed.
            if (_sourceImageData == null)
            {
                // The alarm must have an event header with a source whose FQID is a camera with
                // FolderType.No. Otherwise nothing is fetched and null is returned.
                if(alarm != null && alarm.EventHeader != null && alarm.EventHeader.Source != null && alarm.EventHeader.Source.FQID != null
                    && alarm.EventHeader.Source.FQID.Kind == Kind.Camera
                    && alarm.EventHeader.Source.FQID.FolderType == FolderType.No)
                {
                   // The image is requested for the source camera at the event header's timestamp.
                   _sourceImageData = GetImageData(alarm.EventHeader.Source.FQID, alarm.EventHeader.Timestamp);
                }
            }
            return _sourceImageData;
        }

        /// <summary>
        /// Gets reference image data
        /// </summary>
        public List<ImageContainer> GetReferenceImageData(VideoOS.Platform.Data.Alarm alarm)
        {
            if (_referenceImageData == null)
            {
                // With a null or empty reference list the cache stays null, so a later call with a
                // populated list can still fill it.
                if(alarm != null && alarm.EventHeader != null && alarm.ReferenceList != null && alarm.ReferenceList.Count > 0)
                {
                    List<ImageContainer> images = new List<ImageContainer>();
                    foreach(Reference reference in alarm.ReferenceList)
                    {
                        using(ImageExporter imageExporter = new ImageExporter())
                        {
                            // Only references whose FQID is a camera with FolderType.No are used.
                            // Other references are skipped.
                            if (reference.FQID != null
                                && reference.FQID.Kind == Kind.Camera
                                && reference.FQID.FolderType == FolderType.No)
                            {
                                // Every reference camera is queried at the alarm's own event
                                // timestamp, and null results are left out of the list.
                                ImageContainer ic = GetImageData(reference.FQID, alarm.EventHeader.Timestamp);
                                if (ic != null)
                                    images.Add(ic);
                            }
                        }
                    }
                    // The list is cached even when no reference produced an image, so an empty
                    // result is kept and not fetched again.
                    _referenceImageData = images;
                }
            }
            return _referenceImageData;
        }
    }
}
