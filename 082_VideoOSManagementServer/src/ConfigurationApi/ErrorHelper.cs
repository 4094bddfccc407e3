/*
 * Builds the failed ValidateResult that is returned when a property does not validate; each result
 * has ValidatedOk false and exactly one ErrorResult. Most helpers pair a resource text with that
 * resource's name as ErrorTextId. The exception helper instead uses the exception message and no
 * text id, and the invalid-property helper does the same when it is given its own text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The validation results that the Configuration API classes return for a property that fails.
    /// </summary>
    internal static class ErrorHelper
    {
        /// <summary>
        /// The error of an exception, on the property it names (PropertyInvalidException's property, or an
        /// ArgumentException's parameter) when the item has it.
        /// </summary>
        internal static ValidateResult CreateValidateResult(Exception exception, IEnumerable<Property> properties)
        {
            // A PropertyInvalidException's property name is preferred, other ArgumentExceptions
            // give their parameter name, and any other exception leaves the name null.
            string name = (exception as PropertyInvalidException)?.PropertyName ?? (exception as ArgumentException)?.ParamName;
            // The match ignores case, so the error takes the item's own spelling of the key: a
            // parameter "name" reports the property "Name". With no match, or with null
            // properties, the raw name is reported.
            var property = properties?.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
            return CreateValidateResult(new ErrorResult { ErrorProperty = property?.Key ?? name, ErrorText = exception.Message });
        }

        internal static ErrorResult ErrorPropertyOutOfRange(Property property)
        {
            return new ErrorResult { ErrorProperty = property.Key, ErrorText = ConfigurationApiResources.ErrorOutOfRange, ErrorTextId = "ErrorOutOfRange" };
        }

        internal static ValidateResult ErrorResultPropertyOutOfRange(Property property)
        {
            return CreateValidateResult(ErrorPropertyOutOfRange(property));
        }

        internal static ValidateResult ErrorResultPropertyInvalid(Property property, string errorText)
        {
            // A null or empty text falls back to the generic invalid-property resource and its id.
            return CreateValidateResult(string.IsNullOrEmpty(errorText)
                ? new ErrorResult { ErrorProperty = property.Key, ErrorText = ConfigurationApiResources.ErrorPropertyInvalid, ErrorTextId = "ErrorPropertyInvalid" }
                : new ErrorResult { ErrorProperty = property.Key, ErrorText = errorText });
        }

        internal static ValidateResult ErrorResultPropertyMissing(string propertyKey)
        {
            return CreateValidateResult(new ErrorResult { ErrorProperty = propertyKey, ErrorText = ConfigurationApiResources.ErrorPropertyNullOrEmpty, ErrorTextId = "ErrorPropertyNullOrEmpty" });
        }

        internal static ValidateResult ErrorResultNameAlreadyExists()
        {
            // Always reported against the property "Name", whatever item it concerns.
            return CreateValidateResult(new ErrorResult { ErrorProperty = "Name", ErrorText = ConfigurationApiResources.ErrorNameAlreadyExists, ErrorTextId = "ErrorNameAlreadyExists" });
        }

        private static ValidateResult CreateValidateResult(ErrorResult error)
        {
            return new ValidateResult { ValidatedOk = false, ErrorResults = new[] { error } };
        }
    }
}
