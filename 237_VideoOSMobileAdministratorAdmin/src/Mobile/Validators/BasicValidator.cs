using System;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Validators
{
    /// <summary>
    /// Checks a text box when it is left: a field that fails is reported, gets back the text it had on
    /// entering, and keeps the focus. The basic check asks the given condition, else requires some text.
    /// </summary>
    public class BasicValidator
    {
        public delegate bool IsValidating(TextBox textBox);

        private readonly IsValidating _isValidating;
        private readonly Func<TextBox, bool> _isValid;
        private string _lastTextValue;

        public BasicValidator(IsValidating isValidating, Func<TextBox, bool> isValid = null)
        {
            _isValidating = isValidating;
            _isValid = isValid;
        }

        /// <summary>
        /// Must run when a field gains focus so a rejected edit can be rolled back.
        /// </summary>
        public void FieldEnter(object sender)
        {
            if (sender is TextBox textBox)
                _lastTextValue = textBox.Text;
        }

        /// <summary>
        /// Returns false for a non-TextBox sender, and for a checked TextBox whose text fails.
        /// </summary>
        public bool FieldValidating(object sender, string fieldName)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return false;
            if (!_isValidating(textBox))
                return true;
            if (Validate(textBox, fieldName, out var message))
                return true;

            MessageBox.Show(message, Resources.Common_MobileServers, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            textBox.Text = _lastTextValue;
            textBox.Focus();
            textBox.SelectAll();
            return false;
        }

        protected virtual bool Validate(TextBox sender, string fieldName, out string message)
        {
            var valid = _isValid != null ? _isValid(sender) : !string.IsNullOrWhiteSpace(sender.Text);
            message = valid ? "" : string.Format(Resources.AutoExportRuleForm_ButtonOkClick_FieldsNotFilledOrNotCorrect, fieldName);
            return valid;
        }
    }
}
