using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VideoOS.RemoteClient.Plugin.Export.Views
{
    /// <summary>
    /// Wraps the shared date-time picker so it exposes a single bindable DateTime and closes its
    /// parent popup.
    /// </summary>
    public class DateTimePicker : ContentControl
    {
        private readonly VideoOS.UI.Common.WPF.Utils.DateTimePicker.DateTimePicker _wrappedDateTimePicker;
        public DateTimePicker()
        {
            var dateTimePicker = new VideoOS.UI.Common.WPF.Utils.DateTimePicker.DateTimePicker
            {
                // Clear background to remove gray, default background.
                Background = null
            };
            _wrappedDateTimePicker = dateTimePicker;

            Content = dateTimePicker;

            _wrappedDateTimePicker.GotoButton.Click += GotoButton_Click;
            _wrappedDateTimePicker.CancelButton.Click += CancelButton_Click;
        }

        public DateTime DateTime
        {
            get { return (DateTime)this.GetValue(DateTimeProperty); }
            set { this.SetValue(DateTimeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for DateTime.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DateTimeProperty =
            DependencyProperty.Register(nameof(DateTime), 
                typeof(DateTime), 
                typeof(DateTimePicker),
                new FrameworkPropertyMetadata(DateTime.Today, 
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    PropertyChanged));

        /// <summary>
        /// Splits the value in two: the time of day goes to the time selector and the date to the
        /// calendar.
        /// </summary>
        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DateTimePicker dateTimePickerControl)
            {
                var newValue = (DateTime)e.NewValue;
                dateTimePickerControl._wrappedDateTimePicker.SelectedTime.Time = newValue.TimeOfDay;
                dateTimePickerControl._wrappedDateTimePicker.Calendar.SelectedDate = newValue.Date;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            TryCloseContainerPopup();
        }

        private void GotoButton_Click(object sender, RoutedEventArgs e)
        {
            // Must close popup before manual update of binding source because the underlying datetimepicker looses bindings if the popup is closed.
            TryCloseContainerPopup();

            // Assumes the calendar has a selected date. For example, a date of 5 March plus 14:30
            // gives 5 March 14:30.
            var date = _wrappedDateTimePicker.Calendar.SelectedDate.Value.Add(_wrappedDateTimePicker.SelectedTime.Time);
            // SetCurrentValue keeps any binding on the property in place, unlike SetValue.
            SetCurrentValue(DateTimeProperty, date);

            // Manually updating the binding. We don't use the UpdatesWhenChanged trigger due to flickering.
            var dateTimeBinding = GetBindingExpression(DateTimeProperty);
            dateTimeBinding?.UpdateSource();
        }

        private void TryCloseContainerPopup()
        {
            // Closing the popup must be done manually as the DateTime is used without focusing the underlying datetimepicker. 
            if (LogicalTreeHelper.GetParent(this) is Popup container)
            {
                container.IsOpen = false;
            }
        }
    }
}
