/*
 * Attached behavior that makes a PasswordBox's secure password bindable. Setting IsBound to true
 * on a PasswordBox subscribes to PasswordChanged. Each change copies the box's SecurePassword into
 * the attached SecurePassword property, which a view model can bind. Only the box-to-source
 * direction is wired: a value set on SecurePassword from the model never changes what the box
 * holds.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Behavior
{
    /// <summary>
    /// On a password box with IsBound set, SecurePassword takes the box's secure password each time it changes,
    /// so that a view model can bind it (the box's own SecurePassword cannot be bound).
    /// </summary>
    public static class PasswordBoxSecurePassword
    {
        /// <summary>
        /// BindsTwoWayByDefault lets a binding written without a Mode push each copied password
        /// back to its source.
        /// </summary>
        public static readonly DependencyProperty SecurePasswordProperty = DependencyProperty.RegisterAttached(
            "SecurePassword", typeof(SecureString), typeof(PasswordBoxSecurePassword), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsBoundProperty = DependencyProperty.RegisterAttached(
            "IsBound", typeof(bool), typeof(PasswordBoxSecurePassword), new PropertyMetadata(false, OnIsBoundChanged));

        public static SecureString GetSecurePassword(DependencyObject @object)
        {
            return (SecureString)@object.GetValue(SecurePasswordProperty);
        }

        public static void SetSecurePassword(DependencyObject @object, SecureString value)
        {
            @object.SetValue(SecurePasswordProperty, value);
        }

        public static bool GetIsBound(DependencyObject @object)
        {
            return (bool)@object.GetValue(IsBoundProperty);
        }

        public static void SetIsBound(DependencyObject @object, bool value)
        {
            @object.SetValue(IsBoundProperty, value);
        }

        private static void OnIsBoundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PasswordBox passwordBox)
            {
                // Removing the handler first means setting IsBound to true twice still leaves
                // exactly one subscription, and setting it to false leaves none. Objects that are
                // not a PasswordBox are ignored.
                passwordBox.PasswordChanged -= PasswordBox_PasswordChanged;
                if ((bool)e.NewValue)
                {
                    passwordBox.PasswordChanged += PasswordBox_PasswordChanged;
                }
            }
        }

        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            // Runs on every change, including clearing the box, so the bound source follows each
            // keystroke.
            SetSecurePassword(passwordBox, passwordBox.SecurePassword);
        }
    }
}
