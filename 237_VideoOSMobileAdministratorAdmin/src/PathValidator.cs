using System;
using System.IO;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;

namespace VideoOS.Mobile.Administrator.Admin
{
    /// <summary>
    /// Validates Windows path's textbox content
    /// </summary>
    internal class PathValidator
    {
        /// <summary>
        /// Delegate for getting a name of the field
        /// </summary>
        /// <param name="tb"></param>
        public delegate string GetFieldNameDelegate(TextBox tb);

        private readonly GetFieldNameDelegate _pathFieldName; // function to get name of Textbox
        private string _lastValue = string.Empty; // content of field when Enter

        /// <summary>
        /// created validator object with specified function for getting field name
        /// </summary>
        /// <param name="fieldNameMethod">function that returns a name of the field</param>
        public PathValidator(GetFieldNameDelegate fieldNameMethod)
        {
            _pathFieldName = fieldNameMethod;
        }

        private PathValidator() {}

        /// <summary>
        /// Enter event. This method needs to be called at the beginning of Enter event
        /// </summary>
        /// <param name="sender">sender to the event</param>
        public void PathFieldEnter(object sender)
        {
            var tb = sender as TextBox;
            if (tb == null)
                return;
            _lastValue = tb.Text;
        }

        /// <summary>
        /// Validates a Textbox content. Needs to be called during validation of textbox
        /// </summary>
        /// <param name="sender">sender of Validating event</param>
        /// <returns>true if value is valid</returns>
        public bool PathFieldValidating(object sender)
        {
            bool valid = false;
            var tb = sender as TextBox;
            // A sender that is not a TextBox is reported as invalid, while a disabled box below is
            // accepted without looking at its text.
            if (tb == null)
                return valid;
            if (!tb.Enabled)
                return true;
            try
            {
                // GetFullPath throws on an empty or blank string or on invalid path characters, so
                // those all count as invalid.
                Path.GetFullPath(tb.Text);
                valid = true;
            }
            catch
            {
                // Colons are removed from the field name so a label such as "Path:" reads well
                // inside the message. Without a name delegate, the name is empty.
                var field = _pathFieldName != null ? _pathFieldName(tb).Replace(":", string.Empty) : string.Empty;
                MessageBox.Show(
                    string.Format(Resources.AutoExportRuleForm_ButtonOkClick_FieldsNotFilledOrNotCorrect, field),
                    Resources.Common_MobileServers, // caption
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // This restores the text saved by PathFieldEnter. If Enter was never reported, the
                // field is cleared.
                tb.Text = _lastValue;
                tb.Focus();
                tb.SelectAll();
            }
            return valid;
        }
    }
}
