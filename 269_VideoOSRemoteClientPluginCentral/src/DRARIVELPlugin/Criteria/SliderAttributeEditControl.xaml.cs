/*
 * Edits a single numeric filter value through a range slider whose upper thumb (RangeMax) carries
 * the value. Init reads the bounds and step from the slider filter configuration. It then keeps
 * the slider and the DoubleFilterValue in step both ways: filter changes move RangeMax, and slider
 * range changes write RangeMax back. Close detaches only from the filter value's Changed event.
 */
using System;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria.ViewModels;
using VideoOS.Platform.Search.Controls.Criteria;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Platform;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria
{
    internal partial class SliderAttributeEditControl
    {
        /// <summary>
        /// Minimum, Maximum and StepSize hold no state of their own; each reads and writes the
        /// matching slider property, with StepSize mapped to TickFrequency.
        /// </summary>
        public double Minimum
        {
            get
            {
                return _slider.MinValue;
            }

            set
            {
                _slider.MinValue = value;
            }
        }

        public double Maximum
        {
            get
            {
                return _slider.MaxValue;
            }

            set
            {
                _slider.MaxValue = value;
            }
        }

        public double StepSize
        {
            get
            {
                return _slider.TickFrequency;
            }

            set
            {
                _slider.TickFrequency = value;
            }
        }

        public SliderAttributeEditControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects FilterConfiguration to be a SliderFilterConfiguration and FilterValue a
        /// DoubleFilterValue; any other type throws at the casts. RangeChanged is hooked only after
        /// RangeMax is seeded, so the initial assignment does not reach UpdateAttributeValues.
        /// </summary>
        public override void Init()
        {
            SliderFilterConfiguration filterConfiguration = (SliderFilterConfiguration)FilterConfiguration;
            Minimum = filterConfiguration.Minimum;
            Maximum = filterConfiguration.Maximum;
            StepSize = filterConfiguration.StepSize;
            FilterValue.Changed += FilterValue_Changed;
            _slider.RangeMax = ((DoubleFilterValue)FilterValue).Value;
            _slider.RangeChanged += _slider_RangeChanged;
        }

        public override void Close()
        {
            FilterValue.Changed -= FilterValue_Changed;
        }

        private void FilterValue_Changed(object sender, EventArgs e)
        {
            _slider.RangeMax = ((DoubleFilterValue)FilterValue).Value;
        }

        private void _slider_RangeChanged(object sender, RangeChangedEventArgs e)
        {
            UpdateAttributeValues();
        }

        private void UpdateAttributeValues()
        {
            DoubleFilterValue boolAttribute = (DoubleFilterValue)FilterValue;
            boolAttribute.Value = _slider.RangeMax;
        }
    }
}
