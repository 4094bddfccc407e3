/*
 * Content control hosted in a popover's Popup: it carries the appearance and text alignment its
 * style uses, maps the alignment onto HorizontalContentAlignment, and takes over the popup's
 * placement with a callback that offers a position below the target and one above it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace VideoOS.Platform.UI.Controls.Popups
{
    /// <summary>
    /// What a <see cref="VideoOSPopover"/> shows in its popup: the popover's child or text, framed
    /// by its appearance. It places the popup centred below the placement target, or above it when
    /// there is no room below.
    /// </summary>
    internal sealed class PopoverContent : ContentControl
    {
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            nameof(Appearance), typeof(VideoOSPopover.Appearances), typeof(PopoverContent), new PropertyMetadata(VideoOSPopover.Appearances.PrimaryDark));

        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
            nameof(TextAlignment), typeof(VideoOSPopover.TextAlignments), typeof(PopoverContent),
            new PropertyMetadata(VideoOSPopover.TextAlignments.Left, (o, args) => ((PopoverContent)o).OnTextAlignmentChanged()));

        /// <summary>
        /// Gap between the target and the popup, in device-independent units.
        /// </summary>
        private const double TargetDistance = 4;

        static PopoverContent()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopoverContent), new FrameworkPropertyMetadata(typeof(PopoverContent)));
            ThemeManager.InitializeThemingSystem();
        }

        public PopoverContent(Popup popup)
        {
            // The popup passed in is hooked here; WPF uses this callback only when the popup's
            // Placement is Custom.
            popup.CustomPopupPlacementCallback = PlacePopup;
        }

        public VideoOSPopover.Appearances Appearance
        {
            get => (VideoOSPopover.Appearances)GetValue(AppearanceProperty);
            set => SetValue(AppearanceProperty, value);
        }

        public VideoOSPopover.TextAlignments TextAlignment
        {
            get => (VideoOSPopover.TextAlignments)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }

        private void OnTextAlignmentChanged()
        {
            // Any value other than Center or Right, Left included, falls back to left alignment.
            switch (TextAlignment)
            {
                case VideoOSPopover.TextAlignments.Center:
                    HorizontalContentAlignment = HorizontalAlignment.Center;
                    break;
                case VideoOSPopover.TextAlignments.Right:
                    HorizontalContentAlignment = HorizontalAlignment.Right;
                    break;
                default:
                    HorizontalContentAlignment = HorizontalAlignment.Left;
                    break;
            }
        }

        private static CustomPopupPlacement[] PlacePopup(Size popupSize, Size targetSize, Point offset)
        {
            // Centres the popup on the target: a 200-wide target and a 120-wide popup give x = 40,
            // while a wider popup gives a negative x and overhangs both sides.
            var x = (targetSize.Width - popupSize.Width) / 2;
            // WPF tries the placements in order and takes the first that fits on screen, so below
            // the target comes first and above it is the fallback.
            return new[]
            {
                new CustomPopupPlacement(new Point(x, targetSize.Height + TargetDistance), PopupPrimaryAxis.Horizontal),
                new CustomPopupPlacement(new Point(x, -popupSize.Height - TargetDistance), PopupPrimaryAxis.Horizontal)
            };
        }
    }
}
