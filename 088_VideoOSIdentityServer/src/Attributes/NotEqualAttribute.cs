/*
 * A validation attribute that fails when the value's string form equals that of another property
 * named in the constructor. It also emits data-val attributes so client script can apply the same
 * rule.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Attributes;

public class NotEqualAttribute : ValidationAttribute, IClientModelValidator
{
    private string OtherProperty { get; set; }

    public NotEqualAttribute(string otherProperty)
    {
        OtherProperty = otherProperty;
    }

    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        // The other property is found by reflection on the model's type at validation time.
        var otherProperty = validationContext.ObjectType.GetProperty(OtherProperty);
        var otherPropertyValue = otherProperty.GetValue(validationContext.ObjectInstance);

        // A null on either side passes. The comparison is ordinal and case-sensitive, so "abc"
        // against "ABC" passes.
        if (value != null && otherPropertyValue != null && value.ToString().Equals(otherPropertyValue.ToString()))
        {
            return new ValidationResult(ErrorMessageString);
        }

        return ValidationResult.Success;
    }

    public void AddValidation(ClientModelValidationContext context)
    {
        MergeAttribute(context.Attributes, "data-val", "true");
        MergeAttribute(context.Attributes, "data-val-notequalto", ErrorMessageString);
        MergeAttribute(context.Attributes, "data-val-notequalto-property", $"*.{OtherProperty}");
    }

    private void MergeAttribute(IDictionary<string, string> attributes,
                               string key,
                               string value)
    {
        // Existing keys are kept, so attributes already added by other validators are never
        // overwritten.
        if (!attributes.ContainsKey(key))
        {
            attributes.Add(key, value);
        }
    }
}
