using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.View
{
    /// <summary>
    /// IValueConverter for converting between parameterized binded nullable bool values and the InteractionState.
    /// </summary>
    public class InteractionStateConverter : IValueConverter
    {
        /// <summary>
        /// Convert method for the converter.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The wanted Type of the conversion.</param>
        /// <param name="parameter">Parameter supplied in XAML, representing a InteractionState state.</param>
        /// <param name="culture">Culture parameter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or parameter gives false, so the bound toggle shows unchecked.
            if (value == null | parameter == null)
                return false;

            var interactionState = (InteractionState)value;
            // The parameter may be one InteractionState or an array of them; any other type throws
            // on the cast. Example: an array holding None and the current state gives true.
            var parameters = parameter as InteractionState[] ?? new[] { (InteractionState)parameter };

            return parameters.Contains(interactionState);
        }

        /// <summary>
        /// ConvertBack method for the converter.
        /// </summary>
        /// <param name="parameter">Parameter supplied in XAML, representing a InteractionState state.</param>
        /// <returns>Unless trigger is true, it will always return InteractionState.None.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return InteractionState.None;

            var active = (bool)value;

            // Unchecking always writes None, never the previous state. Checking writes the
            // parameter, which must be a single InteractionState here, not an array.
            if (active)
                return (InteractionState)parameter;

            return InteractionState.None;
        }
    }
}
