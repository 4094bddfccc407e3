/*
 * Numeric up/down control whose text box holds the current value. Each change, whether from the
 * buttons, the arrow keys, typed text or the Value setter, goes through UpdateInternalValue. That
 * method clamps the number to MinValue..MaxValue, rewrites the text and raises ValueChanged. Key
 * presses other than digits, editing keys and arrows are blocked before they reach the text box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client
{
    /// <summary>
    /// Interaction logic for WPFNumericUpDown.xaml
    /// </summary>
    public partial class WPFNumericUpDown : UserControl
    {
        /// <summary>
        /// The minimum and the default start at 0 and the maximum starts at 100. Changing MinValue
        /// or MaxValue does not re-clamp the text already shown.
        /// </summary>
        private int _minValue;
        private int _defaultValue;
        private int _maxValue = 100;

        public event EventHandler ValueChanged;

        public WPFNumericUpDown()
        {
            InitializeComponent();
            textBox.Text = _defaultValue.ToString();
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            var handler = ValueChanged;
            if (handler != null)
                handler(this, e);
        }

        private void Up_Click(object sender, RoutedEventArgs e)
        {
            Increase();
        }

        private void Increase()
        {
            int i;

            // Example: with the text "100" and the maximum at 100, the value becomes 101 and is
            // clamped back to 100. ValueChanged is still raised.
            UpdateInternalValue(ReadValue(out i) ? i + 1 : _defaultValue);
        }

        private void Down_Click(object sender, RoutedEventArgs e)
        {
            Decrease();
        }

        private void Decrease()
        {
            int i;

            UpdateInternalValue(ReadValue(out i) ? i - 1 : _defaultValue);
        }

        /// <summary>
        /// Empty text counts as a valid 0. Text that does not parse returns false, and callers then
        /// use _defaultValue.
        /// </summary>
        private bool ReadValue(out int Value)
        {
            if (string.IsNullOrEmpty(textBox.Text))
            {
                Value = 0;
                return true;
            }
            int result;
            if (int.TryParse(textBox.Text, out result))
            {
                Value = result;
                return true;
            }
            Value = 0;
            return false;
        }

        private bool IsLegalKey(Key key)
        {
            return ((key == Key.D0) ||
                    (key == Key.D1) ||
                    (key == Key.D2) ||
                    (key == Key.D3) ||
                    (key == Key.D4) ||
                    (key == Key.D5) ||
                    (key == Key.D6) ||
                    (key == Key.D7) ||
                    (key == Key.D8) ||
                    (key == Key.D9) ||
                    (key == Key.Delete) ||
                    (key == Key.Left) ||
                    (key == Key.Right) ||
                    (key == Key.Back) ||
                    (key == Key.Up) ||
                    (key == Key.Down));
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking the event handled stops any key outside the allowed set from reaching the
            // text box.
            e.Handled = !IsLegalKey(e.Key);
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Up and Down are acted on at key release, while the key-down filter lets them
            // through.
            if (e.Key == Key.Up)
                Increase();
            if (e.Key == Key.Down)
                Decrease();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            int i;

            UpdateInternalValue(ReadValue(out i) ? i : _defaultValue);
            // Rewriting the text moves the caret, so it is put back at the end, where typing
            // continues.
            textBox.SelectionStart = textBox.Text.Length;
        }

        public int Value
        {
            get
            {
                int result;
                
                // Returns the parsed text without clamping it, and returns the default when the
                // text is not a number.
                return ReadValue(out result) ? result : _defaultValue;
            }
            set
            {
                UpdateInternalValue(value);
            }
        }

        public int MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;
            }
        }

        public int MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
            }
        }

        private int UpdateInternalValue(int value)
        {
            // Clamps to the range. Example: with a range of 0..100, -3 becomes 0 and 250 becomes
            // 100.
            int n = value < _minValue ? _minValue : (value > _maxValue ? _maxValue : value);
            textBox.Text = n.ToString();

            // Raised on every update, including when the number did not change.
            OnValueChanged(EventArgs.Empty);

            return n;
        }
    }
}
