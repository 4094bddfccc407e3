#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

#pragma warning disable CS1591

namespace VideoOS.Platform.UI.Controls.Internal
{
    public abstract class TooltipSupportTextBlock : TextBlock
    {
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static TooltipSupportTextBlock()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TooltipSupportTextBlock), new FrameworkPropertyMetadata(typeof(TooltipSupportTextBlock)));
        }

        /// <summary>
        /// Returns true if text is constrained and has to use 3 dots for hidden characters.
        /// </summary>
        /// <returns></returns>
        public bool IsTextConstrained()
        {
            // Measures twice, once with unlimited space for the natural size and once within the
            // current rendered size. Calling MeasureOverride directly does not change DesiredSize.
            var nonConstrainedSize = base.MeasureOverride(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var testSize = base.MeasureOverride(new Size(ActualWidth, ActualHeight));

            if (TextWrapping != TextWrapping.NoWrap && nonConstrainedSize.Height < testSize.Height)
            {
                // Try to avoid using measure override result due approximation error.
                var lineCount = testSize.Height / nonConstrainedSize.Height;
                // Example: a natural size of 200×16 measured at 80×48 gives 3 lines. Since 3×80 =
                // 240 is not less than 200, the text counts as not constrained.
                return lineCount * testSize.Width < nonConstrainedSize.Width;
            }
            return nonConstrainedSize != testSize;
        }
    }
}
