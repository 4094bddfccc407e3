/*
 * Computes the space left for the first row or column of a Grid, for a multi-binding that caps a
 * size. values[1] chooses the axis. For a RowDefinition, it takes the grid's actual height and
 * subtracts the actual heights of every row between the first and last, and then the last row's
 * MinHeight. Columns work the same way with widths.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.Converters
{
    internal class GridSplitterMaxConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values != null && values.Length > 1)
            {
                RowDefinition row = values[1] as RowDefinition;
                ColumnDefinition col = values[1] as ColumnDefinition;
                if (row != null)
                {
                    Grid p = row.Parent as Grid;
                    if (p != null)
                    {
                        RowDefinitionCollection rows = p.RowDefinitions;
                        if (rows.Count > 2)
                        {
                            // For example, rows 100, 50 and 30 high, with the last row's MinHeight
                            // 20, in a 200-high grid give sum 50 and a result of 200 - 50 - 20 =
                            // 130.
                            double sum = 0;
                            for (int i = 1; i < rows.Count - 1; i++)
                            {
                                sum += rows[i].ActualHeight;
                            }
                            RowDefinition last = rows[rows.Count - 1];
                            return p.ActualHeight - sum - last.MinHeight;
                        }
                    }
                }
                else if (col != null)
                {
                    Grid p = col.Parent as Grid;
                    if (p != null)
                    {
                        ColumnDefinitionCollection cols = p.ColumnDefinitions;
                        if (cols.Count > 2)
                        {
                            double sum = 0;
                            for (int i = 1; i < cols.Count - 1; i++)
                            {
                                sum += cols[i].ActualWidth;
                            }
                            ColumnDefinition last = cols[cols.Count - 1];
                            return p.ActualWidth - sum - last.MinWidth;
                        }
                    }
                }
            }
            // Fewer than two values, a definition with no parent Grid, two or fewer definitions,
            // or any other type gives Double.MaxValue, which means no limit.
            return Double.MaxValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
