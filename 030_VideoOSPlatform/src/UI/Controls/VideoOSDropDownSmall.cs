/*
 * Small bordered drop-down. The static constructor registers this type as its default style key
 * and starts the theming system. The type overrides menu creation to use the small context menu.
 * Its converter picks small body text, LowEmphasis only when the selected item and the custom
 * display value are both null.
 */
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Converters;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSDropDownSmall : VideoOSDropDownBorderedBase
    {
        #region Constructors
        static VideoOSDropDownSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(VideoOSDropDownSmall),
                new FrameworkPropertyMetadata(typeof(VideoOSDropDownSmall)));

            ThemeManager.InitializeThemingSystem();
        }
        #endregion

        #region Base class overrides
        /// <summary>
        /// Makes this drop-down open a VideoOSContextMenuSmall in place of the base class's menu.
        /// </summary>
        internal override VideoOSContextMenuBase CreateContextMenu()
        {
            return new VideoOSContextMenuSmall();
        }
        #endregion

        internal static class VideoOSDropDownSmallInternals
        {
            #region Properties
            /// <summary>
            /// Only the combination of a null selection and a null custom display value gives
            /// LowEmphasis. Either one alone, even an empty string, gives HighEmphasis.
            /// </summary>
            public static IMultiValueConverter SelectedItemTextAppearanceConverter { get; } = new LambdaConverter2<object, string>((selectedItem, customDisplayValue) =>
            {
                return customDisplayValue == null && selectedItem == null
                    ? VideoOSTextBlockBodySmall.Appearances.LowEmphasis
                    : (object)VideoOSTextBlockBodySmall.Appearances.HighEmphasis;
            }, "SelectedItemTextAppearanceConverter");
            #endregion
        }
    }
}
