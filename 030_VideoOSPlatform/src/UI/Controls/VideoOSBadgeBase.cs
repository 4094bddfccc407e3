using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Resources;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// This is the base class for all VideoOS Badge controls. A badge displays a count.
    /// </summary>
    public abstract class VideoOSBadgeBase : ContentControl
    {
        /// <summary>
        /// DependencyProperty for <see cref="Count"/> property.
        /// </summary>
        public static readonly DependencyProperty CountProperty =
            DependencyProperty.Register(nameof(Count), typeof(int), typeof(VideoOSBadgeBase), new PropertyMetadata(-1));

        /// <summary>
        /// DependencyProperty for <see cref="MaxDisplayCount"/> property.
        /// </summary>
        public static readonly DependencyProperty MaxDisplayCountProperty =
            DependencyProperty.Register(nameof(MaxDisplayCount), typeof(int), typeof(VideoOSBadgeBase), new PropertyMetadata(-1));

        /// <summary>
        /// Gets or sets the count displayed by the badge. A negative value displays no text.
        /// </summary>
        public int Count
        {
            // The default of -1 makes a new badge show no text until a count is assigned.
            get { return (int)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the highest count displayed as is. A negative value means no limit.
        /// </summary>
        public int MaxDisplayCount
        {
            // The default of -1 means every count is shown exactly, with no cap.
            get { return (int)GetValue(MaxDisplayCountProperty); }
            set { SetValue(MaxDisplayCountProperty, value); }
        }

        static VideoOSBadgeBase()
        {
            // A badge only displays a count, so it is left out of keyboard tab navigation.
            IsTabStopProperty.OverrideMetadata(typeof(VideoOSBadgeBase), new FrameworkPropertyMetadata(false));
        }

        internal VideoOSBadgeBase()
        {
        }

        /// <summary>
        /// Creates AutomationPeer (<see cref="UIElement.OnCreateAutomationPeer"/>)
        /// </summary>
        /// <returns></returns>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSBadgeBaseAutomationPeer(this);
        }

        internal static class VideoOSBadgeBaseInternals
        {
            /// <summary>
            /// Takes Count and MaxDisplayCount, in that order, and returns the badge text.
            /// </summary>
            public static IMultiValueConverter BadgeTextConverter { get; } = new LambdaConverter2<int, int>(
                new Func<int, int, object>((count, maxDisplayCount) =>
                {
                    // Any negative count gives empty text, whatever MaxDisplayCount is.
                    if (count < 0)
                    {
                        return string.Empty;
                    }

                    // For example, count 5 with a max of 9 shows "5", and count 9 with a max of 9
                    // also shows "9", because the cap is inclusive.
                    if (maxDisplayCount < 0 || count <= maxDisplayCount)
                    {
                        return count.ToString(CultureInfo.CurrentCulture);
                    }

                    // Count 10 with a max of 9 formats the cap, not the count, into the localized
                    // limit text, so the exact number is hidden.
                    return string.Format(CultureInfo.CurrentCulture, Strings.VideoOSBadge_CountExceededLimitedText, maxDisplayCount);
                }), nameof(BadgeTextConverter));
        }
    }
}
