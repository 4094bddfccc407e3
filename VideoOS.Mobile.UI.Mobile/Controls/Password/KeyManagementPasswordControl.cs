using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using VideoOS.Mobile.UI.Mobile.Resources;

namespace VideoOS.Mobile.UI.Mobile.Controls.Password
{
    /// <summary>
    /// The view of KeyManagementPasswordViewModel (its DataContext): the info text, the password twice, the
    /// "no password" choice and the validation message. Password boxes do not bind, so their changes are
    /// handed to the view model here.
    /// </summary>
    public class KeyManagementPasswordControl : UserControl
    {
        private readonly PasswordBox _passwordBox = new PasswordBox { Margin = new Thickness(0, 2, 0, 8) };
        private readonly PasswordBox _confirmPasswordBox = new PasswordBox { Margin = new Thickness(0, 2, 0, 8) };

        public KeyManagementPasswordControl()
        {
            var panel = new StackPanel { Margin = new Thickness(10) };
            panel.Children.Add(Bound(new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 0, 0, 10) },
                TextBlock.TextProperty, nameof(KeyManagementPasswordViewModel.PageInfoText)));
            panel.Children.Add(Bound(new TextBlock(), TextBlock.TextProperty, nameof(KeyManagementPasswordViewModel.PasswordLabelText)));
            panel.Children.Add(_passwordBox);
            panel.Children.Add(Bound(new TextBlock(), TextBlock.TextProperty, nameof(KeyManagementPasswordViewModel.ConfirmPasswordLabelText)));
            panel.Children.Add(_confirmPasswordBox);
            panel.Children.Add(Bound(new CheckBox { Content = Strings.DoNotUsePassword },
                System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, nameof(KeyManagementPasswordViewModel.DoNotUsePassword)));
            panel.Children.Add(Bound(new TextBlock { Foreground = Brushes.Red, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) },
                TextBlock.TextProperty, nameof(KeyManagementPasswordViewModel.ErrorMessage)));
            Content = panel;

            _passwordBox.PasswordChanged += (sender, args) =>
            {
                if (DataContext is KeyManagementPasswordViewModel viewModel) viewModel.Password = _passwordBox.SecurePassword;
            };
            _confirmPasswordBox.PasswordChanged += (sender, args) =>
            {
                if (DataContext is KeyManagementPasswordViewModel viewModel) viewModel.ConfirmPassword = _confirmPasswordBox.SecurePassword;
            };
        }

        private static T Bound<T>(T element, DependencyProperty property, string path) where T : FrameworkElement
        {
            element.SetBinding(property, new Binding(path) { Mode = property == TextBlock.TextProperty ? BindingMode.OneWay : BindingMode.TwoWay });
            return element;
        }
    }
}
