/*
 * Emits the data attributes that client-side unobtrusive validation reads. It reuses the standard
 * regex rule with the IPasswordRequirements pattern, so browser checks follow the same pattern as
 * PasswordRequirementsAttribute on the server.
 */
using Microsoft.AspNetCore.Mvc.DataAnnotations;
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.Extensions.Localization;
using VideoOS.IdentityServer.Services;

namespace VideoOS.IdentityServer.Validators;

public class PasswordRequirementsAttributeAdapter : AttributeAdapterBase<PasswordRequirementsAttribute>
{
    private readonly IPasswordRequirements _passwordRequirements;

    public PasswordRequirementsAttributeAdapter(PasswordRequirementsAttribute attribute, IStringLocalizer? stringLocalizer, IPasswordRequirements passwordRequirements)
        : base(attribute, stringLocalizer!)
    {
        _passwordRequirements = passwordRequirements;
    }

    public override void AddValidation(ClientModelValidationContext context)
    {
        // data-val turns client validation on and data-val-regex carries the message.
        // MergeAttribute keeps any value that is already present instead of overwriting it.
        MergeAttribute(context.Attributes, "data-val", "true");
        MergeAttribute(context.Attributes, "data-val-regex", GetErrorMessage(context));

        var pattern = _passwordRequirements.Pattern;
        MergeAttribute(context.Attributes, "data-val-regex-pattern", pattern);
    }

    /// <summary>
    /// Formats the attribute's error message with the property's display name.
    /// </summary>
    public override string GetErrorMessage(ModelValidationContextBase validationContext) =>
        GetErrorMessage(validationContext.ModelMetadata, validationContext.ModelMetadata.GetDisplayName());
}
