/*
 * Maps a message type to a fixed red or green brush for use in XAML bindings.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    /// <summary>
    /// Converts the message type to a color
    /// </summary>
    public class MessageTypeToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Warning and Error give red, and None and Confirmation give green. Any other
                // value falls through to null. A null value, or one that cannot be unboxed as
                // MessageType, makes the cast throw, and the catch also turns that into null.
                switch ((MessageType)value)
                {
                    case MessageType.Warning:
                    case MessageType.Error:
                        {
                            return Brushes.Red;
                        }
                    case MessageType.None:
                    case MessageType.Confirmation:
                        {
                            return Brushes.Green;
                        }
                }
            }
            catch
            {
                // do nothing.
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one way only; binding back throws.
            throw new NotSupportedException();
        }
    }
}
