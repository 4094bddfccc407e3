using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.View
{
    /// <summary>
    /// IValueConverter for converting between a parameterized binded InteractionState value and Visibility.
    /// </summary>
    internal class InteractionStateToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Convert method for the converter.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The wanted Type of the conversion.</param>
        /// <param name="parameter">Parameter supplied in XAML, representing a InteractionState state.</param>
        /// <param name="culture">Culture parameter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or parameter returns false.
            if (value == null || parameter == null)
                return false;

            // Both sides are parsed from their string form, so the parameter may be an enum value
            // or a name string from XAML; an unknown name throws ArgumentException.
            var interactionState = (InteractionState)Enum.Parse(typeof(InteractionState), value.ToString());
            var convertParameter = (InteractionState)Enum.Parse(typeof(InteractionState), parameter.ToString());

            // Only an exact match is visible. Anything else is collapsed, so it also takes no
            // layout space.
            if (interactionState == convertParameter)
                return Visibility.Visible;

            return Visibility.Collapsed;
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

            // The parameter is parsed from its string form, as in Convert.
            if (active)
                return (InteractionState)Enum.Parse(typeof(InteractionState), parameter.ToString());

            return InteractionState.None;
        }

        #endregion
    }
}
