/*
 * Picks one of three DataTemplates from a row appearance value, so cell action content can follow
 * the table's row height setting. Because ProvideValue returns the converter itself, it can be
 * declared inline in XAML with its templates set as properties.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.Platform.UI.Controls.Tables.Internal.ColumnTemplates
{
  internal class CellActionsContentTemplateConverter : MarkupExtension, IValueConverter
  {
    public DataTemplate TallTemplate { get; set; }
    public DataTemplate NormalTemplate { get; set; }
    public DataTemplate CompactTemplate { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      return this;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Any value that is not a RowAppearances, including null, yields null. An enum value outside
      // the three handled cases throws.
      if (!(value is VideoOSTable.RowAppearances rowAppearance))
      {
        return null;
      }
      switch (rowAppearance)
      {
        case VideoOSTable.RowAppearances.Tall: return TallTemplate;
        case VideoOSTable.RowAppearances.Normal: return NormalTemplate;
        case VideoOSTable.RowAppearances.Compact: return CompactTemplate;
        default: throw new ArgumentOutOfRangeException(nameof(rowAppearance), rowAppearance, null);
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
