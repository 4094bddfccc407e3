/*
 * Keeps the latitude and longitude text boxes and the distance selector in step with the
 * GeoCoordinatesFilterValue in both directions. User edits are parsed in invariant culture and
 * either update or invalidate the value. Changes made to the value elsewhere come back through the
 * Changed event and rewrite the controls. The _editing flag breaks the loop between the two
 * directions, and Close undoes the subscriptions that Init makes.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using VideoOS.Platform.Search;

namespace VideoOS.MetadataSearch.Plugin.Search.Filters
{
    /// <summary>
    /// UserControl for configuring geo coordinates search filter.
    /// </summary>
    public partial class GeoCoordinatesSearchFilterEditControl : SearchFilterEditControl
    {
        /// <summary>
        /// Casts on every access, so FilterValue must be a GeoCoordinatesFilterValue or the access
        /// throws InvalidCastException.
        /// </summary>
        private GeoCoordinatesFilterValue GeoCoordinatesFilterValue => (GeoCoordinatesFilterValue)FilterValue;
        /// <summary>
        /// True while a user edit is being written to the value, so the Changed event that edit
        /// triggers leaves the controls alone. Typing "12." parses as 12 and sets Latitude; without
        /// this flag, UpdateUI would write "12" back into the box mid-typing.
        /// </summary>
        private bool _editing;

        #region UserControl overrides
        public GeoCoordinatesSearchFilterEditControl()
        {
            InitializeComponent();
        }

        public override void Init()
        {
            // UpdateUI runs before the TextChanged handlers are attached, so filling the boxes
            // from the value does not feed back into it.
            UpdateUI();

            FilterValue.Changed += FilterValue_Changed;
            DistanceSelector.RangeChanged += DistanceSelector_RangeChanged;
            LongitudeTextBox.TextChanged += LongitudeTextBox_TextChanged;
            LatitudeTextBox.TextChanged += LatitudeTextBox_TextChanged;
        }

        public override void Close()
        {
            LatitudeTextBox.TextChanged -= LatitudeTextBox_TextChanged;
            LongitudeTextBox.TextChanged -= LongitudeTextBox_TextChanged;

            DistanceSelector.RangeChanged -= DistanceSelector_RangeChanged;
            FilterValue.Changed -= FilterValue_Changed;
        }
        #endregion

        #region Event handlers
        private void FilterValue_Changed(object sender, EventArgs e)
        {
            UpdateUI();
        }
        #endregion

        #region Private methods
        private void UpdateUI()
        {
            if (_editing)
            {
                return;
            }

            // We don't take care of where clientside code is using this control after search predicate has been built and the filter is thus reset,
            //  we just deal with ourselves.
            var latitude = GeoCoordinatesFilterValue.Latitude;
            // A reset value shows empty boxes rather than 0. An invalidated but not reset value
            // shows the last parsed number if an external change triggers this method.
            LatitudeTextBox.Text = GeoCoordinatesFilterValue.IsReset 
                ? string.Empty 
                : latitude.ToString(CultureInfo.InvariantCulture);

            var longitude = GeoCoordinatesFilterValue.Longitude;
            LongitudeTextBox.Text = GeoCoordinatesFilterValue.IsReset 
                ? string.Empty
                : longitude.ToString(CultureInfo.InvariantCulture);

            DistanceSelector.RangeMax = GeoCoordinatesFilterValue.Distance;
        }

        private void LatitudeTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Edit(() =>
            {
                if (double.TryParse(LatitudeTextBox.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var latitude))
                {
                    GeoCoordinatesFilterValue.Latitude = latitude;
                }
                else
                {
                    // Text that does not parse, such as "-" or an empty box, clears the latitude
                    // flag so IsValid turns false.
                    GeoCoordinatesFilterValue.InvalidateLatitude();
                }
            });
        }

        private void LongitudeTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Edit(() =>
            {
                if (double.TryParse(LongitudeTextBox.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var longitude))
                {
                    GeoCoordinatesFilterValue.Longitude = longitude;
                }
                else
                {
                    GeoCoordinatesFilterValue.InvalidateLongitude();
                }
            });
        }

        private void DistanceSelector_RangeChanged(object sender, VideoOS.Platform.Search.Controls.Criteria.RangeChangedEventArgs e)
        {
            Edit(() => GeoCoordinatesFilterValue.Distance = e.RangeMax);
        }

        /// <summary>
        /// The finally block clears the flag even when the action throws, so later external changes
        /// still update the controls.
        /// </summary>
        private void Edit(System.Action action)
        {
            _editing = true;
            try
            {
                action.Invoke();
            }
            finally
            {
                _editing = false;
            }
        }
        #endregion
    }
}
