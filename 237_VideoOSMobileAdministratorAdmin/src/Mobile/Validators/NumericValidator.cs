/*
 * Validator for text boxes that must hold a non-negative whole number, where a caller-supplied
 * delegate decides per text box whether zero is allowed. The checks run in the order parse, sign,
 * zero, and the first failure supplies the message.
 */
using System;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Properties;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Validators
{
    public class NumericValidator : BasicValidator
    {
        #region Private fields

        private readonly CanHaveZero _canHaveZero;

        #endregion Private fields

        #region Constructors

        public NumericValidator(IsValidating isValidating, CanHaveZero canHaveZero)
            : base(isValidating)
        {
            _canHaveZero = canHaveZero;
        }

        #endregion Constructors

        #region Protected methods

        protected override bool Validate(TextBox sender, string fieldName, out string message)
        {
            // int.TryParse rejects empty text, decimals and values beyond Int32, for example
            // "3000000000".
            if (!int.TryParse(sender.Text, out var numericValue))
            {
                message = string.Format(Resources.NumericValidator_ValidateNumericValue_IsNotValidNumericValue,
                    fieldName);
                return false;
            }

            if (numericValue < 0)
            {
                message = Resources.NumericValidator_ValidateNumericValue_NegativeValuesNotAllowed;
                return false;
            }

            // The delegate is called for every non-negative value, before the zero test. Text "-0"
            // parses to 0 and reaches this check.
            if (!_canHaveZero(sender) && numericValue == 0)
            {
                message = Resources.NumericValidator_ValidateNumericValue_ZeroNotAllowed;
                return false;
            }

            message = "";
            return true;
        }

        #endregion Protected methods

        #region Delegate Methods

        /// <summary>
        /// Decides for a given text box whether zero is acceptable.
        /// </summary>
        public delegate bool CanHaveZero(TextBox textBox);

        #endregion
    }
}
