/*
 * Attached properties that keep a PasswordBox's Password and a bindable string in step both ways.
 * Attach adds or removes a PasswordChanged handler. That handler copies what the user types into
 * the attached Password while the private IsUpdating flag is set. When a binding sets Password,
 * the change callback writes it into the box, unless the flag shows the change came from the box
 * itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Attached properties that make the password of a PasswordBox bindable in MVVM,
    /// so the password can be moved from the PasswordBox into the view-model.
    /// 
    /// OBS: Note, that this class binds the Password and not SecurePassword!
    /// </summary>
    public static class PasswordHelper
    {
        //Password property
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordHelper),
                new FrameworkPropertyMetadata(string.Empty, OnPasswordPropertyChanged));


        //Attach Property
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PasswordHelper), new PropertyMetadata(false, Attach));

        /// <summary>
        /// Set on a box only while PasswordChanged copies its text, so the change callback can tell
        /// the two directions apart.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty =
       DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordHelper));



        // Setters and Getters
        public static void SetAttach(DependencyObject dependencyObject, bool value)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException("dependencyObject");
            }

            dependencyObject.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException("dependencyObject");
            }

            return (bool)dependencyObject.GetValue(AttachProperty);
        }



        public static string GetPassword(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException("dependencyObject");
            }
            return (string)dependencyObject.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dependencyObject, string value)
        {
            if (dependencyObject == null)
            {
                throw new ArgumentNullException("dependencyObject");
            }
            dependencyObject.SetValue(PasswordProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(IsUpdatingProperty);
        }



        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        /// <summary>
        /// The handler is removed before writing to the box, so setting Password does not raise
        /// PasswordChanged and loop back into SetPassword. Adding it afterwards keeps exactly one
        /// handler on a box that was already attached, and it also subscribes a box that never set
        /// Attach.
        /// </summary>
        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            // Update the new value to passwordBox
            //Unsubscribe from event to prevent an cyclic-call
            passwordBox.PasswordChanged -= PasswordChanged;
            if (!GetIsUpdating(passwordBox))
            {
                // For example, when the view-model sets "abc", the box shows "abc" with all text
                // selected. Typing skips this step, so the caret is not reset.
                passwordBox.Password = (string)e.NewValue;
                passwordBox.SelectAll();
            }
            passwordBox.PasswordChanged += PasswordChanged;
        }

        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;

            if (passwordBox == null)
                return;

            // The callback fires only when the value changes, so setting Attach true twice does
            // not add a second handler.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
            }

            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }




        // the magic function, update the bindable Password property
        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox;
            // The flag must be set before SetPassword, because the change callback runs inside
            // SetValue and reads it there.
            SetIsUpdating(passwordBox, true);
            SetPassword(passwordBox, passwordBox.Password);
            SetIsUpdating(passwordBox, false);
        }
    }
}
