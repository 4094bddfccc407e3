/*
 * Maps a StatusMessageType to an image for one-way binding. Only Error yields an image, loaded
 * again from embedded resources on every call; None, Warning, null and any other value yield null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.UI.Common.WPF.Frontpage
{
  public class StatusMessageTypeToImageSourceConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value != null)
      {
        // A non-null value of any other type throws an invalid cast exception here.
        switch ((StatusMessageType) value)
        {
          case StatusMessageType.None:
            return null;
          case StatusMessageType.Warning:
            return null;
          case StatusMessageType.Error:
            return Util.LoadImage("Frontpage.resources.Error.png");
        }
      }

      return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
