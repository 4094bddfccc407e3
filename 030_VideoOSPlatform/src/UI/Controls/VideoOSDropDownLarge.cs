/*
 * Large bordered drop-down. The static constructor registers its default style key and starts the
 * theming system. Its converter picks LowEmphasis body text only when both the selected item and
 * the custom display value are null, and HighEmphasis otherwise.
 */
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSDropDownLarge : VideoOSDropDownBorderedBase
    {
        #region Constructors
        static VideoOSDropDownLarge()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSDropDownLarge),
                new FrameworkPropertyMetadata(typeof(VideoOSDropDownLarge)));

            ThemeManager.InitializeThemingSystem();
        }
        #endregion
        internal static class VideoOSDropDownLargeInternals
        {
            #region Properties
            /// <summary>
            /// An empty-string custom display value is not null, so it still yields HighEmphasis.
            /// </summary>
            public static IMultiValueConverter SelectedItemTextAppearanceConverter { get; } = new LambdaConverter2<object, string>((selectedItem, customDisplayValue) =>
            {
                return customDisplayValue == null && selectedItem == null
                    ? VideoOSTextBlockBodyMedium.Appearances.LowEmphasis
                    : (object)VideoOSTextBlockBodyMedium.Appearances.HighEmphasis;
            }, "SelectedItemTextAppearanceConverter");
            #endregion
        }
    }
}
