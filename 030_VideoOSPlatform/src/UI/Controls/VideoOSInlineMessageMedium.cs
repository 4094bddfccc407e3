using System;
using System.Windows;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A medium size <see cref="VideoOSInlineMessageBase"/> in Smart Client 2020 R2 and later.
    /// </summary>
    public sealed class VideoOSInlineMessageMedium : VideoOSInlineMessageBase 
    {
        static VideoOSInlineMessageMedium()
        {
            // Points the default style key at this exact type so WPF looks up the theme style made
            // for this control rather than the base class style.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSInlineMessageMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSInlineMessageMedium)));

            // Runs after the style key override and before any instance is created, so the theme
            // resources exist when the first medium message looks up its style.
            ThemeManager.InitializeThemingSystem();
        }

        internal static class VideoOSInlineMessageMediumInternals
        {
            /// <summary>
            /// A converter that returns the appropriate text size for embedded text based on
            /// the <see cref="VideoOSInlineMessageBase.AppearanceProperty"/> and
            /// <see cref="VideoOSInlineMessageBase.AttenuateMessageTextProperty"/>
            /// </summary>
            public static System.Windows.Data.IMultiValueConverter InlineMessageTextAppearanceConverter { get; }
                = new LambdaConverter2<Appearances, Boolean>(
                    (appearance, attenuateMessageText) =>
                        appearance != Appearances.Standard || attenuateMessageText
                        ? VideoOSTextBlockBodyMedium.Appearances.HighEmphasis
                        : VideoOSTextBlockBodyMedium.Appearances.Destructive
                    , nameof(InlineMessageTextAppearanceConverter)
                );
        }
    }
}
