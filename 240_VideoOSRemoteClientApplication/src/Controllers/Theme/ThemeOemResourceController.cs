/*
 * Picks the login dialog logo for the current theme, reading the theme from the ThemeController
 * passed to the constructor and the images from the OemResourceController singleton.
 */
using System.Windows.Markup;
using System.Windows.Media;
using VideoOS.Common.UIThemes;

namespace VideoOS.RemoteClient.Application.Controllers.Theme
{
    public class ThemeOemResourceController
    {

        private ThemeController _themeController;

        #region Login Dialog

        //Logo Image

        public ImageSource LoginLogoImage
        {
            get
            {
                switch (_themeController.Theme)
                {
                    case ThemeType.Light:
                        return Controllers.OemResourceController.Instance.LoginLogoImageLight;
                    case ThemeType.Dark:
                        return Controllers.OemResourceController.Instance.LoginLogoImageDark;
                    // Any theme value other than Light or Dark falls back to the dark logo.
                    default:
                        return Controllers.OemResourceController.Instance.LoginLogoImageDark;
                }
            }
        }

        #endregion //Login Dialog

        public ThemeOemResourceController(ThemeController themeController)
        {
            _themeController = themeController;
        }
    }
}
