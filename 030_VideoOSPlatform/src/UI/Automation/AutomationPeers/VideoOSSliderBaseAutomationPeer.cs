/*
 * Exposes a VideoOS slider to UI Automation through the RangeValue pattern. Each property reads
 * straight from the owning slider, so automation always sees its current minimum, maximum, step
 * sizes and value. Setting a value through automation is allowed only inside the slider's range.
 */
using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSSliderBaseAutomationPeer : VideoOSAutomationPeerBase, IRangeValueProvider
    {
        internal VideoOSSliderBaseAutomationPeer(VideoOSSliderBase owner) : base(owner)
        {
        }

        /// <summary>
        /// The cast holds because the only constructor accepts a VideoOSSliderBase as owner.
        /// </summary>
        private VideoOSSliderBase Slider => (VideoOSSliderBase) Owner;

        #region RangeValueProviderIdentifiers.ValueProperty
        /// <summary>
        /// Both bounds are inclusive: with Minimum 0 and Maximum 10, the values 0 and 10 are
        /// accepted, while 10.5 throws ArgumentOutOfRangeException and the slider is left
        /// unchanged.
        /// </summary>
        public void SetValue(double value)
        {
            if ((value < Slider.Minimum) || (value > Slider.Maximum))
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }
            Slider.Value = value;
        }
        #endregion
        #region IRangeValueProvider
        public double SmallChange => Slider.SmallChange;

        public double LargeChange => Slider.LargeChange;

        public double Value => Slider.Value;

        public double Maximum => Slider.Maximum;

        public double Minimum => Slider.Minimum;

        /// <summary>
        /// A disabled slider is reported as read-only.
        /// </summary>
        public bool IsReadOnly => !Slider.IsEnabled;
        #endregion
        #region AutomationPeerBase overrides
        /// <summary>
        /// Only RangeValue is answered by this peer; every other pattern is left to
        /// VideoOSAutomationPeerBase.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.RangeValue)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }

        #endregion
    }
}
