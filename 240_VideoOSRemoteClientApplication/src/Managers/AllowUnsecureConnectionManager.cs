using System;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.Shared;
using VideoOS.UI.Common.WPF.Frontpage.ServerLogin;
using VideoOS.UI.Common.WPF.Themes;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Holds whether the user allows an unsecure connection for one login: allowed by the configuration, by a
    /// remembered choice or by the user's answer to the dialog of its type, which is asked at most once.
    /// </summary>
    public class AllowUnsecureConnectionManager : IAllowUnsecureConnectionManager
    {
        private readonly LoginUserActionRequiredDialogType _dialogType;
        private bool _userAllowed;

        public AllowUnsecureConnectionManager(LoginUserActionRequiredDialogType dialogType)
        {
            _dialogType = dialogType;
        }

        /// <summary>
        /// True when the choice is to be remembered (set from the login history, or by the user in the dialog).
        /// </summary>
        public bool RememberUserChoice { get; set; }

        public bool DetermineUserAllowsUnsecureConnection()
        {
            return ClientApplicationConfiguration.AutoAcceptNonSecureConnection || RememberUserChoice || _userAllowed;
        }

        public bool DetermineUserAllowsUnsecureConnection(bool askUser, ThemeType dialogTheme)
        {
            if (DetermineUserAllowsUnsecureConnection() || !askUser)
            {
                return DetermineUserAllowsUnsecureConnection();
            }

            System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
            {
                var resources = new ResourceDictionary();
                resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri($"pack://application:,,,/VideoOS.Common.UIThemes;component/Themes/{dialogTheme}/Default{dialogTheme}ClientSkinDictionary.xaml") });
                resources.MergedDictionaries.Add(BrushResourceFactory.CreateColorResourceDictionary(Application.ControllerManager.ThemeController.PlatformBrushes[dialogTheme]));

                var dialog = new LoginUserActionRequiredWindow(_dialogType, resources);
                var owner = LoginManager.ResolveParentWindow();
                if (owner != null)
                {
                    dialog.Owner = owner;
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                {
                    dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }

                _userAllowed = dialog.ShowDialog() == true;
                if (_userAllowed && dialog.RememberMyChoice)
                {
                    RememberUserChoice = true;
                }
            });

            return _userAllowed;
        }
    }
}
