using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Represents a control that indicates the progress of an operation.
    /// </summary>
    public sealed class VideoOSProgressBar : ProgressBar
    {

        /// <summary>
        /// The theming system is initialised before any instance exists, so the default style key
        /// can resolve to the themed template.
        /// </summary>
        static VideoOSProgressBar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSProgressBar),
                new FrameworkPropertyMetadata(typeof(VideoOSProgressBar)));
            ThemeManager.InitializeThemingSystem();
            // Progress bars are display-only, so they are left out of keyboard tab order by
            // default.
            IsTabStopProperty.OverrideMetadata(typeof(VideoOSProgressBar), new FrameworkPropertyMetadata(false));
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSProgressBarAutomationPeer(this);
        }

        internal static class VideoOSProgressBarInternals
        {
            /// <summary>
            /// Calculates the width of the indeterminate border based on the width of the progressbar.
            /// </summary>
            /// <param name="progressBarWidth"></param>
            /// <returns></returns>
            private static double CalculateIndeterminateBorderWidth(double progressBarWidth) => progressBarWidth / 4;

            /// <summary>
            /// Calculates the width of the indeterminate border based on the width of the progressbar.
            /// </summary>
            public static IMultiValueConverter IndeterminateBorderWidthConverter { get; } =
                new LambdaConverter1<double>(progressBarWidth => CalculateIndeterminateBorderWidth(progressBarWidth), nameof(IndeterminateBorderWidthConverter));

            /// <summary>
            /// Calculates the left margin of the indeterminate border.
            /// </summary>
            public static IMultiValueConverter IndeterminateBorderMarginConverter { get; } =
                new LambdaConverter2<object, double>((animationValue, progressbarWidth) =>
                {
                    // The animated value is expected to be a fraction from 0 to 1. Anything that
                    // is not a double leaves the margin unchanged instead of throwing.
                    if (animationValue is double animationValueDouble)
                    {

                        // The block travels across the space left after its own width. Example:
                        // width 200 and fraction 0.5 give a left margin of 0.5 × (200 − 50) = 75.
                        return new Thickness(animationValueDouble * (progressbarWidth - CalculateIndeterminateBorderWidth(progressbarWidth)),
                            0, 0, 0);
                    }
                    return Binding.DoNothing;
                }, nameof(IndeterminateBorderMarginConverter));
        }
    }
}
