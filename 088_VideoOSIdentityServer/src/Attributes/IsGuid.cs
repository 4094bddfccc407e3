/*
 * A validation attribute that passes null and otherwise requires the value, cast to string, to be
 * accepted by Guid.TryParse.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Attributes;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false)]
public class IsGuid : ValidationAttribute
{
    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        if (value == null)
        {
            return ValidationResult.Success!;
        }
        else if (!Guid.TryParse((string)value, out _))
        {
            return new ValidationResult("Must be a correct Guid format.");
        }
        return ValidationResult.Success!;
    }
}
