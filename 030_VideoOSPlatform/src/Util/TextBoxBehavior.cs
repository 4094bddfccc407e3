/*
 * Attached WPF behaviours for text input, each switched on by a boolean attached property whose
 * change callback subscribes static handlers to an element's focus, mouse or key events when set
 * true and unsubscribes them when set false. SelectTextOnFocusEnter selects all text in a TextBox
 * or PasswordBox when it gets focus. UpdateOnEnterPress pushes a TextBox's Text binding to its
 * source on Return, and then reselects the text if SelectTextOnUpdateSource is true on that box.
 * RollbackOnRejectedInput validates the Text binding on focus loss or Return and restores the
 * source value when validation fails. The handlers keep no state, so one set of them serves every
 * element.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Util
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    public static class TextBoxBehavior
    {
        /// <summary>
        /// Defaults to false, so no handler is attached until the property is set true. WPF raises
        /// the change callback only when the value actually changes, so setting true twice does not
        /// subscribe the handlers twice.
        /// </summary>
        public static readonly DependencyProperty SelectTextOnFocusEnterProperty =
            DependencyProperty.RegisterAttached("SelectTextOnFocusEnter",
                typeof(bool),
                typeof(TextBoxBehavior),
                new FrameworkPropertyMetadata(false, OnSelectTextOnFocusEnterChanged));

        public static bool GetSelectTextOnFocusEnter(DependencyObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            return (bool)obj.GetValue(SelectTextOnFocusEnterProperty);
        }

        public static void SetSelectTextOnFocusEnter(DependencyObject obj, bool value)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            obj.SetValue(SelectTextOnFocusEnterProperty, value);
        }

        /// <summary>
        /// Has no change callback and attaches nothing. It is only a flag that the Return handler
        /// reads, so it has no effect unless UpdateOnEnterPress is active on the box or on an
        /// element it sits in.
        /// </summary>
        public static readonly DependencyProperty SelectTextOnUpdateSourceProperty =
            DependencyProperty.RegisterAttached("SelectTextOnUpdateSource",
                typeof(bool),
                typeof(TextBoxBehavior),
                new FrameworkPropertyMetadata(false));

        public static bool GetSelectTextOnUpdateSource(DependencyObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            return (bool)obj.GetValue(SelectTextOnUpdateSourceProperty);
        }

        public static void SetSelectTextOnUpdateSource(DependencyObject obj, bool value)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            obj.SetValue(SelectTextOnUpdateSourceProperty, value);
        }

        private static void OnSelectTextOnFocusEnterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fe = d as FrameworkElement;
            if (fe == null)
                return;

            // Any non-bool new value leaves the current subscriptions as they are.
            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
            {
                fe.GotFocus += FrameworkElement_GotFocus;
                fe.PreviewMouseDown += FrameworkElement_PreviewMouseDown;
            }
            else
            {
                fe.GotFocus -= FrameworkElement_GotFocus;
                fe.PreviewMouseDown -= FrameworkElement_PreviewMouseDown;
            }
        }

        private static void FrameworkElement_GotFocus(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the element that actually took focus, so when the property is set
            // on a container, a TextBox or PasswordBox inside it gets selected. Focus landing on
            // any other element type does nothing.
            var fe = e.OriginalSource as FrameworkElement;

            var textBox = fe as TextBox;
            if (textBox != null)
            {
                textBox.SelectAll();
                return;
            }

            var passwordBox = fe as PasswordBox;
            if (passwordBox != null)
                passwordBox.SelectAll();
        }

        private static void FrameworkElement_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe == null)
                return;

            // Only a click on an unfocused element is intercepted. Once the element has focus,
            // clicks pass through normally, so the user can still place the caret or drag a
            // selection after the first click.
            if (!fe.IsFocused)
            {
                // NOTE:
                // Although it may seem strange to set e.Handled = true here and then focus the element this
                // is required because the default event handling is what moves focus, and thereby raises
                // the GotFocus event, and thereby selects all the text. So by setting e.Handled = true we
                // prevent the normal mouse-click-event-handling and are then free to focus the control
                // and we only select the text once the Focused event has been raised.
                e.Handled = true;
                fe.Focus();
            }
        }


        public static readonly DependencyProperty UpdateOnEnterPressProperty =
            DependencyProperty.RegisterAttached("UpdateOnEnterPress",
                typeof(bool),
                typeof(TextBoxBehavior),
                new FrameworkPropertyMetadata(false, OnUpdateOnEnterPressChanged));

        public static bool GetUpdateOnEnterPress(DependencyObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            return (bool)obj.GetValue(UpdateOnEnterPressProperty);
        }

        public static void SetUpdateOnEnterPress(DependencyObject obj, bool value)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            obj.SetValue(UpdateOnEnterPressProperty, value);
        }

        private static void OnUpdateOnEnterPressChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var fe = obj as FrameworkElement;
            if (fe == null)
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
                fe.PreviewKeyDown += TextBox_OnPreviewKeyDown;
            else
                fe.PreviewKeyDown -= TextBox_OnPreviewKeyDown;
        }

        private static void TextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // OriginalSource lets one setting on a panel cover several boxes. Events from other
            // elements and keys other than Return are left unhandled, so they keep their normal
            // effect.
            var textBox = e.OriginalSource as TextBox;
            if (textBox == null)
                return;

            if (e.Key != Key.Return)
                return;

            // Update the binding source
            var expression = BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty);
            // A TextBox with no Text binding yields null and is skipped. UpdateSource writes at
            // once, whatever the binding's UpdateSourceTrigger is, so a box that would otherwise
            // commit only on focus loss commits on Return.
            if (expression != null)
                expression.UpdateSource();

            // The flag is read from the TextBox that raised the key event, not from the element
            // carrying UpdateOnEnterPress.
            if (GetSelectTextOnUpdateSource(textBox))
                textBox.SelectAll();
        }


        public static readonly DependencyProperty RollbackOnRejectedInputProperty =
            DependencyProperty.RegisterAttached("RollbackOnRejectedInput",
                typeof(bool),
                typeof(TextBoxBehavior),
                new FrameworkPropertyMetadata(false, RollbackOnRejectedInputChanged));

        public static bool GetRollbackOnRejectedInput(DependencyObject obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            return (bool)obj.GetValue(RollbackOnRejectedInputProperty);
        }

        public static void SetRollbackOnRejectedInput(DependencyObject obj, bool value)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            obj.SetValue(RollbackOnRejectedInputProperty, value);
        }

        private static void RollbackOnRejectedInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fe = d as FrameworkElement;
            if (fe == null)
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue)
            {
                // Both focus loss and Return run the same check, so rejected text is undone
                // whether the user tabs away or presses Return.
                fe.LostFocus += FrameworkElement_LostFocus;
                fe.PreviewKeyDown += FrameworkElement_OnPreviewKeyDown;
            }
            else
            {
                fe.LostFocus -= FrameworkElement_LostFocus;
                fe.PreviewKeyDown -= FrameworkElement_OnPreviewKeyDown;
            }
        }

        private static void FrameworkElement_LostFocus(object sender, RoutedEventArgs e)
        {
            var fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
                ValidateAndRejectInvalidInput(fe);
        }

        private static void FrameworkElement_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var fe = e.OriginalSource as FrameworkElement;
            if (fe != null && e.Key == Key.Return)
                ValidateAndRejectInvalidInput(fe);
        }

        /// <summary>
        /// ValidateWithoutUpdate runs the binding's validation without writing to the source. If
        /// that leaves an error, UpdateTarget replaces the text with the current source value. For
        /// example, if the source holds 5 and a rule rejects the typed "abc", the box shows 5
        /// again.
        /// </summary>
        private static void ValidateAndRejectInvalidInput(FrameworkElement fe)
        {
            // TextBox.TextProperty is looked up on any element, so elements without a Text binding
            // get null and are left alone.
            var binding = BindingOperations.GetBindingExpression(fe, TextBox.TextProperty);
            if (binding != null)
                binding.ValidateWithoutUpdate();

            if (binding != null && binding.HasError)
                binding.UpdateTarget();
        }
    }
}
