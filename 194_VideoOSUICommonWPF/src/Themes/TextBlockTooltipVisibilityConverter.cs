/*
 * A binding converter that gives Visible only when the bound TooltipSupportTextBlock reports
 * constrained text, and Hidden otherwise. ProvideValue returns the instance itself, so it can be
 * used inline in XAML.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Themes
{
  public class TextBlockTooltipVisibilityConverter : MarkupExtension, IValueConverter
  {
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      if (value == null)
        return Visibility.Hidden;

      // A non-null value of any other type throws InvalidCastException here.
      var textBlock = (TooltipSupportTextBlock)value;

      return textBlock.IsTextConstrained() ? Visibility.Visible : Visibility.Hidden;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
