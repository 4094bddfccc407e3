using System;
using VideoOS.Platform.Search.AttributeValues;

namespace VideoOS.Platform.Search.Controls.Criteria
{
    /// <summary>
    /// A control to select minimum and maximum values.
    /// </summary>
    /// <example>
    /// <code source="..\Search\Includes\Search_RangeSelectorAttributeEditControl.cs" lang="cs" title="Basic control definition in C#"/>
    /// <code source="..\Search\Includes\Search_RangeSelectorAttributeEditControl.xml" lang="xml" title="Basic control definition in DRARIVEL XML"/>
    /// <para>Use the same instance of the controls for both filling the available search attributes in the serch configuration and for configuring the search
    /// attributes of the configured search. See more about these two uses in <see cref="ISearchConfigurationWindow"/>, <see cref="ISearch"/>, <see cref="ISearchAttribute"/> and <see cref="ISearchAttributeGroup"/>.</para>
    /// </example>
    public class RangeSelectorAttributeEditControl : SearchAttributeEditControl
    {
        /// <summary>
        /// Create an instance of the RangeSelectorAttributeEditControl class.
        /// </summary>
        public RangeSelectorAttributeEditControl()
        {
            // Content holds the RangeSelector, and the RangeSelector property casts Content back,
            // so Content must not be replaced with another control.
            Content = new RangeSelector
                        {
                            MinValue = 0,
                            MaxValue = 100,
                            Margin = new System.Windows.Thickness(5, 30, 5, 0),
                            Height = 30,
                        };
            // The control itself is not a tab stop, so keyboard focus goes to the range selector
            // inside it.
            System.Windows.Input.KeyboardNavigation.SetIsTabStop(this, false);
            RangeSelector.RangeChanged += RangeSelector_RangeChanged;
        }

        private void RangeSelector_RangeChanged(object sender, RangeChangedEventArgs e)
        {
            // Every range change is reported to the search at once; unlike the slider, nothing
            // suppresses changes while a value is being set in code.
            FireChangedEvent();
        }

        /// <inheritdoc />
        public override void Close()
        {
            // Content is cast to RangeSelector, so this check only guards against Content having
            // been cleared before Close.
            if (RangeSelector != null)
            {
                RangeSelector.RangeChanged -= RangeSelector_RangeChanged;
            }
            base.Close();
        }

        /// <summary>
        /// Gets the range selector control.
        /// </summary>
        public RangeSelector RangeSelector => (RangeSelector) Content;

        /// <inheritdoc />
        public override SearchAttributeValue AttributeValue
        {
            // Each read builds a new value object, so changing the returned object does not move
            // the selector.
            get { return new RangeAttributeValue { Low = RangeSelector.RangeMin, High = RangeSelector.RangeMax }; }
            set
            {
                // A null value leaves the current range unchanged rather than resetting it.
                if (value == null) return;

                // Any value other than a RangeAttributeValue throws InvalidCastException here.
                var range = (RangeAttributeValue) value;

                // The selector is assigned only when a bound actually differs, which avoids
                // raising RangeChanged for unchanged values.
                if (Math.Abs(RangeSelector.RangeMax - range.High) > 0)
                {
                    RangeSelector.RangeMax = range.High;
                }
                if (Math.Abs(RangeSelector.RangeMin - range.Low) > 0)
                {
                    RangeSelector.RangeMin = range.Low;
                }
            }
        }
    }
}
