/*
 * Makes a PasswordBox's Password, which is not a dependency property, usable in bindings by
 * mirroring it into the BoundPassword attached property. Setting BindPassword to true subscribes
 * to the box's PasswordChanged event. Typing copies the password into BoundPassword, and a new
 * BoundPassword from a binding is written into the box. The private UpdatingPassword flag marks
 * the first direction, so the callback for the second doesn't write the value straight back.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Administration.WpfControls.Mvvm
{
    public static class PasswordBoxAssistant
    {
        public static readonly DependencyProperty BoundPassword =
            DependencyProperty.RegisterAttached(
                "BoundPassword",
                typeof(string),
                typeof(PasswordBoxAssistant),
                new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        public static readonly DependencyProperty BindPassword =
            DependencyProperty.RegisterAttached(
                "BindPassword",
                typeof(bool),
                typeof(PasswordBoxAssistant),
                new PropertyMetadata(false, OnBindPasswordChanged));

        /// <summary>
        /// This flag is raised only while HandlePasswordChanged is writing.
        /// </summary>
        private static readonly DependencyProperty UpdatingPassword =
            DependencyProperty.RegisterAttached(
                "UpdatingPassword",
                typeof(bool),
                typeof(PasswordBoxAssistant),
                new PropertyMetadata(false));

        private static void OnBoundPasswordChanged(DependencyObject dependency, DependencyPropertyChangedEventArgs e)
        {
            var box = dependency as PasswordBox;
            // Changes are ignored until BindPassword is true, and a BoundPassword set earlier is
            // not copied into the box when binding is turned on later.
            if (dependency == null || GetBindPassword(dependency) == false)
            {
                return;
            }

            // Unsubscribing during the write keeps the assignment to Password from re-entering
            // HandlePasswordChanged. Removing the handler before adding it also leaves exactly one
            // subscription.
            box.PasswordChanged -= HandlePasswordChanged;

            var password = (string)e.NewValue;

            // When the change came from the box itself, the box already holds this value and is
            // left alone.
            if (!GetUpdatingPassword(box))
            {
                box.Password = password;
            }

            box.PasswordChanged += HandlePasswordChanged;
        }

        private static void OnBindPasswordChanged(DependencyObject dependency, DependencyPropertyChangedEventArgs e)
        {
            var box = dependency as PasswordBox;

            if (box == null)
            {
                return;
            }

            var wasBound = (bool)(e.OldValue);
            var needToBind = (bool)(e.NewValue);

            // The old and new values decide the wiring: turning binding on hooks the event, and
            // turning it off unhooks it.
            if (wasBound)
            {
                box.PasswordChanged -= HandlePasswordChanged;
            }

            if (needToBind)
            {
                box.PasswordChanged += HandlePasswordChanged;
            }
        }

        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = sender as PasswordBox;

            // The flag brackets the write so OnBoundPasswordChanged knows the value came from the
            // box.
            SetUpdatingPassword(box, true);
            SetBoundPassword(box, box.Password);
            SetUpdatingPassword(box, false);
        }

        /// <summary>
        /// The public accessors tolerate null: setters do nothing, and getters return false or an
        /// empty string.
        /// </summary>
        public static void SetBindPassword(DependencyObject dependency, bool value)
        {
            if (dependency == null)
            {
                return;
            }

            dependency.SetValue(BindPassword, value);
        }

        public static bool GetBindPassword(DependencyObject dependency)
        {
            if (dependency == null)
            {
                return false;
            }

            return (bool)dependency.GetValue(BindPassword);
        }

        public static string GetBoundPassword(DependencyObject dependency)
        {
            if (dependency == null)
            {
                return string.Empty;
            }

            return (string)dependency.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject dependency, string value)
        {
            if (dependency == null)
            {
                return;
            }

            dependency.SetValue(BoundPassword, value);
        }

        private static bool GetUpdatingPassword(DependencyObject dependency)
        {
            if (dependency == null)
            {
                return false;
            }

            return (bool)dependency.GetValue(UpdatingPassword);
        }

        private static void SetUpdatingPassword(DependencyObject dependency, bool value)
        {
            if (dependency == null)
            {
                return;
            }

            dependency.SetValue(UpdatingPassword, value);
        }
    }
}
