/*
 * Maps a time span in minutes to a slider position from 0 to 17 and back, using two tables built
 * once in the static constructor. The array index must equal the dictionary value for each step,
 * so both tables have to be edited together and kept in the same order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Platform.Client
{
    class TimeSpanSliderValueConvertor : IValueConverter
    {
        #region Static Fields

        internal static Dictionary<int, int> TimeSpanTotalMinutesToPosition;
        internal static int[] PositionToTimeSpanTotalMinutes;

        #endregion

        #region Public Methods and Operators

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A minute count that is not one of the steps throws KeyNotFoundException.
            return TimeSpanTotalMinutesToPosition[(int)value];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The slider position arrives as a double and is truncated, so 4.7 becomes 4 and
            // returns 20 minutes. A position that truncates outside 0 to 17 throws
            // IndexOutOfRangeException. The result is always a step, so Model's setter keeps it
            // unchanged.
            return PositionToTimeSpanTotalMinutes[(int)((double)value)];
        }

        #endregion

        #region Methods

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static TimeSpanSliderValueConvertor()
        {
            TimeSpanTotalMinutesToPosition = new Dictionary<int, int>
            {
                { 1, 0 },
                { 2, 1 },
                { 5, 2 },
                { 10, 3 },
                { 20, 4 },
                { 60, 5 },
                { 2 * 60, 6 },
                { 4 * 60, 7 },
                { 8 * 60, 8 },
                { 12 * 60, 9 },
                { 16 * 60, 10 },
                { 20 * 60, 11 },
                { 24 * 60, 12 },
                { 24 * 60 * 2, 13 },
                { 24 * 60 * 4, 14 },
                { 24 * 60 * 7, 15 },
                { 24 * 60 * 7 * 2, 16 },
                { 24 * 60 * 7 * 4, 17 }
            };
            // Index i is the slider position; for example, position 15 gives 24 * 60 * 7 = 10080
            // minutes, one week.
            PositionToTimeSpanTotalMinutes = new int[] {
                1,
                2,
                5,
                10,
                20,
                60,
                2 * 60,
                4 * 60,
                8 * 60,
                12 * 60,
                16 * 60,
                20 * 60,
                24 * 60,
                24 * 60 * 2,
                24 * 60 * 4,
                24 * 60 * 7,
                24 * 60 * 7 * 2,
                24 * 60 * 7 * 4
            };
        }

        #endregion
    }
}
