/*
 * Maps an ordered set of named values onto a slider's whole-number positions, with position i
 * standing for Values[i]. Setting Values resets the range to 0 through Count-1, selects the first
 * entry and refreshes the display. Each later value change updates the text and tooltip, pulls the
 * selection back inside MinAllowedValue and MaxAllowedValue, and raises SelectedValueChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace VideoOS.LPR.Plugin.Admin.Controls
{
    /// <summary>
    /// Interaction logic for SettingSlider.xaml
    /// </summary>
    public partial class SettingSlider : UserControl
    {
        public event EventHandler SelectedValueChanged = delegate { };

        /// <summary>
        /// Starts empty, so reading SelectedValue before Values is set throws.
        /// </summary>
        private ReadOnlyCollection<SettingsSliderValue> _settingsSliderValues = new ReadOnlyCollection<SettingsSliderValue>(new SettingsSliderValue[] {});

        public SettingSlider()
        {
            InitializeComponent();
        }

        public string Label
        {
            get { return _labelTextBox.Text; }
            set { _labelTextBox.Text = value; }
        }

        public string LeftSliderLabel
        {
            get { return _leftSliderLabelTextBox.Text; }
            set
            {
                _leftSliderLabelTextBox.Text = value;
                _leftSliderLabelTextBox.Visibility =
                    string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string RightSliderLabel
        {
            get { return _rightSliderLabelTextBox.Text; }
            set
            {
                _rightSliderLabelTextBox.Text = value;
                _rightSliderLabelTextBox.Visibility =
                    string.IsNullOrWhiteSpace(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string UnitLabel
        {
            get { return _unitLabelTextBlock.Text; }
            set { _unitLabelTextBlock.Text = value; }
        }

        public ReadOnlyCollection<SettingsSliderValue> Values
        {
            get { return _settingsSliderValues; }
            // First throws on an empty collection. The handler is called directly so the text,
            // limits and event apply even when the slider position does not move.
            set
            {
                _settingsSliderValues = value;
                SelectedValue = _settingsSliderValues.First();
                _slider.Minimum = 0;
                _slider.Maximum = _settingsSliderValues.Count - 1;
                _slider_OnValueChanged(null, null);
            }
        }

        public SettingsSliderValue SelectedValue
        {
            // The position is cast to int, which truncates: 1.7 selects Values[1]. Setting a value
            // that is not in Values passes -1 as the position.
            get { return _settingsSliderValues[(int)_slider.Value]; }
            set { _slider.Value = _settingsSliderValues.IndexOf(value); }
        }

        public SettingsSliderValue MinAllowedValue { get; set; }

        public SettingsSliderValue MaxAllowedValue { get; set; }

        private void _slider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (SelectedValue != null)
            {
                _valueTextBlock.Text = SelectedValue.DisplayName;

                // Limits are compared by position, and a limit not present in Values has index -1,
                // so it never triggers. Example: with Low, Medium, High and MinAllowedValue
                // Medium, moving to Low (0 < 1) sets the position back to Medium.
                if (MinAllowedValue != null && _settingsSliderValues.IndexOf(SelectedValue) < _settingsSliderValues.IndexOf(MinAllowedValue))
                {
                    SelectedValue = MinAllowedValue;
                    // Returning skips the text, tooltip and event for the rejected position; the
                    // correction moves the slider, and that value change reruns this handler for
                    // the allowed value.
                    return;
                }

                if (MaxAllowedValue != null && _settingsSliderValues.IndexOf(SelectedValue) > _settingsSliderValues.IndexOf(MaxAllowedValue))
                {
                    SelectedValue = MaxAllowedValue;
                    return;
                }
            }
            else
                _valueTextBlock.Text = string.Empty;

            _slider.AutoTooltip = _valueTextBlock.Text;
            _valueTextBlock.ToolTip = _valueTextBlock.Text;

            SelectedValueChanged(this, new EventArgs());
        }
    }

    /// <summary>
    /// Pairs the text shown for a slider position with the value it stands for. Equality is not
    /// overridden, so IndexOf matches instances by reference.
    /// </summary>
    public class SettingsSliderValue
    {
        public string DisplayName { get; set; }
        public object Value { get; set; }
    }
}
