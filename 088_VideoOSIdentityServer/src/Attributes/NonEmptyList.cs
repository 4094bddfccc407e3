/*
 * A validation attribute that fails on null and on any sequence with no elements, checked through
 * the non-generic IEnumerable so any collection type fits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace VideoOS.IdentityServer.Attributes;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false)]
public class NonEmptyList : ValidationAttribute
{
    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        var valueAsCollection = value as System.Collections.IEnumerable;
        if (value == null)
        {
            return new ValidationResult("List must not be null.");
        }
        else if (valueAsCollection.Cast<object>().Count() == 0)
        {
            return new ValidationResult("List must not be empty.");
        }
        return ValidationResult.Success!;
    }
}
