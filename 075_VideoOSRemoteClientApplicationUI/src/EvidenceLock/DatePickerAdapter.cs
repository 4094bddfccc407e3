/*
 * Wraps a WPF DatePicker so one non-nullable DateTime can be bound two-way. The picker's
 * SelectedDate follows SelectedDateTime through a one-way binding. When the user picks a date, or
 * focus leaves, the picked date is merged with the current time of day and written back through
 * UpdateSelectedDateTime.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.EvidenceLock
{
    /// <summary>
    /// Adapter for WPF <see cref="DatePicker"/> that uses <see cref="System.DateTime"/> for binding.
    /// </summary>
    public class DatePickerAdapter : Decorator
    {
        /// <summary>
        /// The value defaults to today at midnight, and bindings to it are two-way unless they say
        /// otherwise.
        /// </summary>
        public static readonly DependencyProperty SelectedDateTimeProperty =
            DependencyProperty.Register(nameof(SelectedDateTime),
                typeof(DateTime),
                typeof(DatePickerAdapter),
                new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly DatePicker _datePicker;
        private readonly BindingExpressionBase _bindingExpression;

        public DatePickerAdapter()
        {
            Child = _datePicker = new DatePicker();

            _datePicker.SelectedDateChanged += _datePicker_SelectedDateChanged;

            // The binding is one-way, so the picker never writes a null or time-less value back
            // itself; UpdateSelectedDateTime does that.
            _bindingExpression = _datePicker.SetBinding(DatePicker.SelectedDateProperty,
                new Binding { Source = this, Path = new PropertyPath(SelectedDateTimeProperty), Mode = BindingMode.OneWay });
        }

        public DateTime SelectedDateTime
        {
            get => (DateTime)GetValue(SelectedDateTimeProperty);

            set => SetValue(SelectedDateTimeProperty, value);
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);

            UpdateSelectedDateTime();
        }

        private void _datePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateSelectedDateTime();
        }

        /// <summary>
        /// A null SelectedDate is ignored. Picking the 5th while the value is the 3rd at 14:30
        /// gives the 5th at 14:30.
        /// </summary>
        private void UpdateSelectedDateTime()
        {
            if (_datePicker.SelectedDate is DateTime newDate
                && SelectedDateTime != newDate)
            {
                var date = newDate.Date.Add(SelectedDateTime.TimeOfDay);
                this.SetCurrentValue(SelectedDateTimeProperty, date);

                // If the value was not accepted as set, the picker is refreshed so it shows the
                // value actually kept.
                if (SelectedDateTime != date)
                {
                    _bindingExpression.UpdateTarget();
                }
            }
        }
    }
}
