using System;
using System.Globalization;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header
{
    /// <summary>
    /// Implements a multivalue converter for the properties that determine the visibility of the live event occurred signal
    /// </summary>
    /// <remarks>
    /// LINT declaring the type as public because the parent class is public, and using such a
    /// converter in XAML will fail the build due to not being able to found a constructor/type.
    /// The XAML designer does not permit using internal converters on the properties.
    /// </remarks>
    public class EventOccurredSignalVisibleConverter : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Converts the input values
        /// </summary>
        /// <param name="values">
        /// Array containing the following items in order:
        /// - mode as VideoPlayer.Mode
        /// - headerDropdownProperties as HeaderOptions
        /// - eventOccured as bool
        /// </param>
        /// <returns>
        /// Visibility.Visible if Mode is Live and header dropdown properties has flag ShowEventOccurredSignal and event occured bool is true, otherwise Visibility.Collapsed
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The values must arrive in the documented order and types; an unset or mismatched
            // binding value makes these casts throw.
            var mode = (VideoOS.UI.Common.WPF.VideoPlayer.Mode)values[0];
            var headerDropdownProperties = (HeaderOptions)values[1];
            var eventOccured = (bool)values[2];

            // All three conditions are required: live mode, the ShowLiveEventOccurredSignal flag,
            // and an event having occurred. Any other combination collapses the signal.
            if (mode == VideoOS.UI.Common.WPF.VideoPlayer.Mode.Live && headerDropdownProperties.HasFlag(HeaderOptions.ShowLiveEventOccurredSignal) && eventOccured)
            {
                return System.Windows.Visibility.Visible;
            }

            return System.Windows.Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; a TwoWay binding would throw here.
            throw new NotImplementedException();
        }
    }
}
