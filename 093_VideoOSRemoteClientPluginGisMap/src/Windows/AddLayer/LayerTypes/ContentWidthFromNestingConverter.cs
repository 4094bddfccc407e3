/*
 * Binding converter giving tree item content a width that narrows with the item's depth.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    public class ContentWidthFromNestingConverter : IValueConverter
    {
        /// <summary>
        /// Returns a content width that starts at 234 and shrinks by 19 for each nesting level of the item.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var width = 234;
            // Each step up the Parent chain subtracts 19. An item with no parent gets 215, one
            // with a single parent gets 196, and a value that is not TreeViewItemData gets 234.
            if (value is TreeViewItemData currentData)
            {
                while (width > 10)
                {
                    width -= 19;
                    currentData = currentData.Parent;
                    if (currentData == null)
                    {
                        return width;
                    }
                }
            }
            else
            {
                return width;
            }

            // Reached when the width has fallen to 10 or below while ancestors still remain.
            return 10;

        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
