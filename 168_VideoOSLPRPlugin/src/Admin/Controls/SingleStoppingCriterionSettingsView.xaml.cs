using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.LPR.Common;

namespace VideoOS.LPR.Plugin.Admin.Controls
{
    /// <summary>
    /// Interaction logic for SingleStoppingCriterionSettingsView.xaml
    /// </summary>
    public partial class StoppingCriterionSettingsUserControl
    {
        /// <summary>
        /// The event starts with an empty delegate, so raising it never needs a null check even
        /// when nobody has subscribed.
        /// </summary>
        private event EventHandler _settingChanged = delegate { };

        public event EventHandler SettingChanged
        {
            add { _settingChanged += value; }
            remove { _settingChanged -= value; }
        }

        /// <summary>
        /// Constructs a new instance of <see cref="StoppingCriterionSettingsUserControl"/>.
        /// </summary>
        public StoppingCriterionSettingsUserControl()
        {
            InitializeComponent();

            // set lists of available values
            _frameRateSettingsSlider.Values = StoppingCriterionSettingValues.FrameRateSettingsSliderValues;
            _maxPlatesSettingsSlider.Values = StoppingCriterionSettingValues.MaxPlatesSettingsSliderValues;
            _minConfidenceSettingsSlider.Values = StoppingCriterionSettingValues.MinConfidenceSettingsSliderValues;
            _rejectConfidenceSettingsSlider.Values = StoppingCriterionSettingValues.RejectConfidenceSettingsSliderValues;
            _timeLimitSettingsSlider.Values = StoppingCriterionSettingValues.TimeLimitSettingsSliderValues;

            // mark changed if any value is changed
            _frameRateSettingsSlider.SelectedValueChanged += _frameRateSettingsSlider_OnSelectedValueChanged;
            _maxPlatesSettingsSlider.SelectedValueChanged += _maxPlatesSettingsSlider_OnSelectedValueChanged;
            _minConfidenceSettingsSlider.SelectedValueChanged += _minConfidenceSettingsSlider_OnSelectedValueChanged;
            _rejectConfidenceSettingsSlider.SelectedValueChanged += _rejectConfidenceSettingsSlider_OnSelectedValueChanged;
            _timeLimitSettingsSlider.SelectedValueChanged += _timeLimitSettingsSlider_OnSelectedValueChanged;
            // Both Checked and Unchecked go to one handler, so any toggle of the checkbox raises
            // SettingChanged.
            _interlacedCheckBox.Checked += _interlacedCheckBox_CheckedChanged;
            _interlacedCheckBox.Unchecked += _interlacedCheckBox_CheckedChanged;
        }

        /// <summary>
        /// Gets or sets whether the stopping criterion should be searching interlaced.
        /// </summary>
        public bool Interlaced
        {
            // A null IsChecked, the indeterminate state, reads as false.
            get { return _interlacedCheckBox.IsChecked.GetValueOrDefault(); }
            set { _interlacedCheckBox.IsChecked = value; }
        }

        /// <summary>
        /// Gets or sets the FrameRate to be searched in.  Value 0 [NO LIMIT] is allowed.
        /// </summary>
        public float FrameRate
        {
            // The getter assumes a value is already selected. If nothing has been assigned,
            // SelectedValue.Value on an empty selection is not guarded here.
            get { return (float)_frameRateSettingsSlider.SelectedValue.Value; }
            // Setting a value snaps it to the nearest allowed step before selecting it, so reading
            // it back may return a different number than was set.
            set { _frameRateSettingsSlider.SelectedValue = StoppingCriterionSettingValues.GetBestPossibleFrameRateValue(value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="MaxPlates"/>. Value 0 [NO LIMIT] is allowed.
        /// </summary>
        public int MaxPlates
        {
            get { return (int)_maxPlatesSettingsSlider.SelectedValue.Value; }
            set { _maxPlatesSettingsSlider.SelectedValue = StoppingCriterionSettingValues.GetBestPossibleMaxPlatesValue(value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="MinConfidence"/>.  Value 0 [NO LIMIT] is allowed.
        /// </summary>
        public float MinConfidence
        {
            get { return (float)_minConfidenceSettingsSlider.SelectedValue.Value; }
            set { _minConfidenceSettingsSlider.SelectedValue = StoppingCriterionSettingValues.GetBestPossibleMinConfidenceValue(value); }
        }

        /// <summary>
        /// Gets ors ets the <see cref="RejectConfidence"/>. Value 0 [NO LIMIT] is allowed.
        /// </summary>
        public float RejectConfidence
        {
            get { return (float)_rejectConfidenceSettingsSlider.SelectedValue.Value; }
            set { _rejectConfidenceSettingsSlider.SelectedValue = StoppingCriterionSettingValues.GetBestPossibleRejectConfidenceValue(value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="TimeLimit"/>.  Value 0 [NO LIMIT] is allowed.
        /// </summary>
        public int TimeLimit
        {
            get { return (int)_timeLimitSettingsSlider.SelectedValue.Value; }
            set { _timeLimitSettingsSlider.SelectedValue = StoppingCriterionSettingValues.GetBestPossibleTimeLimitValue(value); }
        }

        /// <summary>
        /// Occurs whenever the SelectedValue is changed.
        /// </summary>
        private void _frameRateSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            _settingChanged(this, new EventArgs());
        }

        private void _timeLimitSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            _settingChanged(this, new EventArgs());
        }

        private void _maxPlatesSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            _settingChanged(this, new EventArgs());
        }

        private void _minConfidenceSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            // can't let MinConfidence be lower than RejectConfidence
            int minConfidenceIndex = _minConfidenceSettingsSlider.Values.IndexOf(_minConfidenceSettingsSlider.SelectedValue);
            int rejectConfidenceIndex = _rejectConfidenceSettingsSlider.Values.IndexOf(_rejectConfidenceSettingsSlider.SelectedValue);
            // The comparison uses positions in the value lists, not the numbers themselves. This
            // is because both lists place the -1 sentinel by sort order, so index order is the
            // threshold order.
            if (minConfidenceIndex < rejectConfidenceIndex)
            {
                // Lowering acceptance below rejection drags rejection down to the same slider
                // position. This relies on both sliders holding lists of equal length, ordered so
                // that a shared index is a comparable threshold. The set may raise the reject
                // handler, which then finds the indices equal and changes nothing more.
                _rejectConfidenceSettingsSlider.SelectedValue = _rejectConfidenceSettingsSlider.Values[minConfidenceIndex];
            }
            _settingChanged(this, new EventArgs());
        }

        private void _rejectConfidenceSettingsSlider_OnSelectedValueChanged(object sender, EventArgs e)
        {
            // can't let RejectConfidence be higher than MinConfidence
            int rejectConfidenceIndex = _rejectConfidenceSettingsSlider.Values.IndexOf(_rejectConfidenceSettingsSlider.SelectedValue);
            int minConfidenceIndex = _minConfidenceSettingsSlider.Values.IndexOf(_minConfidenceSettingsSlider.SelectedValue);
            if (rejectConfidenceIndex > minConfidenceIndex)
            {
                // Raising rejection above acceptance pushes acceptance up to the same index, which
                // is the mirror of the min-confidence handler. The two handlers keep the rule that
                // the reject index never exceeds the min index.
                _minConfidenceSettingsSlider.SelectedValue = _minConfidenceSettingsSlider.Values[rejectConfidenceIndex];
            }

            _settingChanged(this, new EventArgs());
        }

        private void _interlacedCheckBox_CheckedChanged(object sender, RoutedEventArgs e)
        {
            _settingChanged(this, new EventArgs());
        }
    }
}
