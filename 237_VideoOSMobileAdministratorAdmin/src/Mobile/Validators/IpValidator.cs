/*
 * Validator that accepts a text box only when its text parses as an IPv4 or IPv6 address;
 * otherwise the field name is formatted into the error message.
 */
using System.Net;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Validators
{
    public class IpValidator : BasicValidator
    {
        #region Constructors

        public IpValidator(IsValidating isValidating)
            : base(isValidating)
        {
        }

        #endregion Constructors

        #region Protected methods

        protected override bool Validate(TextBox tBox, string fieldName, out string message)
        {
            // IPAddress.TryParse rejects empty text and host names such as "server1".
            if (!IPAddress.TryParse(tBox.Text, out var ip))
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
