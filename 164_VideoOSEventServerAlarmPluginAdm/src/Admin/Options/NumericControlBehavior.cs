/*
 * Restricts what can be typed or pasted into a TextBox, or into a control holding a TextBox named
 * PART_EditableTextBox, to text that passes Validate. Each keystroke or paste is checked against
 * the text the box would hold afterwards. Space is swallowed and Enter moves focus on. The last
 * accepted text is remembered and put back if the box loses focus while empty. Handlers are
 * removed on Unloaded and added again on Loaded. Validate is virtual, so subclasses can narrow or
 * widen what is allowed.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    /// <summary>
    ///     Behavior for <see cref="TextBox" />. It allows only numeric values in range between 0 and 32767.
    /// </summary>
    internal class NumericControlBehavior : Behavior<Control>
    {
        /// <summary>
        /// Last text that passed validation, or the text present when the control loaded.
        /// </summary>
        private string _previousValue;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewTextInput += AssociatedObject_PreviewTextInput;
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            DataObject.AddPastingHandler(AssociatedObject, OnPaste);
            AssociatedObject.LostFocus += AssociatedObject_LostFocus;
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        private void AssociatedObject_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = GetTextBox(sender);
            e.Handled = !IsValid(textBox, e.Text);
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is stopped here at the key level rather than left to the text check.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                // Enter acts like Tab: focus moves to the next control and wraps to the first
                // after the last.
                var request = new TraversalRequest(FocusNavigationDirection.Next)
                {
                    Wrapped = true
                };

                ((Control)sender).MoveFocus(request);
                e.Handled = true;
            }
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (!e.DataObject.GetDataPresent(DataFormats.Text))
            {
                e.CancelCommand();
            }

            var textBox = GetTextBox(sender);
            // Pasted text is checked the same way as typed text, against the text it would
            // produce.
            var pastedText = Convert.ToString(e.DataObject.GetData(DataFormats.Text));
            if (!IsValid(textBox, pastedText))
            {
                e.CancelCommand();
            }
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var textBox = GetTextBox(sender);
            _previousValue = textBox.Text;
            // Removing before adding leaves exactly one subscription each when Loaded runs again.
            // It also restores the handlers that Unloaded removed.
            AssociatedObject.PreviewTextInput -= AssociatedObject_PreviewTextInput;
            AssociatedObject.PreviewTextInput += AssociatedObject_PreviewTextInput;
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            DataObject.RemovePastingHandler(AssociatedObject, OnPaste);
            DataObject.AddPastingHandler(AssociatedObject, OnPaste);
            AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
            AssociatedObject.LostFocus += AssociatedObject_LostFocus;
        }

        private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = GetTextBox(sender);
            // Backspace and Delete do not pass through the text input check, so the box can be
            // emptied; leaving it empty restores the last accepted value.
            if (string.IsNullOrEmpty(textBox.Text))
            {
                textBox.Text = _previousValue;
            }
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.PreviewTextInput -= AssociatedObject_PreviewTextInput;
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            DataObject.RemovePastingHandler(AssociatedObject, OnPaste);
            AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
        }

        private bool IsValid(TextBox textBox, string inputText)
        {
            // Builds the text as it would be after the input, either replacing the selection or
            // inserting at the caret. For example, "12" with the caret at 1 and input "5" gives
            // "152".
            var value = textBox.Text;
            if (textBox.SelectionLength > 0)
            {
                value = value.Remove(textBox.SelectionStart, textBox.SelectionLength);
                value = value.Insert(textBox.SelectionStart, inputText);
            }
            else
            {
                value = value.Insert(textBox.CaretIndex, inputText);
            }

            if (Validate(value))
            {
                _previousValue = value;
                return true;
            }

            return false;
        }

        protected virtual bool Validate(string text)
        {
            // Accepts "0" or one to five digits without a leading zero, so "007" fails and "99999"
            // passes. The 32767 cap is applied in the view models' SetRetentionValue, not here.
            return Regex.IsMatch(text, "^(0|[1-9][0-9]{0,4})$");
        }

        private static TextBox GetTextBox(object sender)
        {
            // A control that is not a TextBox is searched for a descendant TextBox named
            // PART_EditableTextBox; if none is found, NotSupportedException is thrown.
            var textBox = sender as TextBox ?? ((Control)sender).GetDescendants<TextBox>().FirstOrDefault(d => d.Name == "PART_EditableTextBox");
            if (textBox == null)
            {
                throw new NotSupportedException("This behavior cannot be applied to the control that is not (or doesn't contain) TextBox");
            }

            return textBox;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewTextInput -= AssociatedObject_PreviewTextInput;
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            DataObject.RemovePastingHandler(AssociatedObject, OnPaste);
            AssociatedObject.LostFocus -= AssociatedObject_LostFocus;
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }
    }
}
