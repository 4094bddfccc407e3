/*
 * Shows a TimeSpan as text in a single text box, hosted as its only visual child, and keeps the
 * two in step in both directions. A flag stops each direction from triggering the other, so a
 * typed value does not rewrite the text under the cursor.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Utils.TimePicker
{
    /// <summary>
    /// Edits a time of day as hours, minutes and seconds ("HH:mm:ss") in one text box. <see cref="Time"/>
    /// follows each valid edit and raises <see cref="TimeChanged"/>; Enter raises <see cref="EnterPressed"/>.
    /// </summary>
    public class TimePickerTime : Control
    {
        /// <summary>
        /// A custom TimeSpan format with escaped colons; for example, 9 h 5 min 30 s shows as
        /// "09:05:30". Here hh is the hours component, so whole days are not shown.
        /// </summary>
        private const string TimeFormat = @"hh\:mm\:ss";

        /// <summary>
        /// Binds two-way by default, and every change of the value runs OnTimePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register(
            nameof(Time), typeof(TimeSpan), typeof(TimePickerTime),
            new FrameworkPropertyMetadata(TimeSpan.Zero, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTimePropertyChanged));

        private readonly TextBox _textBox = new TextBox { MinWidth = 60 };
        private bool _updatingText;

        public TimePickerTime()
        {
            _textBox.Text = TimeSpan.Zero.ToString(TimeFormat, CultureInfo.InvariantCulture);
            _textBox.TextChanged += TextBox_TextChanged;
            _textBox.KeyDown += TextBox_KeyDown;
            AddVisualChild(_textBox);
            AddLogicalChild(_textBox);
        }

        public event EventHandler TimeChanged;

        public event EventHandler EnterPressed;

        /// <summary>
        /// The time of day shown, less than one day.
        /// </summary>
        public TimeSpan Time
        {
            get => (TimeSpan)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        /// <summary>
        /// Moves the keyboard focus to the hours and selects them.
        /// </summary>
        public void FocusOnHours()
        {
            _textBox.Focus();
            // The first two characters are the hours in this fixed format.
            _textBox.Select(0, 2);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _textBox;

        protected override Size MeasureOverride(Size constraint)
        {
            // The control's size is the text box's desired size.
            _textBox.Measure(constraint);
            return _textBox.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _textBox.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private static void OnTimePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (TimePickerTime)d;
            // When Time is set from outside, the text is reformatted. When it is set from a typed
            // edit, the text is left as the user typed it.
            if (!picker._updatingText)
            {
                picker._updatingText = true;
                picker._textBox.Text = ((TimeSpan)e.NewValue).ToString(TimeFormat, CultureInfo.InvariantCulture);
                picker._updatingText = false;
            }

            // Raised whether the change came from typing or from outside.
            picker.TimeChanged?.Invoke(picker, EventArgs.Empty);
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_updatingText)
            {
                return;
            }

            // Text that does not parse, such as "12:30" without seconds, leaves Time unchanged. So
            // does a parsed time of a day or more.
            if (TimeSpan.TryParseExact(_textBox.Text, TimeFormat, CultureInfo.InvariantCulture, out var time) && time < TimeSpan.FromDays(1))
            {
                _updatingText = true;
                Time = time;
                _updatingText = false;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                EnterPressed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
