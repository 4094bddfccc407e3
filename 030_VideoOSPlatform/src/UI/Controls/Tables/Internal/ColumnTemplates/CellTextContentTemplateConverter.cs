/*
 * Multi-value converter that picks one of six DataTemplates for a table cell's text. The choice is
 * driven by row appearance (Tall, Normal or Compact), whether the row is selected, and the table's
 * selection mode. The class is also a MarkupExtension that returns itself, so one instance
 * configured with its template properties can be declared inline in XAML. Conversion back is not
 * supported and throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.Controls.Tables.Internal.ColumnTemplates
{
    internal class CellTextContentTemplateConverter : MarkupExtension, IMultiValueConverter
    {
        public DataTemplate TallSelectedTemplate
        {
            get; set;
        }

        public DataTemplate TallDeselectedTemplate
        {
            get; set;
        }

        public DataTemplate NormalSelectedTemplate
        {
            get; set;
        }

        public DataTemplate NormalDeselectedTemplate
        {
            get; set;
        }

        public DataTemplate CompactSelectedTemplate
        {
            get; set;
        }

        public DataTemplate CompactDeselectedTemplate
        {
            get; set;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding values are expected in the order RowAppearances, bool selected flag,
            // SelectionModes. A missing value or one of the wrong type returns null instead of
            // throwing.
            if (values == null || values.Length < 3) return null;
            if (!(values[0] is VideoOSTable.RowAppearances)) return null;
            var rowAppearance = (VideoOSTable.RowAppearances)values[0];
            if (!(values[1] is bool)) return null;
            var isSelected = (bool)values[1];
            if (!(values[2] is VideoOSTable.SelectionModes)) return null;
            var selectionMode = (VideoOSTable.SelectionModes)values[2];

            // A selected template is chosen only when selection is possible and the row is
            // selected. For example, Normal with isSelected true and SelectionModes.None still
            // gives NormalDeselectedTemplate.
            switch (rowAppearance)
            {
                case VideoOSTable.RowAppearances.Tall:
                    return selectionMode != VideoOSTable.SelectionModes.None && isSelected ? TallSelectedTemplate : TallDeselectedTemplate;
                case VideoOSTable.RowAppearances.Normal:
                    return selectionMode != VideoOSTable.SelectionModes.None && isSelected ? NormalSelectedTemplate : NormalDeselectedTemplate;
                case VideoOSTable.RowAppearances.Compact:
                    return selectionMode != VideoOSTable.SelectionModes.None && isSelected ? CompactSelectedTemplate : CompactDeselectedTemplate;
                default:
                    // Reached only for a RowAppearances value outside the three named members,
                    // such as an integer cast to the enum.
                    throw new ArgumentOutOfRangeException(nameof(rowAppearance), rowAppearance, null);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
