/*
 * Holds the editable state of an alarm or event list filter for data binding and turns it into an
 * AlarmFilter made of Conditions and one ordering. Each property setter stores its value, raises
 * PropertyChanged and calls UpdateFilter. Unless suppressed, that rebuilds the filter through
 * SetFilter(Guid) under a new id, returns to page 0 and raises FilterChangedEvent with the ticked
 * servers. SetFilter with a saved CustomAlarmFilter switches rebuilding off while it copies
 * conditions back into the properties, then builds once under the saved id. Time bounds are stored
 * in UTC and shown in ClientControl's selected time zone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using Condition = VideoOS.Platform.Proxy.Alarm.Condition;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>Implements the INotifyPropertyChanged interface.</summary>
    public class FilterManager : INotifyPropertyChanged
    {
        /// <summary>Filter modes.</summary>
        public enum AlarmFilterModes
        {
            /// <summary>The server based.</summary>
            ServerBased,

            /// <summary>The priority based.</summary>
            PriorityBased,

            /// <summary>The state based.</summary>
            StateBased,

            /// <summary>The source based.</summary>
            SourceBased
        } ;

        #region private fields

        /// <summary>
        /// Only ResetFilterWithoutUpdate reads this: when it equals SourceBased, Source and
        /// ObjectId survive a reset. Its default is ServerBased, the first enum member.
        /// </summary>
        private AlarmFilterModes _wayInMode;
        /// <summary>
        /// Holds one entry per server accepted by SetServers. Each entry's InFilter flag decides
        /// whether its ServerId goes out with filter and server events. Servers exposes this
        /// collection to the view, so it is cleared and refilled in place and never replaced.
        /// </summary>
        private readonly ObservableCollection<ServerFilterListData> _serverFilterList = new ObservableCollection<ServerFilterListData>();
        /// <summary>
        /// This placeholder has a null filter. The constructor's UpdateFilter call replaces it
        /// before the instance is returned, and every later SetFilter(Guid) replaces it again, so
        /// AlarmFilter reads the filter built most recently.
        /// </summary>
        private CustomAlarmFilter _alarmFilter = new CustomAlarmFilter(null, Guid.NewGuid(), null);
        /// <summary>
        /// Zero-based page index. OnFirstPage is true exactly when this is 0.
        /// </summary>
        private int _page;
        /// <summary>
        /// Set from outside once a page reaches the end of the results. NextPage does nothing while
        /// this is true.
        /// </summary>
        private bool _onLastPage;
        /// <summary>
        /// The constructor copies this into _maxRows. After that, only the MaxRows setter changes
        /// _maxRows.
        /// </summary>
        private int _maxRowsDefault = 100; // default
        private int _maxRows;
        private OrderBy _orderBy;
        /// <summary>
        /// Section returns this only while Online is true and returns an empty string while
        /// offline.
        /// </summary>
        private string _section = "";
        private string _serverName = "";
        private string _errorMessage = "";
        /// <summary>
        /// While true, Mode returns 2 and Caption shows the server name and _errorMessage, whatever
        /// the filter fields hold.
        /// </summary>
        private bool _flashError;
        private string _category = string.Empty;
        private string _categoryNameValue = string.Empty;
        private string _source = string.Empty;
        private string _objectId = string.Empty;
        private string _owner = string.Empty;
        private string _localId = string.Empty;
        private string _alarm = string.Empty;
        private string _type = string.Empty;
        private string _location = string.Empty;
        private string _description = string.Empty;
        /// <summary>
        /// SetFilter(Guid) adds a condition for each of these items only when its ItemString (int
        /// items) or Tag (string items) is non-empty. ResetFilterWithoutUpdate puts back these same
        /// placeholder values.
        /// </summary>
        private ComboBoxItem<string> _message = new ComboBoxItem<string>("", "");
        private ComboBoxItem<string> _stateName = new ComboBoxItem<string>("", "");
        private ComboBoxItem<int> _stateInt = new ComboBoxItem<int>("", -1);
        private ComboBoxItem<string> _priorityName = new ComboBoxItem<string>("", "");
        private ComboBoxItem<int> _priorityInt = new ComboBoxItem<int>("", -1);
        /// <summary>
        /// Free text for the message, sent with Contains. It is independent of the selected
        /// _message, which is sent with Equals, and both can be sent together.
        /// </summary>
        private string _messageStr = "";
        private string _tag = string.Empty;
        private string _vendor = string.Empty;
        private string _rule = string.Empty;
        private string _object = string.Empty;
        private string _time = string.Empty;
        /// <summary>
        /// The bounds are stored as UTC DateTimes. The ApplyFrom and ApplyTo flags decide whether
        /// SetFilter(Guid) sends them as GreaterThan and LessThan timestamp conditions.
        /// </summary>
        private bool _applyFrom;
        private DateTime _fromDate;
        private bool _applyTo;
        private DateTime _toDate;
        /// <summary>
        /// Hours and Minutes fill these lists on first read. Seconds returns the minutes list
        /// itself.
        /// </summary>
        private List<string> _00to23 = new List<string>();
        private List<string> _00to59 = new List<string>();
        /// <summary>
        /// SetFilter(Guid) adds the State NotEquals 11 condition only when both flags are true. The
        /// first follows the chosen state; the second changes only through its own property and
        /// reset.
        /// </summary>
        private bool _excludeClosedAlarms = true;
        private bool _enableExcludeClosedAlarms = true;
        private readonly string _title = StringResources.AlarmList;
        /// <summary>
        /// When the filter is not reset, Caption is the applied filter name, a space, then this
        /// text. UpdateFilter sets the name to the custom filter string; SetFilter with a name sets
        /// it to that name.
        /// </summary>
        private string _filterApplied = StringResources.FilterApplied;
        private string _appliedfilterName = "";
        private ModeController.ViewMode _mode;
        /// <summary>
        /// True only while SetFilter(string, CustomAlarmFilter, List&lt;ServerId&gt;) copies a
        /// saved filter into the properties. During that time UpdateFilter does nothing, so the
        /// filter is built once at the end instead of once per property.
        /// </summary>
        private bool _disableUpdates;
        /// <summary>
        /// Feeds MoreButtonVisibility, LessButtonVisibility and Section. It starts as true.
        /// </summary>
        private bool _online = true;
        /// <summary>
        /// Lists bound to the filter's combo boxes. The constructor creates them empty, and the
        /// setters replace a whole list and raise PropertyChanged.
        /// </summary>
        private SortedObservableCollection<ComboBoxItem<string>> _messages;
        private SortedObservableCollection<ComboBoxItem<string>> _stateNames;
        private SortedObservableCollection<ComboBoxItem<int>> _stateInts;
        private SortedObservableCollection<ComboBoxItem<string>> _priorityNames;
        private SortedObservableCollection<ComboBoxItem<int>> _priorityInts;

        #endregion private fields

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterManager" /> class.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public FilterManager(ModeController.ViewMode mode)
        {
            _messages = new SortedObservableCollection<ComboBoxItem<string>>();
            _stateInts = new SortedObservableCollection<ComboBoxItem<int>>();
            _stateNames = new SortedObservableCollection<ComboBoxItem<string>>();
            _priorityInts = new SortedObservableCollection<ComboBoxItem<int>>();
            _priorityNames = new SortedObservableCollection<ComboBoxItem<string>>();

            _maxRows = _maxRowsDefault;

            // The default order is newest first by timestamp. ResetFilterWithoutUpdate restores
            // these two settings on this same object.
            _orderBy = new OrderBy();
            _orderBy.Order = Order.Descending;
            _orderBy.Target = Target.Timestamp;

            _mode = mode;
            // DateTime.Today is midnight on this machine's local date. Marking it Unspecified
            // makes ConvertTime read it as midnight in the selected zone and convert it to UTC.
            // Example: with a selected zone of UTC+1, today's 00:00 is stored as 23:00 UTC on the
            // previous day.
            _fromDate = DateTime.Today;
            _fromDate = DateTime.SpecifyKind(_fromDate, DateTimeKind.Unspecified);
            _fromDate = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);

            // The upper bound starts at the same instant as the lower one. Neither bound applies
            // until ApplyFrom or ApplyTo is switched on.
            _toDate = DateTime.Today;
            _toDate = DateTime.SpecifyKind(_toDate, DateTimeKind.Unspecified);
            _toDate = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);
            // Builds the first filter from the default field values, so _alarmFilter no longer
            // holds the placeholder. Both exclude flags start true, so the State NotEquals 11
            // condition is included. No handlers are attached yet, so no listener receives this
            // first FilterChangedEvent.
            UpdateFilter();
        }

        /// <summary>
        /// Gets or sets the messages.
        /// </summary>
        /// <value>The messages.</value>
        public SortedObservableCollection<ComboBoxItem<string>> Messages
        {
            // The setter replaces the whole list and raises PropertyChanged so bound combo boxes
            // rebind to the new list.
            get { return _messages; }
            set
            {
                _messages = value;
                NotifyPropertyChanged("Messages");
            }
        }

        /// <summary>
        /// Gets or sets the state names.
        /// </summary>
        /// <value>The state names.</value>
        public SortedObservableCollection<ComboBoxItem<string>> StateNames
        {
            // StateNames, StateInts, PriorityNames and PriorityInts follow the same pattern as
            // Messages: replace the list and notify, with no rebuild of the filter.
            get { return _stateNames; }
            set
            {
                _stateNames = value;
                NotifyPropertyChanged("StateNames");
            }
        }

        /// <summary>
        /// Gets or sets the state ints.
        /// </summary>
        /// <value>The state ints.</value>
        public SortedObservableCollection<ComboBoxItem<int>> StateInts
        {
            get { return _stateInts; }
            set
            {
                _stateInts = value;
                NotifyPropertyChanged("StateInts");
            }
        }

        /// <summary>
        /// Gets or sets the priority names.
        /// </summary>
        /// <value>The priority names.</value>
        public SortedObservableCollection<ComboBoxItem<string>> PriorityNames
        {
            get { return _priorityNames; }
            set
            {
                _priorityNames = value;
                NotifyPropertyChanged("PriorityNames");
            }
        }

        /// <summary>
        /// Gets or sets the priority ints.
        /// </summary>
        /// <value>The priority ints.</value>
        public SortedObservableCollection<ComboBoxItem<int>> PriorityInts
        {
            get { return _priorityInts; }
            set
            {
                _priorityInts = value;
                NotifyPropertyChanged("PriorityInts");
            }
        }

        #region Paging support

        /// <summary>Go to next page.</summary>
        public void NextPage()
        {
            // Is it possible to increment the page number
            if (OnLastPage == false)
            {
                // Increment the page number
                Page += 1;

                // Page += 1 has already raised Page and PageChangedEvent with up true. These two
                // lines refresh the buttons, because LessButtonVisibility changes once the view
                // leaves page 0.
                NotifyPropertyChanged("MoreButtonVisibility");
                NotifyPropertyChanged("LessButtonVisibility");
            }
        }

        /// <summary>Go to previous page.</summary>
        public void PreviousPage()
        {
            // Is it possible to decrement the page number
            if (OnFirstPage == false)
            {
                // Decrement the page number
                Page -= 1;

                // OnFirstPage has no setter, so its change is announced by hand, and only when
                // this step lands on page 0, as in a move from 1 to 0.
                if (OnFirstPage)
                    NotifyPropertyChanged("OnFirstPage");
                NotifyPropertyChanged("MoreButtonVisibility");
                NotifyPropertyChanged("LessButtonVisibility");
            }
        }

        /// <summary>Go to first page.</summary>
        public void FirstPage()
        {
            // Nothing is raised when already on page 0. Otherwise Page = 0 raises PageChangedEvent
            // with up false. MaxRows and SetFilter(Guid) call this to restart from the first page.
            if (OnFirstPage == false)
            {
                Page = 0;
                NotifyPropertyChanged("OnFirstPage");
                NotifyPropertyChanged("MoreButtonVisibility");
                NotifyPropertyChanged("LessButtonVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the page.
        /// </summary>
        /// <value>The page.</value>
        public int Page
        {
            get { return _page; }
            set
            {
                // "up" compares the old and new values before _page is assigned and the event is
                // raised. For example, going from 2 to 3 gives up = true.
                if (_page != value)
                {
                    bool up = _page < value;
                    _page = value;
                    NotifyPropertyChanged("Page");
                    // PropertyChanged for Page comes first and PageChangedEvent second, so
                    // handlers of either see the new value through Page.
                    OnPageChanged(value, up);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [on last page].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [on last page]; otherwise, <c>false</c>.
        /// </value>
        public bool OnLastPage
        {
            get { return _onLastPage; }
            set
            {
                // Only a real change is reported. MoreButtonVisibility is derived from this flag,
                // so it is refreshed as well.
                if (_onLastPage != value)
                {
                    _onLastPage = value;
                    NotifyPropertyChanged("OnLastPage");
                    NotifyPropertyChanged("MoreButtonVisibility");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [on first page].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [on first page]; otherwise, <c>false</c>.
        /// </value>
        public bool OnFirstPage
        {
            // Derived from _page with no field of its own. Page 0 is first, and every higher value
            // is not.
            get { return _page == 0; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether online.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if online; otherwise, <c>false</c>.
        /// </value>
        public bool Online
        {
            get { return _online; }
            set
            {
                // Going offline hides both paging buttons and blanks Section, so all three derived
                // values are refreshed.
                if (_online != value)
                {
                    _online = value;
                    NotifyPropertyChanged("Online");
                    NotifyPropertyChanged("MoreButtonVisibility");
                    NotifyPropertyChanged("LessButtonVisibility");
                    NotifyPropertyChanged("Section");
                }
            }
        }

        /// <summary>
        /// Gets the more button visibility.
        /// </summary>
        /// <value>The more button visibility.</value>
        public Visibility MoreButtonVisibility
        {
            // Visible only when more pages may exist and the client is online. Example: OnLastPage
            // false with Online true gives Visible, and every other combination gives Hidden,
            // which in WPF still keeps the button's layout space.
            get { return OnLastPage == false && Online ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// Gets the less button visibility.
        /// </summary>
        /// <value>The less button visibility.</value>
        public Visibility LessButtonVisibility
        {
            // The previous-page counterpart of MoreButtonVisibility: it needs Page above 0 and
            // Online.
            get { return OnFirstPage == false && Online ? Visibility.Visible : Visibility.Hidden; }
        }

        #endregion Paging support

        #region From/To support

        /// <summary>
        /// Gets the hours.
        /// </summary>
        /// <value>The hours.</value>
        public List<string> Hours
        {
            get
            {
                // Filled once, on first read, with two-digit strings from "00" to "23"; for
                // example 7 becomes "07" through the D2 format. Later reads return the same list
                // instance.
                if (_00to23.Count == 0)
                {
                    for (var i = 0; i < 24; i++)
                        _00to23.Add(string.Format("{0:D2}", i));
                }
                return _00to23;
            }
        }

        /// <summary>
        /// Gets the minutes.
        /// </summary>
        /// <value>The minutes.</value>
        public List<string> Minutes
        {
            get
            {
                // The same one-time fill, with "00" to "59".
                if (_00to59.Count == 0)
                {
                    for (var i = 0; i < 60; i++)
                        _00to59.Add(string.Format("{0:D2}", i));
                }
                return _00to59;
            }
        }

        /// <summary>
        /// Gets the seconds.
        /// </summary>
        /// <value>The seconds.</value>
        public List<string> Seconds
        {
            // Seconds and minutes share one range, so this returns the Minutes list instance.
            get { return Minutes; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [apply from].
        /// </summary>
        /// <value><c>true</c> if [apply from]; otherwise, <c>false</c>.</value>
        public bool ApplyFrom
        {
            get { return _applyFrom; }
            set
            {
                // Toggling only changes whether SetFilter(Guid) sends the GreaterThan condition.
                // _fromDate is kept, so switching the bound back on restores the earlier value.
                if (_applyFrom != value)
                {
                    _applyFrom = value;
                    NotifyPropertyChanged("ApplyFrom");
                    NotifyPropertyChanged("FromEnabled");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets the from visibility.
        /// </summary>
        /// <value>The from visibility.</value>
        public Visibility FromVisibility
        {
            // Hidden rather than Collapsed, so the time controls keep their layout space when the
            // bound is off.
            get { return _applyFrom ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// Gets the enable from.
        /// </summary>
        /// <value>The enable from.</value>
        public bool FromEnabled
        {
            get { return _applyFrom; }
        }

        /// <summary>
        /// Gets the warn visibility.
        /// </summary>
        /// <value>The warn visibility.</value>
        public Visibility FromWarnVisibility
        {
            // Both sides are UTC: stored _fromDate against DateTime.UtcNow, so the display zone
            // does not affect the result. It is computed on each read, so the warning only updates
            // when a From or Apply notification makes the view read it again.
            get { return _applyFrom && _fromDate > DateTime.UtcNow ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// Gets the from warn text.
        /// </summary>
        /// <value>The from warn text.</value>
        public string FromWarnText
        {
            get { return StringResources.TimeIntervalStartsInTheFuture; }
        }

        /// <summary>
        /// Gets the to warn text.
        /// </summary>
        /// <value>The to warn text.</value>
        public string ToWarnText
        {
            get { return StringResources.TimeIntervalEndsBeforeItStarts; }
        }

        /// <summary>
        /// Gets or sets from date.
        /// </summary>
        /// <value>From date.</value>
        public DateTime FromDate
        {
            get
            {
                // ConvertTime with one zone argument converts from the Kind of _fromDate into the
                // display zone. Every assignment leaves that Kind as Utc.
                var val = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo);
                return val;
            }
            set
            {
                // Only the calendar day is compared, so a value that differs only in time of day
                // is ignored. The time of day comes from the current FromHour, FromMinute and
                // FromSecond.
                if (TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo).Date != value.Date)
                {
                    // The date parts come from the value as picked in the display zone.
                    // Unspecified makes the next line read them as wall-clock time in the selected
                    // zone. A wall-clock time that does not exist there because of a
                    // daylight-saving jump makes TimeZoneInfo.ConvertTime throw.
                    _fromDate = new DateTime(value.Year, value.Month, value.Day, FromHour, FromMinute, FromSecond, DateTimeKind.Unspecified);
                    _fromDate = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);
                    NotifyPropertyChanged("FromDate");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets from hour.
        /// </summary>
        /// <value>From hour.</value>
        public int FromHour
        {
            get
            {
                // Every From part getter converts the UTC value again, so changing the selected
                // zone moves the shown hour without touching the stored instant.
                var val = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo);
                return val.Hour;
            }
            set
            {
                var val = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo);
                // The comparison happens in the display zone, so picking the hour already shown
                // does nothing. Example at UTC+2: a stored 08:15:00 UTC shows as 10:15; choosing
                // 11 rebuilds 11:15:00 local and stores 09:15:00 UTC.
                if (val.Hour != value)
                {
                    // FromDate, FromMinute and FromSecond are read before _fromDate is
                    // overwritten, so only the hour changes.
                    _fromDate = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day, value, FromMinute, FromSecond, DateTimeKind.Unspecified);
                    _fromDate = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);
                    NotifyPropertyChanged("FromHour");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets from minute.
        /// </summary>
        /// <value>From minute.</value>
        public int FromMinute
        {
            get
            {
                var val = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo);
                return val.Minute;
            }
            set
            {
                var val = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo);
                // The same rebuild as FromHour, with only the minute replaced.
                if (val.Minute != value)
                {
                    _fromDate = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day, FromHour, value, FromSecond, DateTimeKind.Unspecified);
                    _fromDate = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);
                    NotifyPropertyChanged("FromMinute");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets from second.
        /// </summary>
        /// <value>From second.</value>
        public int FromSecond
        {
            get
            {
                var val = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo);
                return val.Second;
            }
            set
            {
                var val = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo);
                // The same rebuild as FromHour, with only the second replaced.
                if (val.Second != value)
                {
                    _fromDate = new DateTime(FromDate.Year, FromDate.Month, FromDate.Day, FromHour, FromMinute, value, DateTimeKind.Unspecified);
                    _fromDate = TimeZoneInfo.ConvertTime(_fromDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);
                    NotifyPropertyChanged("FromSecond");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [apply to].
        /// </summary>
        /// <value><c>true</c> if [apply to]; otherwise, <c>false</c>.</value>
        public bool ApplyTo
        {
            get { return _applyTo; }
            set
            {
                // Toggling only changes whether the LessThan condition is sent. Both warnings are
                // refreshed because ToWarnVisibility needs both bounds switched on.
                if (_applyTo != value)
                {
                    _applyTo = value;
                    NotifyPropertyChanged("ApplyTo");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    NotifyPropertyChanged("ToEnabled");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets the to visibility.
        /// </summary>
        /// <value>The to visibility.</value>
        public Visibility ToVisibility
        {
            // Hidden, like FromVisibility, so the controls keep their space.
            get { return _applyTo ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// Gets the enable to.
        /// </summary>
        /// <value>The enable to.</value>
        public bool ToEnabled
        {
            get { return _applyTo; }
        }

        /// <summary>
        /// Gets the warn visibility.
        /// </summary>
        /// <value>The warn visibility.</value>
        public Visibility ToWarnVisibility
        {
            // Warns only when both bounds are on and the end lies before the start. Both values
            // are UTC, so the display zone plays no part. Example: from 10:00 and to 09:00 on the
            // same day shows the warning.
            get { return _applyTo && _applyFrom && _toDate < _fromDate ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// Gets or sets to date.
        /// </summary>
        /// <value>To date.</value>
        public DateTime ToDate
        {
            get
            {
                // Converted from UTC to the display zone on each read, in the same way as
                // FromDate.
                var val = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo);
                return val;
            }
            set
            {
                // As with FromDate, only a change of calendar day counts, and the current To time
                // of day is kept.
                if (TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo).Date != value.Date)
                {
                    _toDate = new DateTime(value.Year, value.Month, value.Day, ToHour, ToMinute, ToSecond, DateTimeKind.Unspecified);
                    _toDate = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);
                    NotifyPropertyChanged("ToDate");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets to hour.
        /// </summary>
        /// <value>To hour.</value>
        public int ToHour
        {
            get
            {
                var val = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo);
                return val.Hour;
            }
            set
            {
                var val = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo);
                // The same display-zone rebuild as FromHour, applied to the upper bound.
                if (val.Hour != value)
                {
                    _toDate = new DateTime(ToDate.Year, ToDate.Month, ToDate.Day, value, ToMinute, ToSecond, DateTimeKind.Unspecified);
                    _toDate = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);
                    NotifyPropertyChanged("ToHour");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets to minute.
        /// </summary>
        /// <value>To minute.</value>
        public int ToMinute
        {
            get
            {
                var val = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo);
                return val.Minute;
            }
            set
            {
                var val = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo);
                // The same rebuild, with only the To minute replaced.
                if (val.Minute != value)
                {
                    _toDate = new DateTime(ToDate.Year, ToDate.Month, ToDate.Day, ToHour, value, ToSecond, DateTimeKind.Unspecified);
                    _toDate = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);
                    NotifyPropertyChanged("ToMinute");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets to second.
        /// </summary>
        /// <value>To second.</value>
        public int ToSecond
        {
            get
            {
                var val = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo);
                return val.Second;
            }
            set
            {
                var val = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo);
                // The same rebuild, with only the To second replaced.
                if (val.Second != value)
                {
                    _toDate = new DateTime(ToDate.Year, ToDate.Month, ToDate.Day, ToHour, ToMinute, value, DateTimeKind.Unspecified);
                    _toDate = TimeZoneInfo.ConvertTime(_toDate, ClientControl.Instance.SelectedTimeZoneInfo, TimeZoneInfo.Utc);
                    NotifyPropertyChanged("ToSecond");
                    NotifyPropertyChanged("FromWarnVisibility");
                    NotifyPropertyChanged("ToWarnVisibility");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [exclude closed alarms].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [exclude closed alarms]; otherwise, <c>false</c>.
        /// </value>
        public bool ExcludeClosedAlarms
        {
            get { return _excludeClosedAlarms; }
            set
            {
                // The State and StateName setters also set this property, so choosing the closed
                // state turns it off and choosing another state turns it back on.
                if (_excludeClosedAlarms != value)
                {
                    _excludeClosedAlarms = value;
                    NotifyPropertyChanged("ExcludeClosedAlarms");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether excluding closed alarms is enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if excluding closed alarms is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool EnableExcludeClosedAlarms
        {
            get { return _enableExcludeClosedAlarms; }
            set
            {
                // Changes only the enabled flag and does not rebuild. The next UpdateFilter or
                // SetFilter(Guid) includes or drops the closed-state condition accordingly.
                if (_enableExcludeClosedAlarms != value)
                {
                    _enableExcludeClosedAlarms = value;
                    NotifyPropertyChanged("EnableExcludeClosedAlarms");
                }
            }
        }

        #endregion From/To support

        #region Server handling for filter

        /// <summary>Servers in filter changed.</summary>
        public void ServersInFilterChanged()
        {
            // Called after the view ticks or unticks entries of Servers. It collects the ticked
            // ids in list order and raises ServersInFilterChangedEvent with the current
            // _alarmFilter; the filter itself is not rebuilt here.
            List<ServerId> serverIdsForFilter = new List<ServerId>();

            foreach (ServerFilterListData data in _serverFilterList)
                if (data.InFilter)
                    serverIdsForFilter.Add(data.ServerId);

            OnServersChanged(serverIdsForFilter);
        }

        /// <summary>
        /// Sets the servers in filter.
        /// </summary>
        /// <param name="servers">The servers.</param>
        public void SetServersInFilter(List<ServerId> servers)
        {
            // Matching is by ServerId.Id, so the given list need not hold the same instances.
            // Entries that are not found are unticked, ids missing from Servers are ignored, and
            // an empty list unticks every entry.
            List<ServerId> serverIdsForFilter = new List<ServerId>();
            foreach (var data in _serverFilterList)
            {
                if (servers.Exists(p => p.Id == data.ServerId.Id))
                {
                    data.InFilter = true;
                    serverIdsForFilter.Add(data.ServerId);
                }
                else
                    data.InFilter = false;
            }
            OnServersChanged(serverIdsForFilter);
        }

        /// <summary>
        /// Sets the servers.
        /// </summary>
        /// <param name="servers">The servers.</param>
        public void SetServers(List<Item> servers)
        {
            // Replaces the whole server list. Items that are null, or that lack an FQID or a
            // ServerId, are skipped, and every added entry starts ticked.
            _serverFilterList.Clear();

            foreach (Item item in servers)
            {
                if (item != null && item.FQID != null && item.FQID.ServerId != null)
                {
                    ServerFilterListData data = new ServerFilterListData(item);
                    data.InFilter = true;

                    _serverFilterList.Add(data);
                }
            }
            // Every entry is ticked at this point, so the event carries each accepted server id in
            // input order.
            List<ServerId> serverIdsForFilter = new List<ServerId>();
            foreach (ServerFilterListData data in _serverFilterList)
            {
                serverIdsForFilter.Add(data.ServerId);
            }

            OnServersChanged(serverIdsForFilter);
        }

        /// <summary>
        /// Gets the servers.
        /// </summary>
        /// <value>The servers.</value>
        public ObservableCollection<ServerFilterListData> Servers
        {
            get { return _serverFilterList; }
        }

        #endregion Server handling for filter

        #region Manager integration

        /// <summary>
        /// Gets the alarm filter.
        /// </summary>
        /// <value>The alarm filter.</value>
        public AlarmFilter AlarmFilter
        {
            // Returns the Filter of the CustomAlarmFilter built last, which changes on every
            // rebuild.
            get { return _alarmFilter.Filter; }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // Clearing happens without per-field rebuilds, so the single UpdateFilter afterwards
            // raises one FilterChangedEvent under a new id.
            ResetFilterWithoutUpdate();
            UpdateFilter();
        }

        /// <summary>
        /// Resets the filter without update.
        /// </summary>
        public void ResetFilterWithoutUpdate()
        {
            // If the filter is source based we cannot remove this filter as a whole
            // So don't reset those fields
            if (_wayInMode != AlarmFilterModes.SourceBased)
            {
                // Source and ObjectId are cleared together so neither condition survives. In
                // SourceBased mode both are kept.
                _source = String.Empty;
                NotifyPropertyChanged("Source");
                _objectId = String.Empty;
                NotifyPropertyChanged("ObjectId");
            }
            // Fields are written directly and bypass the setters, so no UpdateFilter runs for each
            // field and only property notifications go out. The int combo items are announced
            // under their property names, Priority and State.
            _priorityInt = new ComboBoxItem<int>("", -1);
            NotifyPropertyChanged("Priority");
            _priorityName = new ComboBoxItem<string>("", "");
            NotifyPropertyChanged("PriorityName");
            _category = string.Empty;
            NotifyPropertyChanged("Category");
            _categoryNameValue = string.Empty;
            NotifyPropertyChanged("CategoryName");
            _stateInt = new ComboBoxItem<int>("", -1);
            NotifyPropertyChanged("State");
            _stateName = new ComboBoxItem<string>("", "");
            NotifyPropertyChanged("StateName");
            _localId = String.Empty;
            NotifyPropertyChanged("LocalId");
            _owner = String.Empty;
            NotifyPropertyChanged("Owner");
            _alarm = String.Empty;
            NotifyPropertyChanged("Alarm");
            _type = String.Empty;
            NotifyPropertyChanged("Type");
            _location = String.Empty;
            NotifyPropertyChanged("Location");
            _description = String.Empty;
            NotifyPropertyChanged("Description");
            _message = new ComboBoxItem<string>("", "");
            NotifyPropertyChanged("Message");
            _messageStr = "";
            NotifyPropertyChanged("MessageStr");
            _tag = String.Empty;
            NotifyPropertyChanged("Tag");
            _vendor = String.Empty;
            NotifyPropertyChanged("Vendor");
            _rule = String.Empty;
            NotifyPropertyChanged("Rule");
            _object = String.Empty;
            NotifyPropertyChanged("Object");
            _time = String.Empty;
            NotifyPropertyChanged("Time");
            // ApplyFrom and ApplyTo are cleared, but _fromDate and _toDate keep their values for
            // the next time a bound is switched on.
            _applyFrom = false;
            NotifyPropertyChanged("ApplyFrom");
            _applyTo = false;
            NotifyPropertyChanged("ApplyTo");
            // _stateInt and _stateName have just been reset, so neither matches the closed state
            // and this evaluates to true: after a reset, closed alarms are excluded again.
            _excludeClosedAlarms = !(_stateInt.Tag == 11 /*Close alarm*/|| _stateName.Tag == "Closed");
            NotifyPropertyChanged("ExcludeClosedAlarms");
            _enableExcludeClosedAlarms = true;
            NotifyPropertyChanged("EnableExcludeClosedAlarms");
            // The default order is restored on the existing OrderBy object rather than on a new
            // one, so the OrderBy setter is not involved.
            _orderBy.Order = Order.Descending;
            _orderBy.Target = Target.Timestamp;
        }

        /// <summary>
        /// Gets or sets the max rows.
        /// </summary>
        /// <value>The max rows.</value>
        public int MaxRows
        {
            get { return _maxRows; }
            set
            {
                // Only a real change counts. FirstPage raises nothing when already on page 0, and
                // the filter itself is not rebuilt.
                if (_maxRows != value)
                {
                    _maxRows = value;
                    NotifyPropertyChanged("MaxRows");

                    // MaxRows changed so the first page must be reloaded
                    FirstPage();
                }
            }
        }
        /// <summary>
        /// Gets the clear filter button visibility.
        /// </summary>
        /// <value>The clear filter button visibility.</value>
        public Visibility ClearFilterButtonVisibility
        {
            // Hidden when IsReset is true, so the clear button appears only while some filter
            // field is set.
            get { return IsReset ? Visibility.Hidden : Visibility.Visible; }
        }

        /// <summary>
        /// Determines whether the filter is reset.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is reset; otherwise, <c>false</c>.
        /// </value>
        public bool IsReset
        {
            get
            {
                // True only when every text field is empty, no combo item is selected, neither
                // time bound is applied, and ExcludeClosedAlarms equals the value derived from the
                // chosen state. With no state chosen that value is true, so unticking the
                // exclusion on its own makes the filter count as changed.
                return (_localId == string.Empty && _owner == string.Empty && _alarm == string.Empty &&
                    _type == string.Empty && _location == string.Empty && _description == string.Empty && _message.Tag == "" && _messageStr == "" &&
                    _tag == string.Empty && _vendor == string.Empty && _rule == string.Empty && _object == string.Empty && _time == string.Empty &&
                    _applyFrom == false && _applyTo == false && _priorityInt.ItemString == string.Empty && _priorityName.Tag == string.Empty && Category == string.Empty && _categoryNameValue == string.Empty &&
                    _stateName.Tag == string.Empty && _stateInt.ItemString == string.Empty && _source == string.Empty && _objectId == string.Empty &&
                    _excludeClosedAlarms == !(_stateInt.Tag == 11 /*Closed alarm*/|| _stateName.Tag == "Closed"));
            }
        }

        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <value>The mode.</value>
        public int Mode
        {
            get
            {
                // The error state takes precedence: 2 while _flashError is set, otherwise 1 when a
                // filter is active and 0 when reset.
                if (_flashError)
                    return 2;

                return IsReset == false ? 1 : 0;
            }
        }

        /// <summary>
        /// Errors the specified onoff.
        /// </summary>
        /// <param name="onoff">if set to <c>true</c> [onoff].</param>
        /// <param name="msg">The MSG.</param>
        public void Error(bool onoff, string msg)
        {
            // When the flag flips, both flag and message are stored and Caption and Mode are
            // re-read. When the flag stays the same, only a new message is stored and just Caption
            // is re-read. Example: Error(true, "a") then Error(true, "b") only changes the caption
            // text.
            if (onoff != _flashError)
            {
                if (onoff)
                {
                    _flashError = onoff;
                    _errorMessage = msg;

                    NotifyPropertyChanged("Caption");
                    NotifyPropertyChanged("Mode");
                }
                else
                {
                    _flashError = onoff;
                    _errorMessage = msg;

                    NotifyPropertyChanged("Caption");
                    NotifyPropertyChanged("Mode");
                }
            }
            else
            {
                if (msg != _errorMessage)
                {
                    _errorMessage = msg;
                    NotifyPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// Restores the specified s.
        /// </summary>
        /// <param name="s">The s.</param>
        public void RestoreFrom(string s)
        {
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
        }

        /// <summary>
        /// Category level as text. SetFilter(Guid) sends it only when it parses as an int: "5"
        /// sends 5 with Equals, while "five" sends nothing even though IsReset becomes false.
        /// </summary>
        public string Category
        {
            get { return _category; }
            set
            {
                if (_category != value)
                {
                    _category = value;
                    NotifyPropertyChanged("Category");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Category name, sent with Contains, so part of a name matches.
        /// </summary>
        public string CategoryName
        {
            get { return _categoryNameValue; }
            set
            {
                if (_categoryNameValue != value)
                {
                    _categoryNameValue = value;
                    NotifyPropertyChanged("CategoryName");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Takes precedence over Source in SetFilter(Guid). The setter rebuilds the filter but
        /// raises no PropertyChanged of its own.
        /// </summary>
        public string ObjectId
        {
            get { return _objectId; }
            set
            {
                if (_objectId != value)
                {
                    _objectId = value;
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Sets object id and source in one step with a single rebuild. Writing the fields directly
        /// avoids the Source setter, which would clear the object id. A non-empty objectId becomes
        /// the condition sent; otherwise the source is matched with Contains.
        /// </summary>
        public void SetDevice(string objectId, string source)
        {
            _source = source;
            _objectId = objectId;
            NotifyPropertyChanged("Source");
            UpdateFilter();
        }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>The source.</value>
        public string Source
        {
            get { return _source; }
            set
            {
                // Changing the source text drops any object id, so the filter falls back to
                // matching the source text with Contains instead of one specific object.
                if (_source != value)
                {
                    _source = value;
                    if (!String.IsNullOrEmpty(_objectId))
                        _objectId = String.Empty;
                    NotifyPropertyChanged("Source");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Assignee text, sent with Contains. The two-character text made of two double quotes is
        /// turned into an Equals match on an empty assignee.
        /// </summary>
        public string Owner
        {
            get { return _owner; }
            set
            {
                if (_owner != value)
                {
                    _owner = value;
                    NotifyPropertyChanged("Owner");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Sent only when it parses as an int, and then as the original text with Equals: "42"
        /// sends "42", and "4x" sends nothing.
        /// </summary>
        public string LocalId
        {
            get { return _localId; }
            set
            {
                if (_localId != value)
                {
                    _localId = value;
                    NotifyPropertyChanged("LocalId");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Matched against Target.Name with Contains. ResStrName labels it as event or alarm
        /// according to the view mode.
        /// </summary>
        public string Alarm
        {
            get { return _alarm; }
            set
            {
                if (_alarm != value)
                {
                    _alarm = value;
                    NotifyPropertyChanged("Alarm");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Contains match on Target.Type.
        /// </summary>
        public string Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    NotifyPropertyChanged("Type");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Contains match on Target.Location.
        /// </summary>
        public string Location
        {
            get { return _location; }
            set
            {
                if (_location != value)
                {
                    _location = value;
                    NotifyPropertyChanged("Location");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Contains match on Target.Description.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    NotifyPropertyChanged("Description");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// The message picked from Messages, sent with Equals on its Tag. Typed text goes through
        /// MessageStr instead.
        /// </summary>
        public ComboBoxItem<string> Message
        {
            get { return _message; }
            set
            {
                // Compared by reference, so a new ComboBoxItem with the same text and tag still
                // triggers a rebuild. Typed text that matches no listed message makes the editable
                // box select nothing (null): the message stays, and MessageStr filters on the text.
                if (value != null && _message != value)
                {
                    _message = value;
                    NotifyPropertyChanged("Message");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public ComboBoxItem<int> State
        {
            get { return _stateInt; }
            set
            {
                // The comparison is by reference, so a new item with equal content still counts as
                // a change. _stateInt is assigned first, so the ExcludeClosedAlarms setter's own
                // rebuild already sees the new state; this setter then rebuilds again. Each
                // rebuild gets a new id and raises its own FilterChangedEvent.
                if (_stateInt != value)
                {
                    _stateInt = value;
                    // Example: an item with Tag 11 gives false, which drops the State NotEquals 11
                    // condition that would contradict State Equals 11. Any other tag, with no
                    // "Closed" state name, gives true.
                    ExcludeClosedAlarms = !(_stateInt.Tag == 11 /*Closed alarm*/|| _stateName.Tag == "Closed");
                    NotifyPropertyChanged("State");
                    UpdateFilter();
                }
            }
        }
        public ComboBoxItem<string> StateName
        {
            get { return _stateName; }
            set
            {
                // Same pattern as State, keyed on the name "Closed", which is sent with Equals.
                if (_stateName != value)
                {
                    _stateName = value;
                    ExcludeClosedAlarms = !(_stateInt.Tag == 11 /*Closed alarm*/|| _stateName.Tag == "Closed");
                    NotifyPropertyChanged("StateName");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        public ComboBoxItem<int> Priority
        {
            get { return _priorityInt; }
            set
            {
                // Sent with Equals on Tag when its ItemString is non-empty. The comparison is by
                // reference, like State.
                if (_priorityInt != value)
                {
                    _priorityInt = value;
                    NotifyPropertyChanged("Priority");
                    UpdateFilter();
                }
            }
        }
        public ComboBoxItem<string> PriorityName
        {
            get { return _priorityName; }
            set
            {
                // Sent with Contains on Tag when the Tag is non-empty.
                if (_priorityName != value)
                {
                    _priorityName = value;
                    NotifyPropertyChanged("PriorityName");
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Typed message text, sent with Contains alongside any selected Message.
        /// </summary>
        public string MessageStr
        {
            get { return _messageStr; }
            set
            {
                if (_messageStr != value)
                {
                    _messageStr = value;
                    NotifyPropertyChanged("MessageStr");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Contains match on Target.CustomTag.
        /// </summary>
        public string Tag
        {
            get { return _tag; }
            set
            {
                if (_tag != value)
                {
                    _tag = value;
                    NotifyPropertyChanged("Tag");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Contains match on Target.VendorName.
        /// </summary>
        public string Vendor
        {
            get { return _vendor; }
            set
            {
                if (_vendor != value)
                {
                    _vendor = value;
                    NotifyPropertyChanged("Vendor");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Contains match on Target.RuleType.
        /// </summary>
        public string Rule
        {
            get { return _rule; }
            set
            {
                if (_rule != value)
                {
                    _rule = value;
                    NotifyPropertyChanged("Rule");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Contains match on Target.ObjectValue.
        /// </summary>
        public string Object
        {
            get { return _object; }
            set
            {
                if (_object != value)
                {
                    _object = value;
                    NotifyPropertyChanged("Object");
                    UpdateFilter();
                }
            }
        }
        /// <summary>
        /// Sent as text with Equals on Target.Timestamp. SetFilter fills it from a saved
        /// timestamp's ToString output.
        /// </summary>
        public string Time
        {
            get { return _time; }
            set
            {
                if (_time != value)
                {
                    _time = value;
                    NotifyPropertyChanged("Time");
                    UpdateFilter();
                }
            }
        }


        #endregion Manager integration


        /// <summary>
        /// Stored without any notification. Caption reads it only when Mode is 2, so set it before
        /// Error(true, ...) raises Caption.
        /// </summary>
        public string ServerName
        {
            get { return _serverName; }
            set
            {
                if (_serverName != value)
                {
                    _serverName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the section.
        /// </summary>
        /// <value>The section.</value>
        public string Section
        {
            // Blank while offline. The Online setter raises Section so the view picks this up.
            get { return Online ? _section : ""; }
            set
            {
                if (_section != value)
                {
                    _section = value;
                    NotifyPropertyChanged("Section");
                }
            }
        }

        public string Caption
        {
            get
            {
                // Example: in error mode with server "S1" and message "down" the caption is "S1 -
                // down". With an active filter it is the filter name, a space and _filterApplied;
                // otherwise it is empty.
                if (Mode == 2)
                {
                    return _serverName + " - " + _errorMessage;
                }
                if (IsReset == false)
                {
                    return _appliedfilterName + " " + _filterApplied;
                }
                return "";
            }
        }

        /// <summary>
        /// Gets or sets the order by.
        /// </summary>
        /// <value>The order by.</value>
        public OrderBy OrderBy
        {
            get { return _orderBy; }
            set
            {
                // The comparison is by reference. Assigning a different OrderBy object rebuilds,
                // but changing Order or Target on the current object does not.
                if (_orderBy != value)
                {
                    _orderBy = value;
                    UpdateFilter();
                }
            }
        }

        #region Filter stuff

        private void UpdateFilter()
        {
            // Each edit produces a filter with a fresh id under the custom-filter name, so after
            // editing a loaded filter the result no longer carries that filter's id or name.
            if (!_disableUpdates)
            {
                _appliedfilterName = StringResources.CustomFilter;
                SetFilter(Guid.NewGuid());
            }
        }

        /// <summary>
        /// Sets the filter.
        /// </summary>
        /// <param name="customFilter">The custom filter.</param>
        public void SetFilter(string filterName, CustomAlarmFilter customFilter, List<ServerId> servers)
        {
            // _disableUpdates makes every setter below skip its rebuild. The finally block clears
            // the flag even when a cast on a condition value throws.
            _disableUpdates = true;

            try
            {
                // Reset the fields in the filter.
                ResetFilterWithoutUpdate();
                // The name is stored after the reset. With a null customFilter the fields end up
                // reset and named, but no filter is built and no FilterChangedEvent is raised.
                _appliedfilterName = filterName;
                if (customFilter != null)
                {
                    if (customFilter.Filter.Conditions != null)
                    {
                        // Conditions are copied back into the matching properties, and targets not
                        // listed here, Message among them, are ignored. A later condition with the
                        // same target overwrites an earlier one; the casts require int values for
                        // State and Priority and string values for StateName and PriorityName.
                        foreach (var condition in customFilter.Filter.Conditions)
                        {
                            switch (condition.Target)
                            {
                                case Target.LocalId:
                                    LocalId = condition.Value.ToString();
                                    break;
                                case Target.Category:
                                    Category = condition.Value.ToString();
                                    break;
                                case Target.CategoryName:
                                    CategoryName = condition.Value.ToString();
                                    break;
                                case Target.Timestamp:
                                    // The timestamp becomes its culture-formatted text, and
                                    // SetFilter(Guid) later sends that text with Equals.
                                    Time = ((DateTime) condition.Value).ToString();
                                    break;
                                case Target.AssignedTo:
                                    Owner = condition.Value as string;
                                    break;
                                case Target.State:
                                    // Each combo case builds a new item whose display text is the
                                    // value's text. The setters compare by reference, so they
                                    // always accept it.
                                    State = new ComboBoxItem<int>(condition.Value.ToString(), (int) condition.Value);
                                    break;
                                case Target.StateName:
                                    StateName = new ComboBoxItem<string>(condition.Value.ToString(), (string) condition.Value);
                                    break;
                                case Target.Priority:
                                    Priority = new ComboBoxItem<int>(condition.Value.ToString(), (int) condition.Value);
                                    break;
                                case Target.PriorityName:
                                    PriorityName = new ComboBoxItem<string>(condition.Value.ToString(), (string) condition.Value);
                                    break;
                                case Target.Source:
                                    // The outcome depends on order: if Source follows ObjectId in
                                    // the conditions, the Source setter clears the object id
                                    // loaded just before.
                                    Source = condition.Value as string;
                                    break;
                                case Target.RuleType:
                                    Rule = condition.Value as string;
                                    break;
                                case Target.ObjectId:
                                    ObjectId = condition.Value as string;
                                    break;
                                case Target.ObjectValue:
                                    Object = condition.Value as string;
                                    break;
                                case Target.Location:
                                    Location = condition.Value as string;
                                    break;
                                case Target.Description:
                                    Description = condition.Value as string;
                                    break;
                                case Target.Type:
                                    Type = condition.Value as string;
                                    break;
                                case Target.CustomTag:
                                    Tag = condition.Value as string;
                                    break;
                                case Target.VendorName:
                                    Vendor = condition.Value as string;
                                    break;
                                case Target.Name:
                                    Alarm = condition.Value as string;
                                    break;
                            }
                        }
                    }
                    // Only the first ordering is taken; any further ones are dropped.
                    if (customFilter.Filter.Orders != null && customFilter.Filter.Orders.Length > 0)
                        OrderBy = customFilter.Filter.Orders[0];

                    // Server ticks follow the list passed in, checked with Contains on ServerId,
                    // and unticked entries stay in Servers. This runs before the rebuild, so the
                    // event carries the new selection.
                    foreach (ServerFilterListData data in _serverFilterList)
                    {
                        data.InFilter = servers.Contains(data.ServerId);
                    }

                    // Builds once, under the saved filter's id rather than a new one.
                    // SetFilter(Guid) does not check _disableUpdates, so it runs while the flag is
                    // still set.
                    SetFilter(customFilter.Id);
                }
            }
            finally
            {
                _disableUpdates = false;
            }
        }

        /// <summary>
        /// Set the filter with a certain id
        /// This will apply the changes to all elements
        /// </summary>
        /// <param name="filterId">filter id</param>
        public void SetFilter(Guid filterId)
        {
            // Every rebuild returns to page 0 first, which raises PageChangedEvent with up false
            // if the view was on a later page.
            FirstPage();
            AlarmFilter filter = new AlarmFilter();

            filter.Conditions = null;
            // Conditions are collected in a fixed order and sent together as one array. An empty
            // field adds nothing, so the defaults send only the closed-state condition.
            List<Condition> conditions = new List<Condition>();
            if (_priorityInt.ItemString != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Priority;
                condition.Operator = Operator.Equals;
                condition.Value = _priorityInt.Tag;
                conditions.Add(condition);
            }    
            if (_priorityName.Tag != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.PriorityName;
                condition.Operator = Operator.Contains;
                condition.Value = _priorityName.Tag;

                conditions.Add(condition);
            }
            if (_category != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Category;
                condition.Operator = Operator.Equals;
                // Only an integer category text adds a condition, and the parsed int is sent.
                int category;
                if (Int32.TryParse(_category, out category))
                {
                    condition.Value = category;
                    conditions.Add(condition);
                }
            }
            if (_categoryNameValue != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.CategoryName;
                condition.Operator = Operator.Contains;
                condition.Value = _categoryNameValue;

                conditions.Add(condition);
            }
            if (_localId != String.Empty)
            {
                int id;
                // The parse only gates the condition; the value sent is the original _localId
                // text.
                if (Int32.TryParse(_localId, out id))
                {
                    Condition condition = new Condition();

                    condition.Target = Target.LocalId;
                    condition.Operator = Operator.Equals;
                    condition.Value = _localId;

                    conditions.Add(condition);
                }
            }
            if (_stateName.Tag != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.StateName;
                condition.Operator = Operator.Equals;
                condition.Value = _stateName.Tag;

                conditions.Add(condition);
            }
            if (_stateInt.ItemString != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.State;
                condition.Operator = Operator.Equals;
                condition.Value = _stateInt.Tag;

                conditions.Add(condition);
            }
            if (_owner != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.AssignedTo;
                condition.Operator = Operator.Contains;
                condition.Value = _owner;
                // Example: Owner "bob" sends Contains "bob". Two double-quote characters send
                // Equals with an empty string, which matches unassigned alarms.
                if (_owner == "\"\"")
                {
                    condition.Value = String.Empty;
                    condition.Operator = Operator.Equals;
                }
                conditions.Add(condition);
            }
            // An object id outranks the source text: with both set, only ObjectId Equals is sent.
            if (_objectId != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.ObjectId;
                condition.Operator = Operator.Equals;
                condition.Value = _objectId;

                conditions.Add(condition);
            }
            else if (_source != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Source;
                condition.Operator = Operator.Contains;
                condition.Value = _source;

                conditions.Add(condition);
            }
            if (_alarm != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Name;
                condition.Operator = Operator.Contains;
                condition.Value = _alarm;

                conditions.Add(condition);
            }
            if (_type != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Type;
                condition.Operator = Operator.Contains;
                condition.Value = _type;

                conditions.Add(condition);
            }
            if (_location != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Location;
                condition.Operator = Operator.Contains;
                condition.Value = _location;

                conditions.Add(condition);
            }
            if (_description != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Description;
                condition.Operator = Operator.Contains;
                condition.Value = _description;

                conditions.Add(condition);
            }
            // A selected message and typed text can both be present, giving one Equals and one
            // Contains condition on Message.
            if (_message.Tag != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Message;
                condition.Operator = Operator.Equals;
                condition.Value = _message.Tag;

                conditions.Add(condition);
            }
            if (_messageStr != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Message;
                condition.Operator = Operator.Contains;
                condition.Value = _messageStr;

                conditions.Add(condition);
            }
            if (_tag != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.CustomTag;
                condition.Operator = Operator.Contains;
                condition.Value = _tag;

                conditions.Add(condition);
            }
            if (_vendor != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.VendorName;
                condition.Operator = Operator.Contains;
                condition.Value = _vendor;

                conditions.Add(condition);
            }
            if (_rule != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.RuleType;
                condition.Operator = Operator.Contains;
                condition.Value = _rule;

                conditions.Add(condition);
            }

            if (_object != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.ObjectValue;
                condition.Operator = Operator.Contains;
                condition.Value = _object;

                conditions.Add(condition);
            }
            if (_time != String.Empty)
            {
                Condition condition = new Condition();

                condition.Target = Target.Timestamp;
                condition.Operator = Operator.Equals;
                condition.Value = _time;

                conditions.Add(condition);
            }
            // Both bounds are strict and use UTC values. Example at UTC+2: from 10:00 and to 12:00
            // local send GreaterThan 08:00 and LessThan 10:00 UTC.
            if (_applyFrom)
            {
                Condition condition = new Condition();

                condition.Target = Target.Timestamp;
                condition.Operator = Operator.GreaterThan;
                condition.Value = _fromDate;

                conditions.Add(condition);
            }

            if (_applyTo)
            {
                Condition condition = new Condition();

                condition.Target = Target.Timestamp;
                condition.Operator = Operator.LessThan;
                condition.Value = _toDate;

                conditions.Add(condition);
            }

            // Added only when both flags are true. Choosing the closed state clears the first
            // flag, so State Equals 11 is never sent together with NotEquals 11 from here.
            if (_excludeClosedAlarms && _enableExcludeClosedAlarms)
            {
                Condition condition = new Condition();

                condition.Target = Target.State;
                condition.Operator = Operator.NotEquals;
                condition.Value = 11 /*Closed alarm*/;

                conditions.Add(condition);
            }
            filter.Conditions = conditions.ToArray();
            // Exactly one ordering is sent: the current _orderBy object.
            filter.Orders = new OrderBy[] {_orderBy};

            // Mode and the clear button are refreshed before the event and Caption after it. The
            // caller has already set _appliedfilterName.
            NotifyPropertyChanged("Mode");
            NotifyPropertyChanged("ClearFilterButtonVisibility");

            // _alarmFilter is replaced before FilterChangedEvent fires, so handlers that read
            // AlarmFilter see the new filter.
            _alarmFilter = new CustomAlarmFilter(filter, filterId, null);
            List<ServerId> serverIdsForFilter = new List<ServerId>();

            // Only ticked servers travel with the event. Unticked ones stay listed in Servers.
            foreach (ServerFilterListData data in _serverFilterList)
                if (data.InFilter)
                    serverIdsForFilter.Add(data.ServerId);

            OnFilterChanged(_alarmFilter, serverIdsForFilter);

            NotifyPropertyChanged("Caption");
        }

        #endregion Filter stuff

        #region lists

        /// <summary>
        /// Both lists come straight from CommonData and include an "any" entry.
        /// </summary>
        private Collection<string> PriorityChoices
        {
            get { return CommonData.PrioritiesWithAny; }
        }

        private Collection<string> StateChoices
        {
            get { return CommonData.StatesWithAny; }
        }

        #endregion lists

        #region Resource Strings

        /// <summary>
        /// Gets the resource STR_RES_ STATE.
        /// </summary>
        /// <value>The resource STR_RES_ STATE.</value>
        public string ResStrState
        {
            // Label getters return resource strings on each read, so they follow the resource
            // culture in effect at that moment.
            get { return StringResources.Filter_StateLevel; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ STATE name.
        /// </summary>
        /// <value>The resource STR_RES_ STATE name.</value>
        public string ResStrStateName
        {
            get { return StringResources.Filter_StateName; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ identifier.
        /// </summary>
        /// <value>The resource STR_RES_ identifier.</value>
        public string ResStrIdentifier
        {
            get { return StringResources.Filter_ID; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ time.
        /// </summary>
        /// <value>The resource STR_RES_ time.</value>
        public string ResStrTime
        {
            get { return StringResources.Filter_Time; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ source.
        /// </summary>
        /// <value>The resource STR_RES_ source.</value>
        public string ResStrSource
        {
            get { return StringResources.Filter_Source; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ NAME.
        /// </summary>
        /// <value>The resource STR_RES_ NAME.</value>
        public string ResStrName
        {
            // The label for the Name field follows the view mode fixed in the constructor: the
            // event label in Event mode, the alarm label otherwise.
            get { return _mode == ModeController.ViewMode.Event ? StringResources.Filter_Event : StringResources.Filter_Alarm; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ owner.
        /// </summary>
        /// <value>The resource STR_RES_ owner.</value>
        public string ResStrOwner
        {
            get { return StringResources.Filter_Owner; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ type.
        /// </summary>
        /// <value>The resource STR_RES_ type.</value>
        public string ResStrType
        {
            get { return StringResources.Filter_Type; }
        }

        public string ResStrServers
        {
            get { return StringResources.Filter_Servers; }
        }
        /// <summary>
        /// Gets the resource STR_RES_ rule.
        /// </summary>
        /// <value>The resource STR_RES_ rule.</value>
        public string ResStrRule
        {
            get { return StringResources.Filter_Rule; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ location.
        /// </summary>
        /// <value>The resource STR_RES_ location.</value>
        public string ResStrLocation
        {
            get { return StringResources.Filter_Location; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ message.
        /// </summary>
        /// <value>The resource STR_RES_ message.</value>
        public string ResStrMessage
        {
            get { return StringResources.Filter_Message; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ tag.
        /// </summary>
        /// <value>The resource STR_RES_ tag.</value>
        public string ResStrTag
        {
            get { return StringResources.Filter_Tag; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ vendor.
        /// </summary>
        /// <value>The resource STR_RES_ vendor.</value>
        public string ResStrVendor
        {
            get { return StringResources.Filter_Vendor; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ object.
        /// </summary>
        /// <value>The resource STR_RES_ object.</value>
        public string ResStrObject
        {
            get { return StringResources.Filter_Object; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ from.
        /// </summary>
        /// <value>The resource STR_RES_ from.</value>
        public string ResStrFrom
        {
            get { return StringResources.Filter_From; }
        }

        /// <summary>
        /// Gets the resource STR_RES_ to.
        /// </summary>
        /// <value>The resource STR_RES_ to.</value>
        public string ResStrTo
        {
            get { return StringResources.Filter_To; }
        }

        /// <summary>
        /// Gets the STR_RES_ MORE_ button.
        /// </summary>
        /// <value>The STR_RES_ MORE_ button.</value>
        public string ResStrNextPage
        {
            // Same text as StrResNextPage below; both return StringResources.NextPage.
            get { return StringResources.NextPage; }
        }

        /// <summary>
        /// Gets the STR_RES_ LESS_ button.
        /// </summary>
        /// <value>The STR_RES_ LESS_ button.</value>
        public string ResStrPreviousPage
        {
            // Same text as StrResPreviousPage below.
            get { return StringResources.PreviousPage; }
        }

        public string ResStrPriority
        {
            get { return StringResources.Filter_PriorityLevel; }
        }

        public string ResStrPriorityName
        {
            get { return StringResources.Filter_PriorityName; }
        }
        public string ResStrCategory
        {
            get { return StringResources.Filter_CategoryLevel; }
        }

        public string ResStrCategoryName
        {
            get { return StringResources.Filter_CategoryName; }
        }

        public string ResStrExcludeClosedAlarms
        {
            get { return StringResources.ExcludeClosedAlarms; }
        }

        /// <summary>
        /// Context-menu and button labels are read straight from the string resources.
        /// </summary>
        public string StrResCtxMenuAcknowlegde
        {
            get { return StringResources.CtxMenuAcknowlegde; }
        }

        public string StrResCtxMenuEdit
        {
            get { return StringResources.CtxMenuEdit; }
        }

        public string StrResCtxMenuDisable
        {
            get { return StringResources.CtxMenuDisable; }
        }

        public string StrResCtxMenuPrint
        {
            get { return StringResources.CtxMenuPrint; }
        }

        public string StrResClearFilter
        {
            get { return StringResources.ClearFilter; }
        }

        public string StrResDisabledButtonToolTip
        {
            get { return StringResources.DisabledButtonToolTip; }
        }

        public string StrResReportButtonToolTip
        {
            get { return StringResources.ReportButtonToolTip; }
        }

        public string StrResReportButton
        {
            get { return StringResources.ReportButtonText; }
        }

        public string StrResNextPage
        {
            get { return StringResources.NextPage; }
        }

        public string StrResPreviousPage
        {
            get { return StringResources.PreviousPage; }
        }

        public string StrResClearFilterToolTip
        {
            get { return StringResources.ClearFilterToolTip; }
        }
        public string StrResFilter
        {
            get { return StringResources.Filter; }
        }
        public string StrResAlarms
        {
            get { return StringResources.Alarms; }
        }
        public string StrResDisableItems
        {
            get { return StringResources.DisableItems; }
        }
        public string StrResFilterItems
        {
            get
            {
                return StringResources.QuickFilters;
            }
        }
        public string StrResServerItems
        {
            get { return StringResources.Servers; }
        }
        public string StrResEvents
        {
            get { return StringResources.Events; }
        }

        /// <summary>
        /// Adjust the length of the section string
        /// </summary>
        public int SectionTextLength
        {
            get
            {
                // Six units per character of the no-alarms text, with a minimum of 64. Example: a
                // text of 8 characters gives 48, raised to 64; 20 characters give 120.
                int len = (StringResources.NoAlarms.Length * 6);
                if (len < 64)
                    len = 64;
                return len;
            }
        }
        #endregion Resource Strings
        #region handling of events

        private void OnPageChanged(int pageNumber, bool up)
        {
            // Raised only when Page actually changes. up is true when the new page number is
            // higher than the old one.
            if (_pageChangedEvent != null)
                _pageChangedEvent(this, new PageChangedArgs(pageNumber,up));
        }

        /// <summary>
        /// Carries the rebuilt filter and the ids of the ticked servers.
        /// </summary>
        private void OnFilterChanged(CustomAlarmFilter filter, List<ServerId> serverInFilter)
        {
            if (_filterChangedEvent != null)
                _filterChangedEvent(this, new FilterChangedArgs(filter, serverInFilter));
        }

        /// <summary>
        /// Carries the current _alarmFilter, which server changes do not rebuild, together with the
        /// given server list.
        /// </summary>
        private void OnServersChanged(List<ServerId> servers)
        {
            if (_serversInFilterChangedEvent != null)
                _serversInFilterChangedEvent(this, new FilterChangedArgs(_alarmFilter, servers));
        }

        public event FilterChangedHandler FilterChangedEvent
        {
            // Handlers are kept in private delegate fields. The On... methods invoke them after a
            // null check, on the calling thread.
            add { _filterChangedEvent += value; }
            remove { _filterChangedEvent -= value; }
        }

        public event ServersInFilterChangedHandler ServersInFilterChangedEvent
        {
            add { _serversInFilterChangedEvent += value; }
            remove { _serversInFilterChangedEvent -= value; }
        }

        public event PageChangedHandler PageChangedEvent
        {
            add { _pageChangedEvent += value; }
            remove { _pageChangedEvent -= value; }
        }
        #endregion handling of events

        #region INotifyPropertyChanged Members
        /// <summary>Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Notifies the properties changed.</summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // Invoked synchronously, so bound views re-read the named property before this method
            // returns.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>Filter changed handler.</summary>
        /// <param name="sender">Sender param.</param>
        /// <param name="args">Event arguments.</param>
        public delegate void FilterChangedHandler(object sender, FilterChangedArgs args);

        /// <summary>Page changed handler.</summary>
        /// <param name="sender">Sender param.</param>
        /// <param name="args">Event arguments.</param>
        public delegate void PageChangedHandler(object sender, PageChangedArgs args);

        /// <summary>Servers in filter changed handler.</summary>
        /// <param name="sender">Sender param.</param>
        /// <param name="args">Event arguments.</param>
        public delegate void ServersInFilterChangedHandler(object sender, FilterChangedArgs args);

        /// <summary>
        /// Backing delegates for the three public events. A null value means no handler is
        /// attached.
        /// </summary>
        private FilterChangedHandler _filterChangedEvent;
        private ServersInFilterChangedHandler _serversInFilterChangedEvent;
        private PageChangedHandler _pageChangedEvent;
    }
}
