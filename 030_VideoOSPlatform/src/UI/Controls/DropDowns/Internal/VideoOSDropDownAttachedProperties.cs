/*
 * Declares an inherited attached brush that drop-down content can use for its foreground, with
 * static accessors for setting and reading it on any element.
 */
using System.Windows;
using System.Windows.Media;

namespace VideoOS.Platform.UI.Controls.DropDowns.Internal
{
    internal static class VideoOSDropDownAttachedProperties
    {
        /// <summary>
        /// Inherits lets descendants pick up a value set on an ancestor, and AffectsRender redraws
        /// when it changes. The default is null.
        /// </summary>
        public static readonly DependencyProperty ContentForegroundProperty =
            DependencyProperty.RegisterAttached(
                "ContentForeground",
                typeof(Brush),
                typeof(VideoOSDropDownAttachedProperties),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.Inherits));

        public static void SetContentForeground(DependencyObject element, Brush value)
        {
            element.SetValue(ContentForegroundProperty, value);
        }

        public static Brush GetContentForeground(DependencyObject element)
        {
            return (Brush)element.GetValue(ContentForegroundProperty);
        }
    }
}
