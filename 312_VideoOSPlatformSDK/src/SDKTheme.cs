/*
 * A Theme whose ThemeType property just stores and returns the assigned value, with no checks or
 * side effects.
 */
using VideoOS.Platform.Client;

namespace VideoOS.Platform.SDK
{
    internal class SDKTheme : Theme
    {
        private ThemeType _themeType;

        public override ThemeType ThemeType
        {
            get
            {
                return _themeType;
            }
            set
            {
                _themeType = value;
            }
        }
    }
}
