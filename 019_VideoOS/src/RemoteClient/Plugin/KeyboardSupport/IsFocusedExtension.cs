/*
 * Attached bool? property that links keyboard focus in both directions: setting it to true focuses
 * the element, and the element's GotFocus and LostFocus events write true or false back. The focus
 * handlers are hooked only when the old value is null, which is the registered default, so they
 * are added on the first change only.
 */
using System.Windows;
using System.Windows.Controls;


namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
    static class IsFocusedExtension
    {
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool?), typeof(IsFocusedExtension),
            new FrameworkPropertyMetadata(OnIsFocusedPropertyChanged));

        public static bool? GetIsFocused(DependencyObject obj)
        {
            return (bool?)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool? value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// Setting false never moves focus away; only true calls Focus. A false written by
        /// LostFocus comes back through here and does nothing.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;

            if (e.OldValue == null)
            {
                element.GotFocus += FocusedElement_GotFocus;
                element.LostFocus += FocusedElement_LostFocus;
            }

            if ((bool)e.NewValue)
            {
                element.Focus(); // Don't care about false values.
            }
        }

        static void FocusedElement_LostFocus(object sender, RoutedEventArgs e)
        {
            ((UIElement)sender).SetValue(IsFocusedProperty, false);
        }

        static void FocusedElement_GotFocus(object sender, RoutedEventArgs e)
        {
            ((UIElement)sender).SetValue(IsFocusedProperty, true);
        }
    }

}
