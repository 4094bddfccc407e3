/*
 * Measures a TextBlock's text whenever a binding updates it, and sets the FrontPageModel in its
 * data context to enable the status tooltip only when the text is wider than MaxWidth. The handler
 * is hooked on attach and unhooked on detach; TargetUpdated fires only for bindings marked
 * NotifyOnTargetUpdated.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Linq;
using System.Globalization;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Frontpage.Common
{
    /// <summary>
    /// Provides calculation of StatusMessage.Text length and
    /// whether to show StatusMessage tooltip or not.
    /// </summary>
    public class StatusMessageBehavior : Behavior<TextBlock>
    {
        /// <inheritdoc/>
        protected override void OnAttached()
        {
            AssociatedObject.TargetUpdated += AssociatedObject_TargetUpdated;
        }

        private void AssociatedObject_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            var tb = sender as TextBlock;
            if (tb != null)
            {
                var fpm = tb.DataContext as FrontPageModel;
                if (fpm != null)
                {
                    // Width is measured with the family's first typeface and the block's font
                    // size, not with the final layout.
                    var formattedText = new FormattedText(tb.Text,
                        CultureInfo.InvariantCulture,
                        tb.FlowDirection,
                        tb.FontFamily.GetTypefaces().First(),
                        tb.FontSize,
                        tb.Foreground);
                    // With MaxWidth 200 and text measuring 250, the tooltip is enabled; MaxWidth's
                    // default of infinity keeps it off.
                    fpm.IsStatusMessageTooltipEnabled =
                        tb.MaxWidth < formattedText.Width;
                }
            }
        }
        /// <inheritdoc/>
        protected override void OnDetaching()
        {
            // Unhooking here stops the detached TextBlock from still updating the model.
            AssociatedObject.TargetUpdated -= AssociatedObject_TargetUpdated;

            base.OnDetaching();
        }
    }
}
