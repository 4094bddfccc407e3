using Microsoft.Xaml.Behaviors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Linq;

namespace VideoOS.MetadataSearch.Plugin.Search.Filters.GeoCoordinates
{
    /// <summary>
    /// Restricts decimal input inside a <see cref="TextBox"/> with custom culture
    /// </summary>
    internal class DecimalTextBoxBehavior : Behavior<Control>
    {
        /// <summary>
        /// Covers typed text, key presses and paste; each path inserts text on its own, so all of
        /// them need checking.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewTextInput += AssociatedObject_PreviewTextInput;
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            DataObject.AddPastingHandler(AssociatedObject, OnPaste);
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }
        
        private void AssociatedObject_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = GetTextBox(sender);
            if (!IsValid(textBox, e.Text))
            {
                SkipCharacter(e);
            }
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space implies that the parsing of the string succeeds but when converting back to string, the space is removed 
            // and the value will look invalid, so we proactively block the key
            if (e.Key == Key.Space)
            {
                SkipCharacter(e);
                return;
            }

            if (e.Key == Key.Return)
            {
                var req = new TraversalRequest(FocusNavigationDirection.Next) { Wrapped = true };
                ((Control)sender).MoveFocus(req);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Without text data the paste is cancelled, but the code goes on, and Convert.ToString of
        /// a missing value gives an empty string.
        /// </summary>
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            if (!e.DataObject.GetDataPresent(DataFormats.Text))
            {
                e.CancelCommand();
            }

            var textBox = GetTextBox(sender);
            var pasteText = Convert.ToString(e.DataObject.GetData(DataFormats.Text));
            if (!IsValid(textBox, pasteText))
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Detaching on Unloaded releases the handlers so the behaviour does not keep the control
        /// alive.
        /// </summary>
        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            Detach();
        }

        /// <summary>
        /// Builds the text as it would look after the input, replacing any selection, so a
        /// keystroke is judged on the whole result, e.g. "12" plus "." at the end gives "12.".
        /// </summary>
        private bool IsValid(TextBox textBox, string inputText)
        {
            // Simulate the situation that would happen when the newly added text were actually committed
            // (updating the text box) to be able to parse if the result were valid or not
            var possibleNewTextInTextBox = textBox.Text;
            if (textBox.SelectionLength > 0)
            {
                possibleNewTextInTextBox = possibleNewTextInTextBox.Remove(textBox.SelectionStart, textBox.SelectionLength);
                possibleNewTextInTextBox = possibleNewTextInTextBox.Insert(textBox.SelectionStart, inputText);
            }
            else
            {
                possibleNewTextInTextBox = possibleNewTextInTextBox.Insert(textBox.CaretIndex, inputText);
            }

            if (Validate(possibleNewTextInTextBox))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts an optional leading minus, no leading zeros, and at most one '.', with digits
        /// after it optional. The empty string and "-" also pass so partial input can be typed.
        /// Examples: "-", "0.", "12.5" pass; "01", "1,5", "1e3" fail.
        /// </summary>
        private bool Validate(string text)
        {
            // Validity is heavily dependent on culture which seems to be incorrect, e.g. since some cultures doesn't use
            // space as a THS (thousands separator) it fails. So let's just go directly to the number with - , but now also with .
            return Regex.IsMatch(text, @"^-?(0|[1-9]\d*|0\.\d*|[1-9]\d*\.\d*)?$");
        }

        /// <summary>
        /// Supports a TextBox directly or a control that has a template part named
        /// "PART_EditableTextBox"; anything else throws.
        /// </summary>
        private TextBox GetTextBox(object sender)
        {
            if (!(sender is TextBox textBox))
            {
                textBox = ((Control)sender).GetDescendants<TextBox>().FirstOrDefault(d => d.Name == "PART_EditableTextBox");
            }
            
            // We don't return null since it is unnecessary as an exception is the approperiate response
            if (textBox == null)
            {
                throw new NotSupportedException("This behavior cannot be applied to the control that is not (or doesn't contain) TextBox");
            }

            return textBox;
        }

        private void SkipCharacter(RoutedEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewTextInput -= AssociatedObject_PreviewTextInput;
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            DataObject.RemovePastingHandler(AssociatedObject, OnPaste);
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }
    }
}
