/*
 * Medium bordered drop-down. The static constructor makes this type its own default style key and
 * starts the theming system. The nested converter chooses the medium body text appearance from
 * whether anything is selected or a custom display value is set.
 */
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSDropDownMedium : VideoOSDropDownBorderedBase
    {
        #region Constructors
        static VideoOSDropDownMedium()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSDropDownMedium),
                new FrameworkPropertyMetadata(typeof(VideoOSDropDownMedium)));

            ThemeManager.InitializeThemingSystem();
        }
        #endregion
        internal static class VideoOSDropDownMediumInternals
        {
            #region Properties
            /// <summary>
            /// Example: no selection with a custom display value gives HighEmphasis, and both null
            /// gives LowEmphasis. The object cast gives the conditional an object result to return
            /// from the converter.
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
