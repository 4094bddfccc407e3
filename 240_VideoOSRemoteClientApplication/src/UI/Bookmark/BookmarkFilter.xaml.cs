/*
 * A bookmark search filter made of a time-interval combo box with presets, a search text box and a
 * user-bookmarks-only checkbox. TimeIntervalBegin and TimeIntervalEnd are recomputed on every read
 * from the current selection and the clock. A null SelectedItem stands for a custom range held in
 * _customFromTime and _customToTime. Picking the custom item opens a popup FromToTimePicker. Set
 * stores the picked range and clears the selection to null. Cancel or clicking away restores the
 * item that was selected before. UpdateTimeIntervalSelection shows the custom range as text
 * whenever the selection is null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.RemoteClient.Application.UI.Bookmark.resources;

namespace VideoOS.RemoteClient.Application.UI.Bookmark
{
    /// <summary>
    /// Interaction logic for BookmarkFilter.xaml
    /// </summary>
    public partial class BookmarkFilter : UserControl
    {
        /// <summary>
        /// Must be TimeZone.Local in standalone client since datetime in the bookmark
        /// are in time zone of the camera in case of multiple time zone support.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            get
            {
                return _timeZone;
            }
            set
            {
                // The custom range text is formatted in this zone, so it is redrawn only when the
                // zone Id actually changes.
                if (_timeZone.Id != value.Id)
                {
                    _timeZone = value;
                    UpdateTimeIntervalSelection();
                }
            }
        }

        public BookmarkFilter()
        {
            InitializeComponent();
        }

        public bool IsEnteringText
        {
            // True only while the search box holds keyboard focus.
            get { return _searchTextBox.IsKeyboardFocused; }
        }
        public DateTime TimeIntervalBegin
        {
            get
            {
                // The "all" item leaves the range unbounded, from MinValue to MaxValue.
                DateTime timeIntervalBegin = DateTime.MinValue;
                if (_timeIntervalComboBox.SelectedItem != _timeIntervalAll)
                {
                    DateTime now = DateTime.Now;
                    if (_timeIntervalComboBox.SelectedItem == null)
                    {
                        // A null selection means a custom range, so the stored custom start is
                        // returned as is.
                        timeIntervalBegin = _customFromTime;
                    }
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalToday)
                    {
                        timeIntervalBegin = new DateTime(now.Year, now.Month, now.Day);
                    }
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalYesterday)
                    {
                        timeIntervalBegin = new DateTime(now.Year, now.Month, now.Day);
                        timeIntervalBegin = timeIntervalBegin.AddDays(-1);
                    }
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalThisWeek)
                    {
                        timeIntervalBegin = new DateTime(now.Year, now.Month, now.Day);
                        // Weeks start on Monday: (DayOfWeek + 6) % 7 is the number of days back to
                        // Monday. Sunday (0) goes back 6 days, and Wednesday (3) goes back 2.
                        timeIntervalBegin = timeIntervalBegin.AddDays(-(((int) now.DayOfWeek + 6) % 7));
                    }
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalLast7Days)
                    {
                        timeIntervalBegin = new DateTime(now.Year, now.Month, now.Day);
                        // Seven days including today: on the 10th the range begins on the 4th at
                        // 00:00.
                        timeIntervalBegin = timeIntervalBegin.AddDays(-6);
                    }
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalLast30Days)
                    {
                        timeIntervalBegin = new DateTime(now.Year, now.Month, now.Day);
                        // Thirty days including today, counted from midnight 29 days back.
                        timeIntervalBegin = timeIntervalBegin.AddDays(-29);
                    }
                }
                return timeIntervalBegin;
            }
        }
        public DateTime TimeIntervalEnd
        {
            get
            {
                // Every preset except yesterday is open-ended at the far end, so bookmarks later
                // than now are still included.
                DateTime timeIntervalEnd = DateTime.MaxValue;
                if (_timeIntervalComboBox.SelectedItem != _timeIntervalAll)
                {
                    DateTime now = DateTime.Now;
                    if (_timeIntervalComboBox.SelectedItem == null)
                    {
                        timeIntervalEnd = _customToTime;
                    }
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalYesterday)
                    {
                        // Yesterday ends exactly at today's midnight.
                        timeIntervalEnd = new DateTime(now.Year, now.Month, now.Day);
                    }
                }
                return timeIntervalEnd;
            }
        }
        public String SearchText
        {
            get
            {
                return _searchTextBox.Text;
            }
            set
            {
                _searchTextBox.Text = value;
            }
        }
        public bool UserBookmarskOnly
        {
            get
            {
                // An unset (indeterminate) checkbox counts as false.
                return _userBookmarksOnlyCheckBox.IsChecked.GetValueOrDefault();
            }
            set
            {
                _userBookmarksOnlyCheckBox.IsChecked = value;
            }
        }
        public int SelectedPeriodIndex
        {
            // When a custom range is active, SelectedItem is null, so this returns -1.
            get { return _timeIntervalComboBox.SelectedIndex; }
            set { _timeIntervalComboBox.SelectedIndex = value; }
        }
        public DateTime CustomFromTime
        {
            get
            {
                return _customFromTime;
            }
            set
            {
                // The displayed text is refreshed only when the value actually changes.
                if (_customFromTime != value)
                {
                    _customFromTime = value;
                    UpdateTimeIntervalSelection();
                }
            }
        }
        public DateTime CustomToTime
        {
            get
            {
                return _customToTime;
            }
            set
            {
                if (_customToTime != value)
                {
                    _customToTime = value;
                    UpdateTimeIntervalSelection();
                }
            }
        }

        #region Methods

        /// <summary>
        /// Resets the filter to "all" but keeps the stored custom range, so opening the custom item
        /// again pre-fills the picker with that range.
        /// </summary>
        public void Clear()
        {
            _timeIntervalComboBox.SelectedItem = _timeIntervalAll;
            _userBookmarksOnlyCheckBox.IsChecked = false;
            _searchTextBox.Text = "";
        }

        #endregion Methods

        #region Private variables

        /// <summary>
        /// Created on the first custom selection and reused after that.
        /// </summary>
        private Popup _fromToTimePickerPopup;

        /// <summary>
        /// MaxValue marks "no custom range set". It is checked when Set is pressed and when the
        /// picker is seeded.
        /// </summary>
        private DateTime _customFromTime = DateTime.MaxValue;
        private DateTime _customToTime = DateTime.MaxValue;
        private TimeZoneInfo _timeZone = TimeZoneInfo.Local;

        #endregion Private variables

        #region Private methods

        /// <summary>
        /// Return is consumed only when a handler is subscribed; otherwise the key keeps its normal
        /// routing.
        /// </summary>
        private void _timeIntervalTextBlock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && EnterKeyPressedEvent != null)
            {
                e.Handled = true;
                EnterKeyPressedEvent.Invoke(this, new EventArgs());
            }
        }

        private void _fromToTimePickerPopup_Closed(object sender, EventArgs e)
        {
            // Runs when the popup closes without Set (Cancel or a click outside) and restores the
            // selection saved in Tag. A null Tag puts the filter back into custom-range mode. The
            // handler is removed because a new subscription is added each time the popup opens.
            _timeIntervalComboBox.SelectedItem = _fromToTimePickerPopup.Tag;
            _fromToTimePickerPopup.Closed -= _fromToTimePickerPopup_Closed;
        }

        private void fromToTimePicker_CancelButtonClickedEvent(object sender, EventArgs e)
        {
            _fromToTimePickerPopup.IsOpen = false;
        }

        private void fromToTimePicker_SetButtonClickedEvent(object sender, EventArgs e)
        {
            // The restore handler is detached before closing, so closing the popup does not
            // overwrite the selection set below.
            _fromToTimePickerPopup.Closed -= _fromToTimePickerPopup_Closed;
            _fromToTimePickerPopup.IsOpen = false;

            _customFromTime = ((FromToTimePicker)_fromToTimePickerPopup.Child).FromTime;
            _customToTime = ((FromToTimePicker)_fromToTimePickerPopup.Child).ToTime;
            // If either date is missing, the filter falls back to "all" and the custom item gets
            // its default label again. The MaxValue sentinels stay stored.
            if (_customFromTime == DateTime.MaxValue || _customToTime == DateTime.MaxValue)
            {
                _timeIntervalComboBox.SelectedItem = _timeIntervalAll;
                _timeIntervalCustom.Content = Strings.BookmarkFilterTimeIntervalCustomText;
            }
            else
            {
                // A reversed range is swapped: from 14:00 to 09:00 becomes 09:00 to 14:00.
                if (_customToTime < _customFromTime)
                {
                    var tmp = _customFromTime;
                    _customFromTime = _customToTime;
                    _customToTime = tmp;
                }
                // Clearing the selection to null marks the custom range as active. The resulting
                // SelectionChanged redraws the range text.
                _timeIntervalComboBox.SelectedItem = null;
            }
        }

        private void _timeIntervalComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The range text is refreshed only after the control has loaded.
            if (IsLoaded)
            {
                UpdateTimeIntervalSelection();
            }
            if (_timeIntervalComboBox.SelectedItem == _timeIntervalCustom)
            {
                // Queued on the dispatcher, so the popup is built and opened after this selection
                // change has finished.
                Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                {
                    if (_fromToTimePickerPopup == null)
                    {
                        FromToTimePicker fromToTimePickerControl = new FromToTimePicker();
                        // The picker's zone is copied only here, when the popup is first created.
                        fromToTimePickerControl.TimeZone = TimeZone;
                        fromToTimePickerControl.SetButtonClickedEvent += new EventHandler(fromToTimePicker_SetButtonClickedEvent);
                        fromToTimePickerControl.CancelButtonClickedEvent += new EventHandler(fromToTimePicker_CancelButtonClickedEvent);

                        _fromToTimePickerPopup = new Popup();
                        // Clicking outside closes the popup, which goes through the Closed handler
                        // and restores the previous selection.
                        _fromToTimePickerPopup.StaysOpen = false;
                        _fromToTimePickerPopup.Child = fromToTimePickerControl;
                        _fromToTimePickerPopup.Placement = PlacementMode.Bottom;
                        _fromToTimePickerPopup.PlacementTarget = _timeIntervalComboBox;
                    }

                    // Without a stored range the picker starts at the current time for both ends;
                    // otherwise it shows the stored range.
                    if (_customFromTime == DateTime.MaxValue || _customToTime == DateTime.MaxValue)
                    {
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).FromTime = DateTime.Now;
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).ToTime = DateTime.Now;
                    }
                    else
                    {
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).FromTime = _customFromTime;
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).ToTime = _customToTime;
                    }
                    if (e.RemovedItems != null && e.RemovedItems.Count > 0)
                    {
                        // The item that was selected before choosing custom is kept so a cancel
                        // can return to it.
                        _fromToTimePickerPopup.Tag = e.RemovedItems[0];
                    }
                    else
                    {
                        _fromToTimePickerPopup.Tag = null;
                    }
                    _fromToTimePickerPopup.Closed += new EventHandler(_fromToTimePickerPopup_Closed);

                    _fromToTimePickerPopup.IsOpen = true;
                }));
            }
        }

        /// <summary>
        /// A preset (non-null selection) clears the range text and tooltip. A custom range shows
        /// "from -&gt; to" in the general "G" format, converted to TimeZone.
        /// </summary>
        private void UpdateTimeIntervalSelection()
        {
            if (_timeIntervalComboBox.SelectedItem != null)
            {
                _timeIntervalTextBlock.Text = "";
                _timeIntervalComboBox.ToolTip = null;
            }
            else
            {
                _timeIntervalTextBlock.Text = DateTimeFormatter.ConvertAndFormat("G", TimeZone, _customFromTime) + " -> " + DateTimeFormatter.ConvertAndFormat("G", TimeZone, _customToTime);
                _timeIntervalComboBox.ToolTip = _timeIntervalTextBlock.Text;
            }
        }

        #endregion Private methods

        #region Events

        public event EventHandler EnterKeyPressedEvent;

        #endregion Events

        #region Dependency properties

        /// <summary>
        /// The width defaults to a single star share of the available space.
        /// </summary>
        public static DependencyProperty SearchFieldAreaWidthProperty =
            DependencyProperty.Register("SearchFieldAreaWidth", typeof(GridLength), typeof(BookmarkFilter),
            new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public GridLength SearchFieldAreaWidth
        {
            get { return (GridLength)GetValue(SearchFieldAreaWidthProperty); }
            set { SetValue(SearchFieldAreaWidthProperty, value); }
        }

        #endregion Dependency properties
    }
}
