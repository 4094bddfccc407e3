/*
 * A WPF combo box for choosing a time range. Preset items map to begin and end times computed from
 * the local clock, and a custom item opens a popup FromToTimePicker. An applied custom range is
 * held as a null SelectedItem, with its bounds in _customFromTime and _customToTime, and is shown
 * as text and tooltip by UpdateTimeIntervalSelection. Preset changes raise TimeIntervalChanged at
 * once, while the custom item waits for Set or for the previous item to be restored. CacheState
 * copies the index and custom times out, and writes them back to restore the control.
 */
namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem.SelectIntervalComboBoxControl
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Threading;

    using VideoOS.Transact.ClientPlugin.Resources;
    using VideoOS.Transact.ClientPlugin.Utilities;
    using VideoOS.Platform;

    /// <summary>
    /// Interaction logic for SelectIntervalComboBox.xaml
    /// </summary>
    public partial class SelectIntervalComboBox
    {
        #region Private fields

        /// <summary>
        /// Created the first time the custom item is chosen and reused afterwards; its Tag holds
        /// the item to reselect if the popup is dismissed.
        /// </summary>
        private Popup _fromToTimePickerPopup;
        /// <summary>
        /// MinValue means no custom range is set; the Set handler and the popup's initial values
        /// both test for it.
        /// </summary>
        private DateTime _customFromTime = DateTime.MinValue;
        private DateTime _customToTime = DateTime.MinValue;

        #endregion

        /// <summary>
        /// The empty delegate lets the event be raised without a null check.
        /// </summary>
        public event EventHandler TimeIntervalChanged = delegate { };

        /// <summary>
        /// Get the selected start time
        /// </summary>
        public DateTime TimeIntervalBegin
        {
            get
            {
                var beginTime = DateTime.MinValue;
                // All has no lower bound, and TimeIntervalEnd pairs it with MaxValue.
                if (_timeIntervalComboBox.SelectedItem == _timeIntervalAll)
                {
                    return beginTime;
                }

                var now = DateTime.Now;
                // A null selection is an applied custom range.
                if (_timeIntervalComboBox.SelectedItem == null)
                {
                    beginTime = _customFromTime;
                }
                else if (_timeIntervalComboBox.SelectedItem == _timeIntervalLastHour)
                {
                    beginTime = now.AddHours(-1);
                }
                else if (_timeIntervalComboBox.SelectedItem == _timeIntervalLast12Hour)
                {
                    beginTime = now.AddHours(-12);
                }
                else if (_timeIntervalComboBox.SelectedItem == _timeIntervalToday)
                {
                    // Midnight today in local time, e.g. at 14:30 on the 10th the begin is the
                    // 10th at 00:00.
                    beginTime = new DateTime(now.Year, now.Month, now.Day);
                }
                else if (_timeIntervalComboBox.SelectedItem == _timeIntervalYesterday)
                {
                    beginTime = new DateTime(now.Year, now.Month, now.Day);
                    // Yesterday starts at the previous midnight, and TimeIntervalEnd ends it at
                    // midnight today.
                    beginTime = beginTime.AddDays(-1);
                }
                else if (_timeIntervalComboBox.SelectedItem == _timeIntervalLast7Days)
                {
                    beginTime = new DateTime(now.Year, now.Month, now.Day);
                    // Six days back plus today gives seven calendar days, e.g. anytime on the 10th
                    // the begin is the 4th at 00:00.
                    beginTime = beginTime.AddDays(-6);
                }

                // While the custom item itself is selected, no branch matches and MinValue is
                // returned.
                return beginTime;
            }
        }

        /// <summary>
        /// Get the selected end time
        /// </summary>
        public DateTime TimeIntervalEnd
        {
            get
            {
                // Every preset except Yesterday keeps MaxValue, so the range has no upper bound.
                var endTime = DateTime.MaxValue;
                if (_timeIntervalComboBox.SelectedItem == _timeIntervalAll)
                {
                    return endTime;
                }

                var now = DateTime.Now;
                if (_timeIntervalComboBox.SelectedItem == null)
                {
                    endTime = _customToTime;
                }
                else if (_timeIntervalComboBox.SelectedItem == _timeIntervalYesterday)
                {
                    endTime = new DateTime(now.Year, now.Month, now.Day);
                }

                return endTime;
            }
        }

        /// <summary>
        /// The cached state of the SelectIntervalComboBox
        /// </summary>
        public CacheState CacheState
        {
            get
            {
                // A new snapshot on each read; changing it does not affect the control.
                return new CacheState
                {
                    SelectedIndex = _timeIntervalComboBox.SelectedIndex,
                    CustomFromTime = _customFromTime,
                    CustomToTime = _customToTime
                };
            }

            set
            {
                if (value != null)
                {
                    // An index of -1 restores a custom range, because that state is a null
                    // selection.
                    _timeIntervalComboBox.SelectedIndex = value.SelectedIndex;

                    _customFromTime = value.CustomFromTime;
                    _customToTime = value.CustomToTime;
                    // Called again after the times are copied, because the selection handler
                    // triggered by the index change saw the previous custom times.
                    UpdateTimeIntervalSelection();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectIntervalComboBox"/> class.
        /// </summary>
        public SelectIntervalComboBox()
        {
            InitializeComponent();
        }

        #region Private methods

        /// <summary>
        /// Runs when the popup closes without Set, through Cancel or a click outside, since
        /// StaysOpen is false. It reselects the earlier item, whose selection change then raises
        /// TimeIntervalChanged, and unsubscribes so each opening attaches one handler.
        /// </summary>
        private void _fromToTimePickerPopup_Closed(object sender, EventArgs e)
        {
            _timeIntervalComboBox.SelectedItem = _fromToTimePickerPopup.Tag;
            _fromToTimePickerPopup.Closed -= _fromToTimePickerPopup_Closed;
        }

        /// <summary>
        /// FromToTimePicker on Cancel button clicked event handling.
        /// </summary>
        private void fromToTimePicker_CancelButtonClickedEvent(object sender, EventArgs e)
        {
            _fromToTimePickerPopup.IsOpen = false;
        }

        /// <summary>
        /// FromToTimePicker on Set button clicked event handling.
        /// </summary>
        private void fromToTimePicker_SetButtonClickedEvent(object sender, EventArgs e)
        {
            // Detached first so that closing the popup here does not restore the previous
            // selection.
            _fromToTimePickerPopup.Closed -= _fromToTimePickerPopup_Closed;
            _fromToTimePickerPopup.IsOpen = false;
            _customFromTime = ((FromToTimePicker)_fromToTimePickerPopup.Child).FromTime;
            _customToTime = ((FromToTimePicker)_fromToTimePickerPopup.Child).ToTime;

            // If either picker time is MinValue, the control falls back to All and resets the
            // custom item's label.
            if ((_customFromTime == DateTime.MinValue) ||
                (_customToTime == DateTime.MinValue))
            {
                _timeIntervalComboBox.SelectedItem = _timeIntervalAll;
                _timeIntervalCustom.Content = Strings.SelectIntervalComboBox_TimeIntervalCustom;
            }
            else
            {
                // Reversed bounds are swapped, e.g. from 18:00 and to 09:00 become 09:00 to 18:00.
                if (_customToTime < _customFromTime)
                {
                    var dtTemp = _customFromTime;
                    _customFromTime = _customToTime;
                    _customToTime = dtTemp;
                }

                // Clearing the selection marks the custom range as applied; the resulting
                // selection change updates the range text.
                _timeIntervalComboBox.SelectedItem = null;
            }

            TimeIntervalChanged(this, new EventArgs());
        }

        /// <summary>
        /// _timeIntervalComboBox_OnSelectionChanged event handling method
        /// </summary>
        private void _timeIntervalComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            // Before the control is loaded, the range text is left as it is.
            if (IsLoaded)
            {
                UpdateTimeIntervalSelection();
            }

            // Choosing the custom item only opens the picker; the interval event waits for Set or
            // for the restored selection.
            if (_timeIntervalComboBox.SelectedItem == _timeIntervalCustom)
            {
                Action showPopup = () =>
                {
                    // Built once, so the picker's time zone is read from the client's selected
                    // time zone only at creation.
                    if (_fromToTimePickerPopup == null)
                    {
                        var fromToTimePicker = new FromToTimePicker { TimeZone = ClientControl.Instance.SelectedTimeZoneInfo };
                        fromToTimePicker.SetButtonClickedEvent += fromToTimePicker_SetButtonClickedEvent;
                        fromToTimePicker.CancelButtonClickedEvent += fromToTimePicker_CancelButtonClickedEvent;

                        _fromToTimePickerPopup = new Popup
                        {
                            StaysOpen = false,
                            Child = fromToTimePicker,
                            Placement = PlacementMode.Bottom,
                            PlacementTarget = _timeIntervalComboBox
                        };
                    }

                    // Sync changes between TimeIntervalSelectionControl and FromToTimePicker
                    if (_customFromTime != DateTime.MinValue && _customToTime != DateTime.MinValue)
                    {
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).FromTime = _customFromTime;
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).ToTime = _customToTime;
                    }
                    else
                    {
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).FromTime = DateTime.Now.AddDays(-1);
                        ((FromToTimePicker)_fromToTimePickerPopup.Child).ToTime = DateTime.Now;
                    }

                    // Remembers the item selected before the custom item. If nothing was selected,
                    // as with an applied custom range, Tag is null and dismissal keeps that custom
                    // range.
                    if (e.RemovedItems != null && e.RemovedItems.Count > 0)
                        _fromToTimePickerPopup.Tag = e.RemovedItems[0];
                    else
                        _fromToTimePickerPopup.Tag = null;

                    // Subscribed at each opening and removed on every close path, so only one
                    // handler is attached at a time.
                    _fromToTimePickerPopup.Closed += _fromToTimePickerPopup_Closed;
                    _fromToTimePickerPopup.IsOpen = true;
                };

                // Queued on the dispatcher at Send priority, so the popup opens after this
                // selection-change handler returns.
                Dispatcher.BeginInvoke(DispatcherPriority.Send, showPopup);
            }
            else
            {
                TimeIntervalChanged(this, new EventArgs());
            }
        }

        private void UpdateTimeIntervalSelection()
        {
            // A preset is selected, so the custom range text and tooltip are cleared.
            if (_timeIntervalComboBox.SelectedItem != null)
            {
                _timeIntervalTextBlock.Text = "";
                _timeIntervalComboBox.ToolTip = null;
            }
            else
            {
                // With a null selection, the custom range is shown as "date time -> date time" and
                // repeated as the tooltip.
                _timeIntervalTextBlock.Text = DateTimeFormatter.ToShortDate(_customFromTime) + " " + DateTimeFormatter.ToLongTime(_customFromTime) + " -> " +
                                              DateTimeFormatter.ToShortDate(_customToTime) + " " + DateTimeFormatter.ToLongTime(_customToTime);

                _timeIntervalComboBox.ToolTip = _timeIntervalTextBlock.Text;
            }
        }
        #endregion
    }
}
