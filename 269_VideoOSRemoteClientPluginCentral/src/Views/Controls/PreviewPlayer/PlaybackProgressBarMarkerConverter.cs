using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Common;
using VideoOS.UI.Common.WPF.PlaybackProgressBar;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.PreviewPlayer
{
    /// <summary>
    /// A <see cref="System.Windows.Data.IValueConverter"/> that converts an input value from <c>PreviewPlayerControl</c> into a list of <see cref="PlaybackProgressBarMarker"/>.
    /// </summary>
    internal class PlaybackProgressBarMarkerConverter : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// When implemented in a derived class, returns an object that is provided as the value of the target property for this markup extension.
        /// </summary>
        /// <param name="serviceProvider">A service provider helper that can provide services for the markup extension.</param>
        /// <returns>The object value to set on the property where the extension is applied.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning this instance lets XAML use the converter inline as a markup extension,
            // without declaring it as a resource.
            return this;
        }

        /// <summary>Converts an input value from <c>PreviewPlayerControl</c> into a list of <see cref="PlaybackProgressBarMarker"/>.</summary>
        /// <returns>A list of markers in <see cref="PlaybackProgressBarMarker"/> format.</returns>
        /// <param name="value">An input value that is related to a specific search result.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        public object Convert([CanBeNull] object value, [CanBeNull] Type targetType, [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            var markers = new List<PlaybackProgressBarMarker>();

            // Any other value, including null, yields an empty marker sequence rather than an
            // error.
            if (value is ISearchResultDataWrapper wrapper)
            {
                foreach (EventTriggerTimeInformation item in wrapper.GetEventTriggerTimeInformation())
                {
                    markers.Add(new PlaybackProgressBarMarker(item.TriggerTime, item.Title));
                }
            }

            // Sorted by timestamp so the progress bar gets markers in time order, whatever order
            // the wrapper returns. The sort is stable, so equal timestamps keep the wrapper's
            // order. The result is a deferred sequence, not the list.
            return markers.OrderBy(x => x.Timestamp);
        }

        /// <summary>Not supported</summary>
        public object ConvertBack([CanBeNull] object value, [CanBeNull] Type targetType, [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            // Bindings that use this converter must be one-way.
            throw new NotSupportedException();
        }
    }
}
