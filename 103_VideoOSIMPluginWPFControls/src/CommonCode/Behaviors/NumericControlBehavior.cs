/*
 * Restricts a control's text to a whole number from 0 to 99999 with no leading zeros. The control
 * must be a TextBox or hold one named PART_EditableTextBox. Typed and pasted text are both checked
 * by building the text that would result and passing it to Validate. _previousValue holds the last
 * accepted text and refills the box if it is empty when focus leaves. Unloading the control
 * detaches the behavior.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Xaml.Behaviors;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.Behaviors
{
    internal class NumericControlBehavior : Behavior<Control>
    {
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
            // Space is rejected at key level, and Return moves focus to the next control.
            if (e.Key == Key.Space)
            {
                // not allowing space input
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                // move focus to the next control on Return key
                var request = new TraversalRequest(FocusNavigationDirection.Next) { Wrapped = true };
                ((Control)sender).MoveFocus(request);
                e.Handled = true;
            }
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (!e.DataObject.GetDataPresent(DataFormats.Text))
                e.CancelCommand();

            var txtBx = GetTextBox(sender);
            var pastedValue = Convert.ToString(e.DataObject.GetData(DataFormats.Text));

            // Pasted text is checked exactly like typed text, against the text that would result.
            if (!IsValid(txtBx, pastedValue))
            {
                // cancel the pasting operation if pasted value isn't valid
                e.CancelCommand();
            }
        }
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            var control = GetTextBox(sender);
            // Seeds the restore value with the text present at load.
            _previousValue = control.Text;
        }

        private void AssociatedObject_LostFocus(object sender, RoutedEventArgs e)
        {
            // _previousValue is not updated by deletions, so "10" extended to "105" and then
            // cleared comes back as "105".
            var numericUpDown = GetTextBox(sender);
            // restore the previous value if the control value is empty
            if (string.IsNullOrEmpty(numericUpDown.Text))
                numericUpDown.Text = _previousValue;
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detach runs OnDetaching, removing every handler added here.
            Detach();
        }

        private bool IsValid(TextBox textBox, string inputText)
        {
            var txtBxFullValue = textBox.Text;

            //handling pasting operation usecases
            if (textBox.SelectionLength > 0)
            {
                // A selection is replaced by the input; otherwise the input goes in at the caret.
                // Example: "1234" with start 1, length 2 and input "9" gives "194".
                txtBxFullValue = txtBxFullValue.Remove(textBox.SelectionStart, textBox.SelectionLength);
                txtBxFullValue = txtBxFullValue.Insert(textBox.SelectionStart, inputText);
            }
            else
                txtBxFullValue = txtBxFullValue.Insert(textBox.CaretIndex, inputText);

            if (Validate(txtBxFullValue))
            {
                // Stored before the input is applied, so it tracks each accepted candidate.
                _previousValue = txtBxFullValue;
                return true;
            }

            return false;
        }

        protected virtual bool Validate(string text)
        {
            // Accepts "0" or one to five digits starting 1-9: "99999" passes; "05", "100000" and
            // "" fail. Override to change the rule.
            return Regex.IsMatch(text, @"^(0|[1-9][0-9]{0,4})$");
        }

        private TextBox GetTextBox(object sender)
        {
            var res = sender as TextBox;
            // Otherwise the first descendant TextBox named PART_EditableTextBox is used; with
            // none, NotSupportedException is thrown from the calling handler.
            if (res == null)
                res = ((Control)sender)
                    .GetDescendants<TextBox>()
                    .FirstOrDefault(d => d.Name == "PART_EditableTextBox");

            return res ?? throw new NotSupportedException("This behavior cannot be applied to the control that is not (or doesn't contain) TextBox");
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
