/*
 * Fails validation of a string that contains any character given to the attribute, with a message
 * listing every disallowed character.
 */
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Attributes
{
    public class DisallowCharacterAttribute : ValidationAttribute
    {
        private readonly char[] _notAllowedCharacters;

        public DisallowCharacterAttribute(params char[] notAllowedCharacters)
        {
            _notAllowedCharacters = notAllowedCharacters ?? throw new ArgumentNullException("notAllowedCharacters");
        }

        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            // Null passes, and an empty character set lets every value pass.
            if (value == null || !_notAllowedCharacters.Any())
            {
                return ValidationResult.Success;
            }

            foreach (var notAllowedChar in _notAllowedCharacters)
            {
                // Non-null values are cast to string, so the attribute fits only string members.
                if (((string)value).Contains(notAllowedChar))
                {
                    return new ValidationResult(GetErrorMessage());
                }
            }

            return ValidationResult.Success;
        }

        private string GetErrorMessage()
        {
            // For example, characters '/' and ':' give "Cannot have invalid characters (/, :)".
            return $"Cannot have invalid characters ({string.Join(", ", _notAllowedCharacters)})";
        }
    }
}
