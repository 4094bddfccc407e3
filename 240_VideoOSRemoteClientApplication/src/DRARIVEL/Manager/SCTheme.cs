/*
 * Presents the client's theme controller to plug-ins as a platform Theme. The theme type is mapped
 * between the two enums in both directions, and each color is read from the controller on every
 * access. Every member reaches the controller by casting EnvironmentManager.Instance to
 * SCEnvironmentManager, so it relies on the instance being of that type; any other type makes the
 * cast throw InvalidCastException. Nothing is cached, so a theme change in the controller shows on
 * the next read.
 */
using System.Drawing;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using ControllerThemeType = VideoOS.RemoteClient.Application.Controllers.Theme.ThemeType;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal class SCTheme : Theme
    {
        public override ThemeType ThemeType
        {
            get
            {
                // Dark and Light map one to one; any other controller value reads as Dark.
                switch (((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.Theme)
                {
                    case ControllerThemeType.Dark:
                        return ThemeType.Dark;
                    case ControllerThemeType.Light:
                        return ThemeType.Light;
                    default:
                        return ThemeType.Dark;
                }
            }
            set
            {
                // Only Dark and Light are written to the controller. Any other value is logged
                // together with the value, and the controller theme stays as it was.
                switch (value)
                {
                    case ThemeType.Dark:
                        ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.Theme = ControllerThemeType.Dark;
                        break;
                    case ThemeType.Light:
                        ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.Theme = ControllerThemeType.Light;
                        break;
                    default:
                        EnvironmentManager.Instance.Log(true, "Theme", "Theme not valid in SmartClient", value);
                        break;
                }
            }
        }
        /// <summary>
        /// Each color is passed through from the controller's current value at the moment of
        /// reading.
        /// </summary>
        public override Color BorderColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.BorderColor;

        public override Color BackgroundColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.BackgroundColor;

        public override Color GradientStartColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.GradientStartColor;

        public override Color GradientStopColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.GradientStopColor;

        public override Color TitleBarGradientStartColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.TitleBarGradientStartColor;

        public override Color TitleBarGradientStopColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.TitleBarGradientStopColor;

        public override Color TitleBarTextColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.TitleBarTextColor;

        public override Color TextColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.TextColor;

        /// <summary>
        /// The ViewItem colors come from the controller's ContentHolder properties, in matching
        /// header, selected-header and text pairs.
        /// </summary>
        public override Color ViewItemHeaderColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.ContentHolderHeaderColor;

        public override Color ViewItemSelectedHeaderColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.ContentHolderSelectedHeaderColor;

        public override Color ViewItemHeaderTextColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.ContentHolderHeaderTextColor;

        public override Color ViewItemSelectedHeaderTextColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.ContentHolderSelectedHeaderTextColor;

        public override Color SeparatorLinesColor => ((SCEnvironmentManager)EnvironmentManager.Instance).ControllerManager.ThemeController.SeparatorLinesColor;
    }
}
