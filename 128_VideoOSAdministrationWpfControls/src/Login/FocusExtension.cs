/*
 * Attached IsFocused property that lets a binding move keyboard focus. Setting it to true focuses
 * the element and, for text boxes, selects all the text. The accessors reject a null owner.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace VideoOS.Administration.WpfControls.Login
{
    public static class FocusExtension
    {
        public static bool GetIsFocused(DependencyObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            obj.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// Defaults to false, so the first true value always triggers the callback.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension),
                new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        /// <summary>
        /// Fires only on a change, so focusing again needs the value set to false and then back to
        /// true. The cast throws if the property is attached to something that isn't a UIElement.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;

            if ((bool)e.NewValue)
            {
                element.Focus(); // Don't care about false values.

                // Select text if UIElement is TextBoxBase (such as TextBox)
                if (element is TextBoxBase)
                {
                    ((TextBoxBase)element).SelectAll();
                }
            }
        }
    }
}
