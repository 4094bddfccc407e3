/*
 * Wraps a shared date-and-time picker as this control's content and exposes its value through a
 * DateTime dependency property that binds two-way by default. Each property change is split into a
 * date and a time of day and pushed into the wrapped calendar and time selector. The Goto button
 * recombines them, stores the result and pushes it to the binding source. Goto and Cancel both
 * close an enclosing Popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
	[TemplatePart(Name = "PART_Content", Type = typeof(Control))]
	public class DateTimePicker : ContentControl
	{
		private readonly VideoOS.UI.Common.WPF.Utils.DateTimePicker.DateTimePicker _wrappedDateTimePicker;

		public DateTimePicker()
		{
			var wrappedDateTimePicker = new VideoOS.UI.Common.WPF.Utils.DateTimePicker.DateTimePicker();
			wrappedDateTimePicker.Background = null;
			Content = wrappedDateTimePicker;
			_wrappedDateTimePicker = wrappedDateTimePicker;

			_wrappedDateTimePicker.GotoButton.Click += GotoButton_Click;
			_wrappedDateTimePicker.CancelButton.Click += CancelButton_Click;
		}

		public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register("DateTime", typeof(DateTime), typeof(DateTimePicker),
					new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropertyChanged));

		public DateTime DateTime
		{
			get { return (DateTime)GetValue(DateTimeProperty); }
			set { SetValue(DateTimeProperty, value);}
		}

		private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var dateOnlyPicker = d as DateTimePicker;
			if (dateOnlyPicker != null)
			{
				var dateTime = (DateTime)e.NewValue;

				// A value of 14:30 on some day puts 14:30:00 in the time selector and that day at
				// midnight in the calendar.
				dateOnlyPicker._wrappedDateTimePicker.SelectedTime.Time = dateTime.TimeOfDay;
				dateOnlyPicker._wrappedDateTimePicker.Calendar.SelectedDate = dateTime.Date;
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			TryCloseContainerPopup();
		}

		private void GotoButton_Click(object sender, RoutedEventArgs e)
		{
			TryCloseContainerPopup();

			var dateTime = _wrappedDateTimePicker.Calendar.SelectedDate.Value.Add(_wrappedDateTimePicker.SelectedTime.Time);
			// SetCurrentValue changes the value while keeping any binding in place, which a plain
			// SetValue would replace with a local value.
			SetCurrentValue(DateTimeProperty, dateTime);

			// Manual trigger to update binding source since I use TwoWay
			var bindingExpression = GetBindingExpression(DateTimeProperty);
			if (bindingExpression != null)
			{
				bindingExpression.UpdateSource();
			}
		}

		private void TryCloseContainerPopup()
		{
			// Only a Popup that is this control's logical parent is closed; with any other parent
			// nothing happens.
			var popup = LogicalTreeHelper.GetParent(this) as Popup;
			if (popup != null)
			{
				popup.IsOpen = false;
			}
		}
	}
}
