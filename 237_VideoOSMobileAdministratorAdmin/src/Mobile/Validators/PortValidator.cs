/*
 * Validator that accepts only port numbers from 1 to 65535 typed into a text box.
 */
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Validators
{
    public class PortValidator : BasicValidator
    {
        #region Constructors

        public PortValidator(IsValidating isValidating)
            : base(isValidating)
        {
        }

        #endregion Constructors

        #region Protected methods

        protected override bool Validate(TextBox sender, string fieldName, out string message)
        {
            // ushort.TryParse fails above 65535, for example "70000", and also on signs or
            // letters; zero is rejected separately.
            if (!ushort.TryParse(sender.Text, out var port) || port == 0)
            {
                message = string.Format(Resources.AutoExportRuleForm_ButtonOkClick_FieldsNotFilledOrNotCorrect,
                    fieldName);
                return false;
            }

            message = "";
            return true;
        }

        #endregion Protected methods
    }
}
