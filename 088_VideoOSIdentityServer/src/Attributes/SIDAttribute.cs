/*
 * A validation attribute that passes null and otherwise requires the value, cast to string, to be
 * accepted by the SecurityIdentifier constructor in its S-1-... string form.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Security.Principal;

namespace VideoOS.IdentityServer.Attributes;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false)]
public class SIDAttribute : ValidationAttribute
{
    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        if (value == null)
        {
            return ValidationResult.Success!;
        }
        try
        {
            // The instance is built only for the parsing the constructor performs, then thrown
            // away.
            new SecurityIdentifier((string)value);
        }
        catch (ArgumentException)
        {
            return new ValidationResult("Must be a correct SID format.");
        }
        return ValidationResult.Success!;
    }
}
