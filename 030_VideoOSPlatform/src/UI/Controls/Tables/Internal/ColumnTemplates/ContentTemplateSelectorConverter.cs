/*
 * Converts three bound values into one of six row content templates. It is also its own markup
 * extension, so it can be declared inline in XAML with its template properties set there. The
 * values must come in the order row appearance, selected flag, selection mode; the appearance
 * picks the Tall, Normal or Compact pair, and the other two values pick the selected or deselected
 * member of that pair.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.Platform.UI.Controls.Tables.Internal.ColumnTemplates
{
    internal class ContentTemplateSelectorConverter : MarkupExtension, IMultiValueConverter
    {
        #region  Properties

        public DataTemplate TallSelectedTemplate { get; set; }

        public DataTemplate TallDeselectedTemplate { get; set; }

        public DataTemplate NormalSelectedTemplate { get; set; }

        public DataTemplate NormalDeselectedTemplate { get; set; }

        public DataTemplate CompactSelectedTemplate { get; set; }

        public DataTemplate CompactDeselectedTemplate { get; set; }

        #endregion

        #region  Methods

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            VideoOSTable.RowAppearances rowAppearance;
            bool isSelected;
            VideoOSTable.SelectionModes selectionMode;

            // A missing or wrongly typed value gives null (no template) instead of an exception;
            // values past the third are ignored.
            if (values == null || values.Length < 3 ||
                !(values[0] is VideoOSTable.RowAppearances appearance) ||
                !(values[1] is bool selected) || !(values[2] is VideoOSTable.SelectionModes mode))
            {
                return null;
            }

            rowAppearance = appearance;
            isSelected = selected;
            selectionMode = mode;

            switch (rowAppearance)
            {
                case VideoOSTable.RowAppearances.Tall:
                    // A selection mode of None forces the deselected template, whatever the flag
                    // says. For example, (Tall, true, None) gives TallDeselectedTemplate, while
                    // (Tall, true, any other mode) gives TallSelectedTemplate.
                    return (selectionMode == VideoOSTable.SelectionModes.None)
                        ? TallDeselectedTemplate
                        : (isSelected) ? TallSelectedTemplate : TallDeselectedTemplate;
                case VideoOSTable.RowAppearances.Normal:
                    return (selectionMode == VideoOSTable.SelectionModes.None)
                        ? NormalDeselectedTemplate
                        : (isSelected) ? NormalSelectedTemplate : NormalDeselectedTemplate;
                case VideoOSTable.RowAppearances.Compact:
                    return (selectionMode == VideoOSTable.SelectionModes.None)
                        ? CompactDeselectedTemplate
                        : (isSelected) ? CompactSelectedTemplate : CompactDeselectedTemplate;
                default:
                    // An appearance value outside the three handled cases throws instead of
                    // returning null.
                    throw new ArgumentOutOfRangeException("rowAppearance", rowAppearance, null);
            }
        }

        /// <summary>
        /// Only one-way use is supported; a two-way binding would throw here.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
