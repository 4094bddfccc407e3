/*
 * Supplies the small message bar's action-list margins by overriding the base's two internal
 * margin properties with static Thickness values shared by every instance.
 */
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Small variant of MessageBar base
    /// </summary>
    public abstract class VideoOSMessageBarSmallBase : VideoOSMessageBarBase
    {
        /// <summary>
        /// Order is left, top, right, bottom: a 24 left indent with no top gap, the same values as
        /// medium.
        /// </summary>
        private static readonly Thickness _currentInlineActionListMargin = new Thickness(24, 0, 0, 0);
        private static readonly Thickness _currentOnlineActionListMargin = new Thickness(0, 5, 0, 5);

        /// <inheritdoc />
        internal override Thickness InlineActionListMargin => _currentInlineActionListMargin;

        /// <inheritdoc />
        internal override Thickness OwnlineActionListMargin => _currentOnlineActionListMargin;

        internal VideoOSMessageBarSmallBase()
        {
        }
    }
}
