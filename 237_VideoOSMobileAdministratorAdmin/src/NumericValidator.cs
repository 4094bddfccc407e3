/*
 * Checks WinForms text boxes for non-negative whole numbers and puts back the earlier text when a
 * check fails. A form calls NumericFieldEnter when a box gets focus, which saves its text, and
 * later calls NumericFieldValidating for that box. Two callbacks decide, box by box, whether to
 * check it at all and whether zero is allowed. The saved text is one field shared by all boxes, so
 * Enter must run for a box before that box is validated.
 */
using System;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;
// ReSharper disable LocalizableElement

namespace VideoOS.Mobile.Administrator.Admin
{
    internal class NumericValidator
    {
        public delegate bool IsValidating(TextBox textBox);
        public delegate bool CanHaveZero(TextBox textBox);

        private string _lastTextValue;
        private readonly IsValidating _isValidating;
        private readonly CanHaveZero _canHaveZero;

        public NumericValidator(IsValidating isValidating, CanHaveZero canHaveZero)
        {
            _isValidating = isValidating;
            _canHaveZero = canHaveZero;
        }

        /// <summary>
        /// Returns false for a sender that is not a TextBox and otherwise returns the result of
        /// ValidateNumericTextBox.
        /// </summary>
        public bool NumericFieldValidating(Object sender)
        {
            TextBox textBox;

            textBox = sender as TextBox;
            if (textBox == null) 
                return false;

            return ValidateNumericTextBox(textBox);
        }
      
        /// <summary>
        /// Rules are checked in order: "abc" fails to parse, "-3" is negative, and "0" fails only
        /// when canHaveZero is false.
        /// </summary>
        private bool ValidateNumericValue(TextBox sender, bool canHaveZero, out string message)
        {
            int val;

            if (!int.TryParse(sender.Text, out val))
            {
                message = string.Format(Resources.NumericValidator_ValidateNumericValue_IsNotValidNumericValue, sender.Text);
                return false;
            }

            if (val < 0)
            {
                message = Resources.NumericValidator_ValidateNumericValue_NegativeValuesNotAllowed;
                return false;
            }

            if ((!canHaveZero) && (0 == val))
            {
                message = Resources.NumericValidator_ValidateNumericValue_ZeroNotAllowed;
                return false;
            }

            message = "";
            return true;
        }

        private bool ValidateNumericTextBox(TextBox tBox)
        {
            string message;
            bool canHaveZero;

            // A box the callback leaves out always counts as valid.
            if (!_isValidating(tBox))
            {
                return true;
            }

            canHaveZero = _canHaveZero(tBox);

            if (!ValidateNumericValue(tBox, canHaveZero, out message))
            {
                MessageBox.Show(message, Resources.MobileDefinition_Init_MobileServers, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Restores the text saved by the latest NumericFieldEnter call, then selects it so
                // the user can retype.
                tBox.Text = _lastTextValue;
                tBox.Focus();
                tBox.SelectAll();
                return false;
            }

            return true; 
        }

        public void NumericFieldEnter(object sender)
        {
            var textBox = sender as TextBox;
            // A sender that is not a TextBox leaves the saved text unchanged.
            if (textBox != null)
                _lastTextValue = textBox.Text;
        }
    }
}
