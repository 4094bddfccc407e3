/*
 * Offers a combo box of preset time intervals plus a custom entry. Choosing the custom entry opens
 * a popup holding a FromToTimePicker, which is built on first use and reused after that. Set
 * stores the picked range and selects no item, which is how a custom interval is marked. Cancel or
 * a click outside closes the popup and restores the earlier item. TimeIntervalBegin and
 * TimeIntervalEnd work out the bounds from the selected item, and CacheState saves or restores the
 * selection together with the custom times.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.LPR.Common.Utils;
using VideoOS.Platform;

// ReSharper disable once CheckNamespace
namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.SelectIntervalComboBoxControl
{
    /// <summary>
    /// Interaction logic for SelectIntervalComboBox.xaml
    /// </summary>
    public partial class SelectIntervalComboBox : UserControl
    {
        /// <summary>
        /// Occurs after DateTimeInterval has been changed
        /// Use get properties to determine new DateTimeInterval
        /// </summary>
        public event EventHandler TimeIntervalChanged = delegate { };

        /// <summary>
        /// The popup's Tag holds the item that was selected before the custom entry, so that the
        /// Closed handler can put it back.
        /// </summary>
        private Popup _fromToTimePickerPopup;
        /// <summary>
        /// MinValue in either custom field means no custom range has been set yet; opening the
        /// popup and pressing Set both test for this.
        /// </summary>
        private DateTime _customFromTime = DateTime.MinValue;
        private DateTime _customToTime = DateTime.MinValue;

        /// <summary>
        /// Constructor
        /// </summary>
        public SelectIntervalComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the popup closes by Cancel or by a click outside, and reselects the earlier
        /// item; it unsubscribes itself because every opening subscribes it again.
        /// </summary>
        private void _fromToTimePickerPopup_Closed(object sender, EventArgs e)
        {
            _timeIntervalComboBox.SelectedItem = _fromToTimePickerPopup.Tag;
            _fromToTimePickerPopup.Closed -= _fromToTimePickerPopup_Closed;
        }

        private void fromToTimePicker_CancelButtonClickedEvent(object sender, EventArgs e)
        {
            _fromToTimePickerPopup.IsOpen = false;
        }

        private void fromToTimePicker_SetButtonClickedEvent(object sender, EventArgs e)
        {
            // The Closed handler is removed before closing so that it does not put back the
            // earlier item over the custom choice.
            _fromToTimePickerPopup.Closed -= _fromToTimePickerPopup_Closed;
            _fromToTimePickerPopup.IsOpen = false;

            _customFromTime = ((FromToTimePicker)_fromToTimePickerPopup.Child).FromTime;
            _customToTime = ((FromToTimePicker)_fromToTimePickerPopup.Child).ToTime;

            // If either time equals MinValue, the control falls back to All and the custom entry's
            // label is reset.
            if (_customFromTime == DateTime.MinValue || _customToTime == DateTime.MinValue)
            {
                _timeIntervalComboBox.SelectedItem = _timeIntervalAll;
                _timeIntervalCustom.Content = ClientStrings.SelectIntervalComboBox_TimeIntervalCustom;
            }
            else
            {
                // Keeps from before to: picking from 10:00 to 08:00 is stored as 08:00 to 10:00.
                if (_customToTime < _customFromTime)
                {
                    var temp = _customFromTime;
                    _customFromTime = _customToTime;
                    _customToTime = temp;
                }
                // A null selection is the custom-interval marker read by
                // UpdateTimeIntervalSelection, TimeIntervalBegin and TimeIntervalEnd; changing the
                // selection here also reruns the selection handler, which updates the shown range.
                _timeIntervalComboBox.SelectedItem = null;
            }

            TimeIntervalChanged(this, new EventArgs());
        }

        private void _timeIntervalComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The text and tooltip are updated only once the control is loaded.
            if (IsLoaded)
                UpdateTimeIntervalSelection();
            if (_timeIntervalComboBox.SelectedItem == _timeIntervalCustom) //must be done after SelectionChanged event is handled
            {
                //Start new calendar in a way allowing full time selection.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() =>
                {
                    // create the pop up
                    if (_fromToTimePickerPopup == null)
                    {
                        // The picker's time zone is read once, when the popup is first built,
                        // because the popup is reused afterwards.
                        FromToTimePicker fromToTimePicker = new FromToTimePicker();
                        fromToTimePicker.TimeZone = ClientControl.Instance.SelectedTimeZoneInfo;
                        fromToTimePicker.SetButtonClickedEvent += fromToTimePicker_SetButtonClickedEvent;
                        fromToTimePicker.CancelButtonClickedEvent += fromToTimePicker_CancelButtonClickedEvent;

                        _fromToTimePickerPopup = new Popup();
                        // With StaysOpen false, a click outside closes the popup and so fires
                        // Closed, which restores the earlier selection.
                        _fromToTimePickerPopup.StaysOpen = false;
                        _fromToTimePickerPopup.Child = fromToTimePicker;
                        _fromToTimePickerPopup.Placement = PlacementMode.Bottom;
                        _fromToTimePickerPopup.PlacementTarget = _timeIntervalComboBox;
                    }

                    // With no stored custom range, the picker is seeded with the last 24 hours
                    // ending now.
                    if (_customFromTime == DateTime.MinValue || _customToTime == DateTime.MinValue)
                    {
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).FromTime = DateTime.Now.AddDays(-1d);
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).ToTime = DateTime.Now;
                    }
                    else
                    {
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).FromTime = _customFromTime;
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).ToTime = _customToTime;
                    }
                    // RemovedItems[0] is the item that was selected before the custom entry; if
                    // there is none, null is restored on close.
                    if (e.RemovedItems != null && e.RemovedItems.Count > 0)
                        _fromToTimePickerPopup.Tag = e.RemovedItems[0];
                    else
                        _fromToTimePickerPopup.Tag = null;
                    _fromToTimePickerPopup.Closed += _fromToTimePickerPopup_Closed;
                    _fromToTimePickerPopup.IsOpen = true;
                }));

            }
            else
            {
                // Preset items raise the event at once, while the custom entry raises it only from
                // Set.
                TimeIntervalChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// A null selection shows the custom range as "date time -&gt; date time" in both the text
        /// block and the tooltip; any other selection clears both.
        /// </summary>
        private void UpdateTimeIntervalSelection()
        {
            if (_timeIntervalComboBox.SelectedItem == null)
            {
                _timeIntervalTextBlock.Text = _customFromTime.ToShortDate() + " " + _customFromTime.ToLongTime() +
                                              " -> " + _customToTime.ToShortDate() + " " + _customToTime.ToLongTime();
                _timeIntervalComboBox.ToolTip = _timeIntervalTextBlock.Text;
            }
            else
            {
                _timeIntervalTextBlock.Text = "";
                _timeIntervalComboBox.ToolTip = null;
            }
        }

        /// <summary>
        /// Get start of timeInterval.
        /// </summary>
        public DateTime TimeIntervalBegin
        {
            get
            {
                // MinValue means no lower bound. This is the result for All and also for the
                // custom entry itself, which matches no branch below.
                var begin = DateTime.MinValue;
                // All
                if (_timeIntervalComboBox.SelectedItem != _timeIntervalAll)
                {
                    var now = DateTime.Now;
                    // Custom
                    if (_timeIntervalComboBox.SelectedItem == null)
                        begin = _customFromTime;
                    // Last Hour
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalLastHour)
                        begin = now.AddHours(-1d);
                    // Last 12 Hour
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalLast12Hour)
                        begin = now.AddHours(-12d);
                    // Today
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalToday)
                        begin = new DateTime(now.Year, now.Month, now.Day);
                    // Yesterday
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalYesterday)
                    {
                        // Yesterday starts at midnight one day back: at 15:30 on the 10th, begin
                        // is 00:00 on the 9th and TimeIntervalEnd gives 00:00 on the 10th.
                        begin = new DateTime(now.Year, now.Month, now.Day);
                        begin = begin.AddDays(-1d);
                    }
                    // Last 7 Days
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalLast7Days)
                    {
                        // Today counts as one of the seven days, so the range starts at midnight
                        // six days back.
                        begin = new DateTime(now.Year, now.Month, now.Day);
                        begin = begin.AddDays(-6d);
                    }
                }
                return begin;
            }
        }

        /// <summary>
        /// Get end of timeInterval.
        /// DateTime.Max = No fixed end
        /// </summary>
        public DateTime TimeIntervalEnd
        {
            get
            {
                // Only Custom and Yesterday have a fixed end; every other selection returns
                // MaxValue.
                var end = DateTime.MaxValue;
                // All
                if (_timeIntervalComboBox.SelectedItem != _timeIntervalAll)
                {
                    var now = DateTime.Now;
                    // Custom
                    if (_timeIntervalComboBox.SelectedItem == null)
                        end = _customToTime;
                    // Yesterday
                    else if (_timeIntervalComboBox.SelectedItem == _timeIntervalYesterday)
                        end = new DateTime(now.Year, now.Month, now.Day);
                }
                return end;
            }
        }

        /// <summary>
        /// Get or Set Cache state of control
        /// In order to cache the timeinterval, CacheState can be retreived and cached - or prevously cached state canbe set again
        /// </summary>
        public CacheState CacheState
        {
            get
            {
                // A custom selection is saved as SelectedIndex -1, because the combo box reports
                // -1 when no item is selected.
                return new CacheState
                {
                    SelectedIndex = _timeIntervalComboBox.SelectedIndex,
                    CustomFromTime = _customFromTime,
                    CustomToTime = _customToTime
                };
            }
            set
            {
                var cache = value;
                if (cache != null)
                {
                    // Setting the index raises SelectionChanged before the custom times are
                    // restored, so UpdateTimeIntervalSelection is called again below once the
                    // fields hold the cached values.
                    _timeIntervalComboBox.SelectedIndex = cache.SelectedIndex;
                    _customFromTime = cache.CustomFromTime;
                    _customToTime = cache.CustomToTime;
                    UpdateTimeIntervalSelection();
                }
            }
        }
    }

    /// <summary>
    /// Class for caching the content of the SelectIntervalComboBox
    /// </summary>
    public class CacheState
    {
        /// <summary>
        /// selected index
        /// </summary>
        public int SelectedIndex { get; set; }
        /// <summary>
        /// custom fromtime
        /// </summary>
        public DateTime CustomFromTime { get; set; }
        /// <summary>
        /// custom totime
        /// </summary>
        public DateTime CustomToTime { get; set; }

        /// <summary>
        /// the index corresponding to all. Use with caution
        /// </summary>
        public static readonly int AllIntervalIndex = 5;
    }
}
