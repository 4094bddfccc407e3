/*
 * Code-behind for a control combining a calendar with a time picker. It exposes the inner
 * calendar, time picker and two buttons so a host can read and wire them, and adds two brush
 * properties that default to a white background and black border. Initialize seeds the selected
 * date, visible month and optionally the time. Pressing Enter in the time picker clicks the Go-to
 * button, and clearing the calendar's selection restores the date that was removed.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Media;

using VideoOS.UI.Common.WPF.Utils.TimePicker;

namespace VideoOS.UI.Common.WPF.Utils.DateTimePicker
{
    /// <summary>
    /// Interaction logic for DateTimePicker.xaml
    /// </summary>
    public partial class DateTimePicker : UserControl
    {
        public static DependencyProperty DateTimePickerBackgroundProperty = DependencyProperty.Register("DateTimePickerBackground", typeof(Brush), typeof(DateTimePicker),
                                                                                                        new PropertyMetadata(Brushes.White));

        public static DependencyProperty DateTimePickerBorderBrushProperty = DependencyProperty.Register("DateTimePickerBorderBrush", typeof(Brush), typeof(DateTimePicker),
                                                                                                         new PropertyMetadata(Brushes.Black));

        public DateTimePicker()
        {
            InitializeComponent();
            // Focus starts on the hours field, and Enter is forwarded so a typed time can be
            // confirmed without the mouse.
            _timePickerSelectedTime.FocusOnHours();
            _timePickerSelectedTime.EnterPressed += new EventHandler(_timePickerSelectedTime_EnterPressed);
        }

        public Calendar Calendar => _calendar;

        public TimePickerTime SelectedTime => _timePickerSelectedTime;

        public Button CancelButton => _buttonClose;

        public Button GotoButton => _buttonGotoTime;

        public Brush DateTimePickerBackground
        {
            get => (Brush)GetValue(DateTimePickerBackgroundProperty);
            set => SetValue(DateTimePickerBackgroundProperty, value);
        }

        public Brush DateTimePickerBorderBrush
        {
            get => (Brush)GetValue(DateTimePickerBorderBrushProperty);
            set => SetValue(DateTimePickerBorderBrushProperty, value);
        }

        public void Initialize(DateTime selectedDate, DateTime displayDate)
        {
            _calendar.SelectedDate = selectedDate;
            // DisplayDate only chooses which month is visible; it can differ from the selected
            // date.
            _calendar.DisplayDate = displayDate;
        }

        public void Initialize(DateTime selectedDate, DateTime displayDate, TimeSpan selectedTime)
        {
            Initialize(selectedDate, displayDate);
            _timePickerSelectedTime.Time = selectedTime;
        }

        private void _calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_calendar.SelectedDate.HasValue)
            {
                // When a change leaves nothing selected, the removed date is put back, so a chosen
                // date cannot be cleared; setting it re-enters this handler, which then finds a
                // value.
                if (e.RemovedItems.Count > 0)
                {
                    _calendar.SelectedDate = (DateTime)e.RemovedItems[0];
                }
            }
            // Workaround to make sure that default tooltips are hidden. These would otherwise show when hovering over calendar day items if the time picker is displayed where it overlaps the calendar.
            CaptureMouse();
            ReleaseMouseCapture();
        }

        private void _timePickerSelectedTime_EnterPressed(object sender, EventArgs e)
        {
            // Invoking through the automation peer makes the button act as if clicked, so whatever
            // the host attached to its click runs.
            var peer = new ButtonAutomationPeer(GotoButton);
            var invokeProvider = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
            invokeProvider?.Invoke();
        }
    }
}
