/*
 * Turns a slider position from 0 to 8 into a playback speed label by looking it up in
 * PositionToSpeed. SpeedToPosition holds the same pairs reversed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Platform.Client
{
    class SpeedSliderValueConvertor : IValueConverter
    {
        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double equal to a table key. A fractional position such as
            // 2.5 has no entry, so the lookup throws KeyNotFoundException.
            var pos = PositionToSpeed[(double)value];
            // Exact equality works because the speeds are the literal table values. 0.25 and 0.5
            // get fraction labels; the rest use invariant formatting, so position 0 gives "0.1x"
            // and position 5 gives "4x".
            if (pos == 0.25) { return "1/4x"; }
            else if (pos == 0.50) { return "1/2x"; }
            else
            {
                return pos.ToString(CultureInfo.InvariantCulture) + "x";
            }
        }

        /// <summary>
        /// Only the position-to-text direction is supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static SpeedSliderValueConvertor()
        {
            PositionToSpeed = new Dictionary<double, double>
            {
                { 0, 0.1 },
                { 1, 0.25 },                                                  
                { 2, 0.5 },
                { 3, 1 },
                { 4, 2 },
                { 5, 4 },
                { 6, 8 },
                { 7, 16 },
                { 8, 32 }
            };
            SpeedToPosition = new Dictionary<double, double>
            {
                { 0.1, 0 },
                { 0.25, 1 },                                                  
                { 0.5, 2 },
                { 1, 3 },
                { 2, 4 },
                { 4, 5 },
                { 8, 6 },
                { 16, 7 },
                { 32, 8 }
            };
        }
        #endregion


        #region Static Fields

        internal static Dictionary<double, double> PositionToSpeed;
        internal static Dictionary<double, double> SpeedToPosition;

        #endregion
    }
}
