/*
 * Enables a TextBlock's tooltip only when its text does not fit. On Loaded it measures the text
 * with the block's first typeface, font size and DPI, then compares that width with the block's
 * actual width. Unloaded detaches the behavior, so a later reload does not measure again.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    internal class TooltipBehavior : Behavior<TextBlock>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var textBlock = (TextBlock)sender;
            var formattedText = new FormattedText(
                                            textBlock.Text,
                                            CultureInfo.InvariantCulture,
                                            textBlock.FlowDirection,
                                            textBlock.FontFamily.GetTypefaces().First(),
                                            textBlock.FontSize,
                                            textBlock.Foreground,
                                            VisualTreeHelper.GetDpi(textBlock).PixelsPerDip);

            // For example, text measuring 180 units in a block 150 wide enables the tooltip; at
            // 150 or less it stays off.
            ToolTipService.SetIsEnabled(textBlock, textBlock.ActualWidth < formattedText.Width);
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            Detach();
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }
    }
}
