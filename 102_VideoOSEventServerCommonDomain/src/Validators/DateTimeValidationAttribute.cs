using System;
using System.Data.SqlTypes;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.EventServer.Common.Domain.Validators
{
    /// <summary>
    /// Attribute that can be added to properties of type <see cref="System.DateTime"/>
    /// to make sure that the Date is valid for Date Time in SQL Server.
    /// The valid Date Range in SQL Server is between Jan-1-1753 to Dec-31-9999
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DateTimeValidationAttribute : ValidationAttribute
    {
        /// <summary>
        /// To make sure the validation will not support more UTP with
        /// changing Date Time to nullable Date Time.
        /// </summary>
        public override bool IsValid(object value)
        {
            bool result = false;
            DateTime objValue;
            // Null passes here, so leaving a value empty is left to a Required attribute.
            if (value == null)
                result = true; // use Required Attribute for null values
            else
            {
                // Any value that is not a boxed DateTime fails, including strings and
                // DateTimeOffset.
                if (value is DateTime)
                    objValue = (DateTime)value;
                else
                    return false;

                // Both bounds are inclusive: 1753-01-01 00:00:00 passes, while DateTime.MinValue
                // (year 1) fails.
                result = ((objValue >= SqlDateTime.MinValue.Value) && (objValue <= SqlDateTime.MaxValue.Value));
            }

            return result;
        }

        /// <summary>
        /// Overriding to add the min max value information in the error message.
        /// </summary>
        public override string FormatErrorMessage(string name)
        {
            // The round-trip "o" format shows both bounds at full precision, whatever the current
            // culture.
            return "Should be >= " + SqlDateTime.MinValue.Value.ToString("o") +
                    " and <= " + SqlDateTime.MaxValue.Value.ToString("o");
        }
    }
}
