using System;
using System.Globalization;
using System.Windows.Markup;
using VideoOS.RemoteClient.Application.UI.Properties;

namespace VideoOS.RemoteClient.Application.UI.Panels.Views
{
    using System.Windows.Data;
    using VideoOS.UI.Common.Controllers;

    /// <summary>
    /// Converts the state of the outgoing audio connection to a display string.
    /// </summary>
    public class OutgoingAudioConnectionStateToStringConverter : MarkupExtension, IValueConverter
    {
        /// <summary>Gets or sets the display string connecting.</summary>
        /// <value>The display string connecting.</value>
        public string DisplayStringConnecting { get; set; }

        /// <summary>Gets or sets the display string disconnected.</summary>
        /// <value>The display string disconnected.</value>
        public string DisplayStringDisconnected { get; set; }

        /// <summary>Gets or sets the display string connected.</summary>
        /// <value>The display string connected.</value>
        public string DisplayStringConnected { get; set; }

        /// <summary>Gets or sets the display string connection failed.</summary>
        /// <value>The display string connection failed.</value>
        public string DisplayStringConnectionFailed { get; set; }

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or any value that is not an OutgoingAudioConnectionState, such as an unset
            // binding, shows the disconnected text, so the display never goes blank for lack of a
            // state.
            if (!(value is OutgoingAudioConnectionState status))
            {
                return DisplayStringDisconnected;
            }

            // States not listed below fall to the default branch and also show the disconnected
            // text.
            switch (status)
            {
                case OutgoingAudioConnectionState.Connected:
                    return DisplayStringConnected;

                case OutgoingAudioConnectionState.Disconnected:
                    return DisplayStringDisconnected;

                case OutgoingAudioConnectionState.Connecting:
                    return DisplayStringConnecting;
                case OutgoingAudioConnectionState.ConnectFailed:
                    return DisplayStringConnectionFailed;
                default:
                    return DisplayStringDisconnected;
            }
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The text is for display only and cannot be turned back into a state, so only OneWay
            // bindings may use this converter.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The converter itself is returned, so XAML can use it inline with its display strings
            // set as attributes and needs no resource entry.
            return this;
        }
    }
}
