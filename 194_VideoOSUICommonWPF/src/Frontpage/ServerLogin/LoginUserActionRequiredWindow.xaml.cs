/*
 * Code-behind for the login dialog that asks the user to allow, continue or cancel: it applies the
 * current flow direction, merges an optional theme dictionary, binds a model built from the dialog
 * type, and sets DialogResult from the buttons.
 */
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using System.Windows;

namespace VideoOS.UI.Common.WPF.Frontpage.ServerLogin
{
    /// <summary>
    /// Interaction logic for LoginUserActionRequiredWindow.xaml
    /// </summary>
    public partial class LoginUserActionRequiredWindow
    {
        public bool RememberMyChoice { get; set; }

        public LoginUserActionRequiredWindow(LoginUserActionRequiredDialogType type, [CanBeNull]ResourceDictionary mergedThemeAndPlatformBrushesDictionary)
        {
            InitializeComponent();
            FlowDirection = RtlUtility.SelectedFlowDirection;

            // Merged after InitializeComponent; a null dictionary is skipped.
            if (mergedThemeAndPlatformBrushesDictionary != null)
            {
                Resources.MergedDictionaries.Add(mergedThemeAndPlatformBrushesDictionary);
            }

            var viewModel = new LoginUserActionRequiredModel { DialogType = type };
            DataContext = viewModel;
        }

        void AllowClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        void CancelClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
