using System;
using System.Windows;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{

    /// <summary>
    /// A small size <see cref="VideoOSInlineMessageBase"/> in Smart Client 2020 R2 and later.
    /// </summary>
    public sealed class VideoOSInlineMessageSmall : VideoOSInlineMessageBase
    {
        static VideoOSInlineMessageSmall()
        {
            // Points the default style key at this type so the small theme style is used instead
            // of the base class style.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSInlineMessageSmall), 
                new FrameworkPropertyMetadata(typeof(VideoOSInlineMessageSmall)));
            
            // Sets up theming once per type, before the first instance needs its theme style.
            ThemeManager.InitializeThemingSystem();
        }

        internal static class VideoOSInlineMessageSmallInternals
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
                            ? VideoOSTextBlockBodySmall.Appearances.HighEmphasis
                            : VideoOSTextBlockBodySmall.Appearances.Destructive
                            , nameof(InlineMessageTextAppearanceConverter)
                );
        }
    }
}
