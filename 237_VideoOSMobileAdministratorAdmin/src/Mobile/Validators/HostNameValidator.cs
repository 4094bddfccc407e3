/*
 * Validator that accepts a text box only when its text is a valid host name or IP address;
 * otherwise it reports a message formatted with the field name.
 */
using System;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Validators
{
    public class HostNameValidator : BasicValidator
    {
        #region Constructors

        public HostNameValidator(IsValidating isValidating)
            : base(isValidating)
        {
        }

        #endregion Constructors

        #region Protected methods

        protected override bool Validate(TextBox tBox, string fieldName, out string message)
        {
            // Uri.CheckHostName returns Unknown for empty text or for text with a space such as
            // "my host"; DNS names, IPv4 and IPv6 addresses pass.
            if (Uri.CheckHostName(tBox.Text) == UriHostNameType.Unknown)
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
