/*
 * Validates a value against the password pattern from IPasswordRequirements, which is resolved
 * from the validation context on every check.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VideoOS.IdentityServer.Services;

namespace VideoOS.IdentityServer.Validators;

public class PasswordRequirementsAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(object value, ValidationContext context)
    {
        IPasswordRequirements? passwordRequirementsService = context.GetService(typeof(IPasswordRequirements)) as IPasswordRequirements;

        if (passwordRequirementsService == null)
            throw new NullReferenceException();

        // A new RegularExpressionAttribute is built on each call, so it uses the current pattern,
        // and it treats a null or empty value as valid.
        bool isValid = new RegularExpressionAttribute(passwordRequirementsService.Pattern).IsValid(value);
        if (!isValid)
            return new ValidationResult(ErrorMessageString);

        return ValidationResult.Success;
    }

    public override bool RequiresValidationContext => true;
}
