/*
 * A validation attribute that rejects a value equal, by object.Equals, to any value given to the
 * constructor; null values always pass.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace VideoOS.IdentityServer.Attributes
{
    public class DisallowValueAttribute : ValidationAttribute
    {
        private readonly object[] _notAllowedValues;
        public DisallowValueAttribute(params object[] notAllowedValues)
        {
            // With no arguments, params yields an empty array, and every value then passes.
            _notAllowedValues = notAllowedValues ?? throw new ArgumentNullException(nameof(notAllowedValues));
        }
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null || !_notAllowedValues.Any())
            {
                return ValidationResult.Success;
            }
            foreach (var notAllowedValue in _notAllowedValues)
            {
                // Equality depends on type: a boxed long 0 does not equal a boxed int 0.
                if (Equals(value, notAllowedValue))
                {
                    return new ValidationResult(GetErrorMessage());
                }
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// For example, the disallowed values 0 and -1 give "Cannot have a value of (0, -1)".
        /// </summary>
        private string GetErrorMessage() =>
            $"Cannot have a value of ({string.Join(", ", _notAllowedValues)})";
    }
}
