/*
 * Backs an advanced recognition settings panel with six sliders and one checkbox. Each slider's
 * selectable entries come from the static AdvancedSettingsValues tables, which are built from
 * AllowedConfigurationValues. The typed properties snap any incoming value to an allowed entry
 * before selecting it, and read back by casting the selected entry's Value. Every user change
 * raises SettingChanged, and its flag tells the listener whether validation should run. The
 * stop-above and discard-below handlers also keep the two confidence sliders consistent with each
 * other.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Plugin.Admin.Controls;
using VideoOS.LPR.Plugin.Admin.Wizard;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin.DetailUserControls.RecognitionSettingsTab
{
    /// <summary>
    /// Carries one fact, whether the change requires validation; it is fixed at construction and
    /// cannot be altered afterwards.
    /// </summary>
    internal class SettingsChangedEventArgs : EventArgs
    {
        public SettingsChangedEventArgs(bool validationNeeded)
        {
            ValidationNeeded = validationNeeded;
        }

        public bool ValidationNeeded { get; }
    }

    internal partial class AdvancedSettingsUserControl
    {
        /// <summary>
        /// Initialized with an empty delegate, so the handlers below can call Invoke directly
        /// without a null check, even when nothing has subscribed.
        /// </summary>
        public event EventHandler<SettingsChangedEventArgs> SettingChanged = delegate { };

        public AdvancedSettingsUserControl()
        {
            InitializeComponent();

            // Slider entries are assigned before any handler is attached, so any selection change
            // this triggers is not forwarded as SettingChanged.
            _frameRateSlider.Values = AdvancedSettingsValues.FrameRateSliderValues;
            _maxTimePerFrameSlider.Values = AdvancedSettingsValues.MaxTimePerFrameSliderValues;
            _stopRecognitionAboveSlider.Values = AdvancedSettingsValues.StopRecognitionAboveSliderValues;
            _discardRecognitionsBelowSlider.Values = AdvancedSettingsValues.DiscardRecognitionsBelowSliderValues;
            _maxPlatesSlider.Values = AdvancedSettingsValues.MaxPlatesSliderValues;
            _partialRecognitionAvoidanceSlider.Values = AdvancedSettingsValues.PartialRecognitionAvoidanceSliderValues;

            // Checked and Unchecked share one handler, so toggling in either direction raises the
            // same event.
            _interlacedCheckBox.Checked += _interlacedCheckBox_CheckedChanged;
            _interlacedCheckBox.Unchecked += _interlacedCheckBox_CheckedChanged;

            _frameRateSlider.SelectedValueChanged += _frameRateSlider_OnSelectedValueChanged;
            _maxPlatesSlider.SelectedValueChanged += _maxPlatesSettingsSlider_OnSelectedValueChanged;
            _stopRecognitionAboveSlider.SelectedValueChanged += _stopRecognitionAboveSlider_OnSelectedValueChanged;
            _discardRecognitionsBelowSlider.SelectedValueChanged += _discardRecognitionsBelowSlider_OnSelectedValueChanged;
            _maxTimePerFrameSlider.SelectedValueChanged += _maxTimePerFrameSlider_OnSelectedValueChanged;
            _partialRecognitionAvoidanceSlider.SelectedValueChanged += _partialRecognitionAvoidanceSlider_OnSelectedValueChanged;
        }

        public bool Interlaced
        {
            // IsChecked is a nullable bool, and an indeterminate (null) state reads as false.
            get => _interlacedCheckBox.IsChecked.GetValueOrDefault();
            set => _interlacedCheckBox.IsChecked = value;
        }

        public float FrameRate
        {
            // The cast must match the key type the backing table was built with: float here, and
            // int for MaxPlates and MaxTimePerFrame.
            get => (float)_frameRateSlider.SelectedValue.Value;
            // The raw value is never stored; it is snapped to the nearest allowed entry, so
            // reading the property back returns the snapped value rather than the one assigned.
            set => _frameRateSlider.SelectedValue = AdvancedSettingsValues.GetBestPossibleFrameRateValue(value);
        }

        public int MaxPlates
        {
            get => (int)_maxPlatesSlider.SelectedValue.Value;
            set => _maxPlatesSlider.SelectedValue = AdvancedSettingsValues.GetBestPossibleMaxPlatesValue(value);
        }

        public float StopRecognitionAbove
        {
            get => (float)_stopRecognitionAboveSlider.SelectedValue.Value;
            set => _stopRecognitionAboveSlider.SelectedValue = AdvancedSettingsValues.GetBestPossibleStopRecognitionAboveValue(value);
        }

        public float DiscardRecognitionsBelow
        {
            get => (float)_discardRecognitionsBelowSlider.SelectedValue.Value;
            set => _discardRecognitionsBelowSlider.SelectedValue = AdvancedSettingsValues.GetBestPossibleDiscardRecognitionsBelowValue(value);
        }

        public float PartialRecognitionAvoidance
        {
            get => (float)_partialRecognitionAvoidanceSlider.SelectedValue.Value;
            set => _partialRecognitionAvoidanceSlider.SelectedValue = AdvancedSettingsValues.GetBestPossiblePartialRecognitionAvoidanceValue(value);
        }

        public int MaxTimePerFrame
        {
            get => (int)_maxTimePerFrameSlider.SelectedValue.Value;
            set => _maxTimePerFrameSlider.SelectedValue = AdvancedSettingsValues.GetBestPossibleMaxTimePerFrameValue(value);
        }

        private void _frameRateSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            SettingChanged.Invoke(this, new SettingsChangedEventArgs(false));
        }
        private void _maxTimePerFrameSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            SettingChanged.Invoke(this, new SettingsChangedEventArgs(true));
        }

        private void _maxPlatesSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            SettingChanged.Invoke(this, new SettingsChangedEventArgs(true));
        }

        private void _stopRecognitionAboveSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            // Positions are indexes into each slider's sorted entries. This handler keeps the
            // discard index at or below the stop index. For example, if stop moves to index 2
            // while discard sits at index 4, discard is set to its own entry at index 2. If that
            // assignment raises the discard handler, it finds the indices equal and changes
            // nothing further.
            var stopIndex = _stopRecognitionAboveSlider.Values.IndexOf(_stopRecognitionAboveSlider.SelectedValue);
            var discardIndex = _discardRecognitionsBelowSlider.Values.IndexOf(_discardRecognitionsBelowSlider.SelectedValue);
            if (stopIndex < discardIndex)
            {
                _discardRecognitionsBelowSlider.SelectedValue = _discardRecognitionsBelowSlider.Values[stopIndex];
            }
            SettingChanged.Invoke(this, new SettingsChangedEventArgs(true));
        }

        private void _discardRecognitionsBelowSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            var discardIndex = _discardRecognitionsBelowSlider.Values.IndexOf(_discardRecognitionsBelowSlider.SelectedValue);
            var stopIndex = _stopRecognitionAboveSlider.Values.IndexOf(_stopRecognitionAboveSlider.SelectedValue);
            // This is the mirror of the stop handler. Raising discard above stop pushes stop up to
            // the same index, and stop is never lowered here.
            if (discardIndex > stopIndex)
            {
                _stopRecognitionAboveSlider.SelectedValue = _stopRecognitionAboveSlider.Values[discardIndex];
            }
            SettingChanged.Invoke(this, new SettingsChangedEventArgs(true));
        }


        private void _partialRecognitionAvoidanceSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            SettingChanged.Invoke(this, new SettingsChangedEventArgs(false));
        }
        private void _interlacedCheckBox_CheckedChanged(object sender, RoutedEventArgs e)
        {
                SettingChanged.Invoke(this, new SettingsChangedEventArgs(true));
        }
    }

    /// <summary>
    /// Maps each allowed configuration value to a slider entry that carries a display name. Static
    /// initializers run in textual order, so AllowedConfigurationValues must stay declared before
    /// the tables whose Initialize methods read it.
    /// </summary>
    internal static class AdvancedSettingsValues
    {
        private static readonly AllowedConfigurationValues AllowedConfigurationValues = new AllowedConfigurationValues();

        /// <summary>
        /// Keys are the raw allowed values. ToDictionary throws on a duplicate key, so each
        /// allowed-value list must be free of repeats.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<float, SettingsSliderValue> FrameRates = InitializeFrameRates();
        private static readonly System.Collections.Generic.Dictionary<int, SettingsSliderValue> MaxTimePerFrame = InitializeMaxTimePerFrame();
        private static readonly System.Collections.Generic.Dictionary<int, SettingsSliderValue> MaxPlates = InitializeMaxPlates();
        private static readonly System.Collections.Generic.Dictionary<float, SettingsSliderValue> StopRecognitionAbove = InitializeStopRecognitionAbove();
        private static readonly System.Collections.Generic.Dictionary<float, SettingsSliderValue> DiscardRecognitionsBelow = InitializeDiscardRecognitionsBelow();
        private static readonly System.Collections.Generic.Dictionary<float, SettingsSliderValue> TextHeights = InitializeCharacterHeights();
        private static readonly System.Collections.Generic.Dictionary<float, SettingsSliderValue> PartialRecognitionAvoidance = InitializePartialRecognitionAvoidance();

        /// <summary>
        /// Each call builds a fresh read-only list. Only the stop and discard lists are explicitly
        /// sorted; the others follow the dictionary's enumeration order.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> FrameRateSliderValues => FrameRates.Values.ToList().AsReadOnly();
        public static ReadOnlyCollection<SettingsSliderValue> MaxTimePerFrameSliderValues => MaxTimePerFrame.Values.ToList().AsReadOnly();
        public static ReadOnlyCollection<SettingsSliderValue> MaxPlatesSliderValues => MaxPlates.Values.ToList().AsReadOnly();
        /// <summary>
        /// -1 sorts as 100, the top end, which matches its display name "100". In the discard list,
        /// -1 sorts as 0 and is displayed as "0". This gives both sliders a consistent low-to-high
        /// order for the index comparison in the change handlers.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> StopRecognitionAboveSliderValues => StopRecognitionAbove.Values.OrderBy(slider => slider.Value.Equals(-1f) ? 100f : ((float)slider.Value)).ToList().AsReadOnly();
        public static ReadOnlyCollection<SettingsSliderValue> DiscardRecognitionsBelowSliderValues => DiscardRecognitionsBelow.Values.OrderBy(slider => slider.Value.Equals(-1f) ? 0f : ((float)slider.Value)).ToList().AsReadOnly();
        /// <summary>
        /// The minimum and maximum text-height sliders share one table, so they offer identical
        /// entries.
        /// </summary>
        public static ReadOnlyCollection<SettingsSliderValue> MinTextHeightSliderValues => TextHeights.Values.ToList().AsReadOnly();
        public static ReadOnlyCollection<SettingsSliderValue> MaxTextHeightSliderValues => TextHeights.Values.ToList().AsReadOnly();
        public static ReadOnlyCollection<SettingsSliderValue> PartialRecognitionAvoidanceSliderValues => PartialRecognitionAvoidance.Values.ToList().AsReadOnly();

        public static SettingsSliderValue GetBestPossibleMinTextHeightValue(float value)
        {
            var bestAllowedValue = AllowedConfigurationValues.GetBestPossibleCharacterHeightValue(value);
            return TextHeights[bestAllowedValue];
        }
        public static SettingsSliderValue GetBestPossibleMaxTextHeightValue(float value)
        {
            var bestAllowedValue = AllowedConfigurationValues.GetBestPossibleCharacterHeightValue(value);
            return TextHeights[bestAllowedValue];
        }

        public static SettingsSliderValue GetBestPossibleFrameRateValue(float value)
        {
            // The pattern is to snap the input to an allowed value and then look up its entry. The
            // indexer throws KeyNotFoundException unless the snapped value is one of the keys the
            // table was built from.
            var bestAllowedValue = AllowedConfigurationValues.GetBestPossibleFrameRateValue(value);
            return FrameRates[bestAllowedValue];
        }

        public static SettingsSliderValue GetBestPossibleMaxTimePerFrameValue(int value)
        {
            var bestAllowedValue = AllowedConfigurationValues.GetBestPossibleTimeLimitValue(value);
            return MaxTimePerFrame[bestAllowedValue];
        }

        public static SettingsSliderValue GetBestPossibleMaxPlatesValue(int value)
        {
            var bestAllowedValue = AllowedConfigurationValues.GetBestPossibleMaxPlatesValue(value);
            return MaxPlates[bestAllowedValue];
        }

        public static SettingsSliderValue GetBestPossibleStopRecognitionAboveValue(float value)
        {
            var bestAllowedValue = AllowedConfigurationValues.GetBestPossibleMinConfidenceValue(value);
            return StopRecognitionAbove[bestAllowedValue];
        }
        public static SettingsSliderValue GetBestPossibleDiscardRecognitionsBelowValue(float value)
        {
            var bestAllowedValue = AllowedConfigurationValues.GetBestPossibleRejectConfidenceValue(value);
            return DiscardRecognitionsBelow[bestAllowedValue];
        }

        /// <summary>
        /// Snaps to the nearest allowed value held by the slider entries.
        /// </summary>
        public static SettingsSliderValue GetBestPossiblePartialRecognitionAvoidanceValue(float value)
        {
            // Picks the key with the smallest absolute difference; with keys 0, 0.5 and 1, an
            // input of 0.7 gives distances 0.7, 0.2 and 0.3, so 0.5 is chosen. OrderBy is stable,
            // so a tie goes to the key enumerated first. First throws if the table is empty.
            var bestAllowedValue = PartialRecognitionAvoidance.Keys.OrderBy(key => Math.Abs(key - value)).First();
            return PartialRecognitionAvoidance[bestAllowedValue];
        }

        private static System.Collections.Generic.Dictionary<float, SettingsSliderValue> InitializeCharacterHeights()
        {
            // Display names scale by 100 under the current culture, so 0.25 shows as "25".
            return AllowedConfigurationValues.AllowedCharacterHeights.ToDictionary(value => value, value => new SettingsSliderValue { Value = value, DisplayName = string.Format(System.Globalization.CultureInfo.CurrentCulture, @"{0}", value * 100) });
        }
        private static System.Collections.Generic.Dictionary<float, SettingsSliderValue> InitializeDiscardRecognitionsBelow()
        {
            // The -1 key is shown as "0" instead of being scaled.
            return AllowedConfigurationValues.AllowedRejectConfidence.ToDictionary(value => value, value => new SettingsSliderValue { Value = value, DisplayName = value.Equals(-1f) ? "0" : string.Format(System.Globalization.CultureInfo.CurrentCulture, @"{0}", value * 100) });
        }
        private static System.Collections.Generic.Dictionary<float, SettingsSliderValue> InitializePartialRecognitionAvoidance()
        {
            // Unlike the confidence and height tables, these values are shown unscaled.
            return AllowedConfigurationValues.AllowedPartialRecognitionAvoidance.ToDictionary(value => value, value => new SettingsSliderValue { Value = value, DisplayName = string.Format(System.Globalization.CultureInfo.CurrentCulture, @"{0}", value) });
        }
        private static System.Collections.Generic.Dictionary<float, SettingsSliderValue> InitializeStopRecognitionAbove()
        {
            // The -1 key is shown as "100", the opposite end from its discard counterpart.
            return AllowedConfigurationValues.AllowedMinimumConfidence.ToDictionary(value => value, value => new SettingsSliderValue { Value = value, DisplayName = value.Equals(-1f) ? "100" : string.Format(System.Globalization.CultureInfo.CurrentCulture, @"{0}", value * 100) });
        }

        private static System.Collections.Generic.Dictionary<int, SettingsSliderValue> InitializeMaxPlates()
        {
            // -1 displays the localized unrestricted text, and other counts display as plain
            // integers.
            return AllowedConfigurationValues.AllowedMaxPlates.ToDictionary(value => value, value => new SettingsSliderValue { Value = value, DisplayName = value == -1 ? Strings.AdvancedSettings_Unrestricted : string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}", value) });
        }

        private static System.Collections.Generic.Dictionary<int, SettingsSliderValue> InitializeMaxTimePerFrame()
        {
            // Divides by 1000 for display, so 1500 appears as "1.5", or "1,5" under cultures that
            // use a comma separator.
            return AllowedConfigurationValues.AllowedTimeLimits.ToDictionary(value => value, value => new SettingsSliderValue { Value = value, DisplayName = value == -1 ? Strings.AdvancedSettings_Unrestricted : string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}", (value / 1000d)) });
        }

        private static System.Collections.Generic.Dictionary<float, SettingsSliderValue> InitializeFrameRates()
        {
            // -1f displays the localized unrestricted text, and other rates display unscaled.
            return AllowedConfigurationValues.AllowedFrameRates.ToDictionary(value => value, value => new SettingsSliderValue { Value = value, DisplayName = value.Equals(-1f) ? Strings.AdvancedSettings_Unrestricted : string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}", value) });
        }
    }
}
