/*
 * Turns a multi-binding of playback session id, height, width and a SmartSearchEntry into a
 * SmartSearchRectangle sized to those dimensions. Any missing, empty, non-positive or wrongly
 * typed input produces null instead of a rectangle.
 */
using System;
using System.Windows;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Data.SequencePreview;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers.ThumbImage;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.Converters
{
    internal class SizeSmartSearchResultConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values == null)
                {
                    return null;
                }

                // At least four values are required; any beyond the fourth are ignored.
                if (values.Length > 3)
                {
                    if (values[0] is Guid)
                    {
                        var playbackSession = (Guid) values[0];
                        // An empty session id counts as no active playback, so nothing is drawn.
                        if (playbackSession != Guid.Empty)
                        {
                            // Height comes before width in the binding order, while Size takes
                            // width first; a non-double value throws InvalidCastException, handled
                            // below.
                            var height = (double) values[1];
                            var width = (double) values[2];

                            // For example, height 0 and width 320 before layout gives null.
                            if (height > 0d && width > 0d)
                            {
                                var size = new Size(width, height);
                                // The as cast yields null for a wrong type instead of throwing.
                                var smartSearchResult = values[3] as SmartSearchEntry;

                                return smartSearchResult != null ? new SmartSearchRectangle(smartSearchResult.SmartSearchResult, size) : null;
                            }
                        }
                    }
                }
            }
            catch (InvalidCastException)
            {
                return null;
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotImplementedException();
        }
    }
}
