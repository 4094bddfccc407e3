using System;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.UI.Common.WPF.Toast.Data
{
    /// <summary>
    /// Describes a toast that display text
    /// </summary>
    public class TextToast : ToastBase
    {
        /// <summary>
        /// Gets the icon
        /// </summary>
        public VideoOSIconSourceBase IconSource { get; }

        /// <summary>
        /// Gets the primary text
        /// </summary>
        public string PrimaryText { get; }

        /// <summary>
        /// Gets the secondary text
        /// </summary>
        public string SecondaryText { get; }

        /// <summary>
        /// Gets the count text
        /// </summary>
        public string CountText { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="id">The toast unique id</param>
        /// <param name="duration">The toast duration</param>
        /// <param name="dismissed">The action to execute when the toast is closed by pressing the close button</param>
        /// <param name="activated">The action to execute when the toast is clicked</param>
        /// <param name="expired">The action t execute when the toast has expired</param>
        /// <param name="iconSource">The toast icon</param>
        /// <param name="primaryText">The toast primary text</param>
        /// <param name="secondaryText">The toast secondary text</param>
        /// <param name="countText">The toast count text</param>
        public TextToast(Guid id, TimeSpan duration, Action dismissed, Action activated, Action expired, VideoOSIconSourceBase iconSource,
            string primaryText, string secondaryText, string countText) : base(id, duration, dismissed, activated, expired)
        {
            // All values are stored as given; null texts or a null icon are not checked here.
            IconSource = iconSource;
            PrimaryText = primaryText;
            SecondaryText = secondaryText;
            CountText = countText;
        }
    }
}
