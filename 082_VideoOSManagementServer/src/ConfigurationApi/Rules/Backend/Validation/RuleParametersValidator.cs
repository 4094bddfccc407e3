/*
 * Checks a rule's parameter values against their definitions and collects every error found, not
 * only the first. For each definition, the steps listed in the class summary run in order. The
 * first step that records an error ends that definition's checks, so each definition yields at
 * most one group of errors. Parameters are found by their definition's Name, or by its XmlName as
 * a fallback. Guid values and values with a ValidatorType are checked through validators obtained
 * from the injected factory, which passes the request context and the whole parameter set on to
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    /// <summary>
    /// Rule parameters are checked in these steps:
    /// 1. Check for absent parameter - each parameter defined in the parameter definitions must be present in the parameters, unless ExcludeFromDatabase is set.
    /// 2. Check for absent value - in case a parameter is present but contains an empty list of values, an error is generated unless EmptyAllowed is set.
    /// 3. Check types - each value of the parameter must be convertible to the type defined in ValueType.
    /// 4. Check bounds - for parameters comparable by design e.g. Int32 there can be defined value limits in <see cref="RuleParameterDefinition.MinValue"/> and <see cref="RuleParameterDefinition.MaxValue"/>.
    /// 5. Check guids - for the parameter of type Guid or Guid[], each value is checked by the parameter's validator: against the allowed DRARIVEL kinds if any are defined,
    ///    otherwise against the allowed item types if any are defined, and finally for its existence in the database.
    /// </summary>

    internal class RuleParametersValidator : IParametersValidator
    {
        /// <summary>
        /// Supplies the value validator for a definition's ValidatorType. It is used by both the
        /// Guid checks and the general content check.
        /// </summary>
        private readonly IValueValidatorFactory _validatorFactory;
        /// <summary>
        /// FromTriggerId and FromMetadataId are placeholder ids; they skip the database and
        /// DRARIVEL-kind checks because no stored object carries them.
        /// </summary>
        private static readonly Guid FromTriggerId = new Guid("00000000-0000-0000-0000-000000000000");
        private static readonly Guid FromMetadataId = new Guid("11111111-1111-1111-1111-111111111111");
        /// <summary>
        /// Values in this set are exempt from the kind check and the existence check, but not from
        /// the allowed-item-type check.
        /// </summary>
        private static readonly HashSet<Guid> ReservedGuids = new HashSet<Guid> { FromMetadataId, FromTriggerId };

        public RuleParametersValidator(IValueValidatorFactory validatorFactory)
        {
            _validatorFactory = validatorFactory;
        }

        /// <summary>
        /// This iterates over the definitions, not over the parameters, so a parameter that has no
        /// definition is never checked.
        /// </summary>
        public ValidationError[] Validate(IGeminiRequestContext requestContext, IDictionary<string, RuleParameter> parameters, IDictionary<string, RuleParameterDefinition> paramDefs)
        {
            if (parameters == null)
            {
                return new[] { new ValidationError("Parameters cannot be null!") };
            }

            // A null parameter set becomes a validation error, whereas a missing definition set
            // fails through NullCheck.
            paramDefs.NullCheck();
            var errors = new List<ValidationError>(parameters.Count);
            foreach (var paramDef in paramDefs.Values)
            {
                // Each step returns true once it has recorded an error, which stops further checks
                // for this definition. The later steps also return true, without adding an error,
                // when a required parameter is absent, so an absence is reported only once.
                if (IsAbsentParameter(parameters, paramDef, errors))
                {
                    continue;
                }

                if (IsObligatoryValueAbsent(parameters, paramDef, errors))
                {
                    continue;
                }

                if (IsWrongParameterType(parameters, paramDef, errors))
                {
                    continue;
                }

                // The result is not used, because any problem has already been added to the errors
                // list.
                IsValueInvalid(requestContext, parameters, paramDef, errors);
            }

            return errors.ToArray();
        }

        /// <summary>
        /// The error is reported under the definition's PropertyName when one is set, and under its
        /// Name otherwise.
        /// </summary>
        private static string PropertyName(RuleParameterDefinition paramDef)
        {
            if (string.IsNullOrEmpty(paramDef.PropertyName) == false)
            {
                return paramDef.PropertyName;
            }

            return paramDef.Name;
        }

        private static bool IsAbsentParameter(IDictionary<string, RuleParameter> parameters, RuleParameterDefinition paramDef, List<ValidationError> errors)
        {
            // A parameter whose definition is ExcludeFromDatabase may be absent without causing an
            // error.
            if (!paramDef.ExcludeFromDatabase && !TryGetParameter(parameters, paramDef, out _))
            {
                errors.Add(new ValidationError("Missing required parameter: {0}", paramDef.Name)
                {
                    PropertyName = PropertyName(paramDef)
                });

                return true;
            }

            return false;
        }

        private static bool TryGetParameter(IDictionary<string, RuleParameter> parameters, RuleParameterDefinition paramDef, out RuleParameter parameter)
        {
            // Name is tried first. XmlName is tried only when it is non-empty and Name is not
            // found.
            return parameters.TryGetValue(paramDef.Name, out parameter) || (!string.IsNullOrEmpty(paramDef.XmlName) && parameters.TryGetValue(paramDef.XmlName, out parameter));
        }

        private static bool IsObligatoryValueAbsent(IDictionary<string, RuleParameter> parameters, RuleParameterDefinition paramDef, List<ValidationError> errors)
        {
            if (!TryGetParameter(parameters, paramDef, out RuleParameter parameter))
            {
                // An absent parameter has already been reported by IsAbsentParameter, so this only
                // signals the loop to stop, without adding a second error.
                return !paramDef.ExcludeFromDatabase;
            }

            if (!parameter.IsEmpty)
            {
                return false;
            }

            if (!paramDef.EmptyAllowed)
            {
                errors.Add(new ValidationError("At least one value required for parameter {0} of type {1}", paramDef.Name, paramDef.ValueType)
                {
                    PropertyName = PropertyName(paramDef)
                });
                return true;
            }
            // An empty parameter that is allowed to be empty still fails when its paired parameter
            // is also empty. Only one side of the pair reports this, so the error is not
            // duplicated. The pair is looked up by the PairedParameter key directly; if it is not
            // found under that key, no pair error is reported.
            if (ShouldValidatePairedParameter(paramDef) && parameters.TryGetValue(paramDef.PairedParameter, out RuleParameter pairedParameter) && pairedParameter.IsEmpty)
            {
                errors.Add(new ValidationError("At least one of parameters {0} and {1} must have at least one value", paramDef.Name, paramDef.PairedParameter)
                {
                    PropertyName = PropertyName(paramDef)
                });
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only one of two paired parameters should be validated. Results from them must be exclusive - this is done in such a way by taking the parameter with greater name, if the
        /// name is the same, takes the current one. 
        /// </summary>
        private static bool ShouldValidatePairedParameter(RuleParameterDefinition paramDef)
        {
            if (string.IsNullOrEmpty(paramDef.PairedParameter))
            {
                return false;
            }

            // Example: Name "StartTime" paired with "EndTime" sorts as ["StartTime","EndTime"] in
            // descending order. Only StartTime reports the pair error, while EndTime returns false
            // here.
            return string.Equals(paramDef.Name, new[] { paramDef.Name, paramDef.PairedParameter }.OrderByDescending(s => s).First(), StringComparison.Ordinal);
        }

        private static bool IsWrongParameterType(IDictionary<string, RuleParameter> parameters, RuleParameterDefinition paramDef, List<ValidationError> errors)
        {
            if (!TryGetParameter(parameters, paramDef, out RuleParameter parameter))
            {
                return !paramDef.ExcludeFromDatabase;
            }

            // An allowed empty parameter has no values to convert, so it skips the type check.
            if (paramDef.EmptyAllowed && parameter.IsEmpty)
            {
                return false;
            }

            if (!paramDef.ValueType.IsArray)
            {
                // A non-array parameter converts only its single Value, so other entries in Values
                // are not checked here.
                if (CheckParameterType(paramDef, parameter, parameter.Value, paramDef.ValueType, false, errors) == false)
                {
                    return true;
                }
            }
            else
            {
                var valueType = paramDef.ValueType.GetElementType();
                // Any stops at the first value that fails to convert, so only that value's error
                // is recorded.
                if (parameter.Values.Any(value => !CheckParameterType(paramDef, parameter, value, valueType, isPartOfArray: true, errors)))
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsValueInvalid(IGeminiRequestContext requestContext, IDictionary<string, RuleParameter> parameters, RuleParameterDefinition paramDef, List<ValidationError> errors)
        {
            if (!TryGetParameter(parameters, paramDef, out RuleParameter parameter))
            {
                return !paramDef.ExcludeFromDatabase;
            }
            // Bounds apply only when both MinValue and MaxValue are set and the value type is a
            // comparable value type.
            if (paramDef.MinValue != null && paramDef.MaxValue != null && IsComparableValueType(paramDef.ValueType))
            {
                bool boundCheckResult;
                if (!paramDef.ValueType.IsArray)
                {
                    boundCheckResult = CheckValueBounds(parameter.Value, paramDef, paramDef.ValueType, errors);
                }
                else
                {
                    boundCheckResult = CheckArrayValueBounds(parameter, paramDef, errors);
                }
                // When a value is out of bounds, its error has been recorded, and the
                // allowed-values, Guid and validator checks are skipped for this parameter.
                if (boundCheckResult)
                {
                    return false;
                }
            }

            // When allowed key-value pairs are defined, each value must be one of the keys.
            // Example: keys {"A","B"} with values ["A","C"] fail.
            if (paramDef.AllowedKeyValuePairs != null && paramDef.AllowedKeyValuePairs.Any() && parameter.Values.Any(value => !paramDef.AllowedKeyValuePairs.Keys.Contains(value)))
            {
                errors.Add(new ValidationError("Invalid content of parameter: {0}", paramDef.Name)
                {
                    PropertyName = PropertyName(paramDef)
                });
                return true;
            }
            // A Guid parameter returns here, so its ValidatorType is used only by
            // CheckGuidValuesAgainstDb and never by the general validator check below.
            if (paramDef.ValueType == typeof(Guid) || paramDef.ValueType == typeof(Guid[]))
            {
                return CheckGuidValuesAgainstDb(requestContext, parameter, paramDef, parameters, errors);
            }

            if (paramDef.ValidatorType != null)
            {
                var validator = _validatorFactory.GetValidator(paramDef.ValidatorType);
                // A null value validator from the factory means the content is not checked.
                if (validator != null && parameter.Values.Any(value => !validator.Validate(requestContext, value, null, parameters)))
                {
                    errors.Add(new ValidationError("Invalid content of parameter: {0}", paramDef.Name)
                    {
                        PropertyName = PropertyName(paramDef)
                    });
                    return true;
                }
            }

            return false;
        }

        private static bool IsComparableValueType(Type type)
        {
            var ofType = type.IsArray ? type.GetElementType() : type;
            // Example: Int32 or Int32[] qualifies, while string does not, because it is a
            // reference type.
            return ofType.IsValueType && typeof(IComparable).IsAssignableFrom(ofType);
        }

        private bool CheckGuidValuesAgainstDb(
            IGeminiRequestContext requestContext,
            RuleParameter parameter,
            RuleParameterDefinition paramDef,
            IDictionary<string, RuleParameter> parameters,
            List<ValidationError> errors)
        {
            // Without a validator, a Guid parameter gets no content checks at all.
            if (paramDef.ValidatorType == null)
            {
                return false;
            }

            var validator = _validatorFactory.GetValidator(paramDef.ValidatorType);
            if (validator == null)
            {
                return false;
            }

            if (parameter.IsEmpty)
            {
                return false;
            }

            // Blank entries are rejected before new Guid(s) runs. The values already passed the
            // type check, so the parsing below does not fail on them.
            if (parameter.Values.Any(string.IsNullOrWhiteSpace))
            {
                errors.Add(new ValidationError("Guids cannot be empty string in parameter: {0}", paramDef.Name)
                {
                    PropertyName = PropertyName(paramDef)
                });

                return true;
            }

            // Allowed DRARIVEL kinds take precedence: when any are defined, the allowed item types and
            // the plain existence check are not applied.
            if (paramDef.AllowedDRARIVELKinds.Any())
            {
                return CheckGuidValuesAgainstDRARIVELKinds(requestContext, parameter, paramDef, parameters, validator, errors);
            }

            // When the item-type check finds no mismatch, the existence check still runs. When it
            // finds one, the existence check is skipped.
            if (paramDef.AllowedItemTypes.Any() && CheckGuidValuesAgainstAllowedItemTypes(requestContext, parameter, paramDef, parameters, validator, errors))
            {
                return true;
            }

            var guidsNotInDb = parameter.Values
                .Select(s => new Guid(s))
                .Where(guid => !ReservedGuids.Contains(guid) && !validator.Validate(requestContext, guid, validator.GetItemType(requestContext, guid.ToString(), parameters), parameters))
                .Select(guid => new ValidationError("Invalid value for {0} parameter. Object with id {1} does not exist in the database", paramDef.Name, guid)
                {
                    PropertyName = PropertyName(paramDef)
                })
                .ToArray();
            errors.AddRange(guidsNotInDb);
            return guidsNotInDb.Any();
        }

        private static bool CheckGuidValuesAgainstDRARIVELKinds(
            IGeminiRequestContext requestContext,
            RuleParameter parameter,
            RuleParameterDefinition paramDef,
            IDictionary<string, RuleParameter> parameters,
            IValueValidator validator,
            List<ValidationError> errors)
        {
            // A Guid passes when at least one allowed kind accepts it. Example: with kinds {K1,
            // K2}, a Guid rejected for K1 but accepted for K2 passes.
            return CheckInvalidGuids(parameter.Values
                .Select(s => new Guid(s))
                .Where(guid => !ReservedGuids.Contains(guid) &&
                               !paramDef.AllowedDRARIVELKinds.Any(kind => validator.Validate(requestContext, guid, kind.ToString(), parameters)))
                .ToList(), paramDef, errors);
        }

        private static bool CheckGuidValuesAgainstAllowedItemTypes(
            IGeminiRequestContext requestContext,
            RuleParameter parameter,
            RuleParameterDefinition paramDef,
            IDictionary<string, RuleParameter> parameters,
            IValueValidator validator,
            List<ValidationError> errors)
        {
            try
            {
                // Values whose item type cannot be determined (null) are not flagged here. Any
                // exception from GetItemType or from parsing is turned into an error that carries
                // the exception message.
                return CheckInvalidGuids(parameter.Values
                    .Where(s => validator.GetItemType(requestContext, s, parameters) != null && !paramDef.AllowedItemTypes.Contains(validator.GetItemType(requestContext, s, parameters)))
                    .Select(s => new Guid(s))
                    .ToList(), paramDef, errors);
            }
            catch (Exception ex)
            {
                errors.Add(new ValidationError(ex.Message)
                {
                    PropertyName = PropertyName(paramDef)
                });
                return true;
            }
        }

        private static bool CheckInvalidGuids(List<Guid> invalidGuids, RuleParameterDefinition paramDef, List<ValidationError> errors)
        {
            if (!invalidGuids.Any())
            {
                return false;
            }

            // One error is added for each offending Guid, all under the same property name.
            errors.AddRange(invalidGuids.Select(guid => new ValidationError("Object with id {0} does not match allowed item types of parameter {1}", guid, paramDef.Name)
            {
                PropertyName = PropertyName(paramDef)
            }).ToArray());

            return true;
        }

        private static bool CheckArrayValueBounds(RuleParameter parameter, RuleParameterDefinition paramDef, List<ValidationError> errors)
        {
            // This is equivalent to "any value out of bounds", and it stops at the first one.
            // Example: bounds 1..10 with values ["3","12","15"] record only the error for 12 and
            // return true.
            return !parameter.Values.All(s => !CheckValueBounds(s, paramDef, paramDef.ValueType.GetElementType(), errors));
        }

        private static bool CheckValueBounds(string valueString, RuleParameterDefinition paramDef, Type valueType, List<ValidationError> errors)
        {
            // A null or empty value skips the bounds check and counts as in range.
            if (string.IsNullOrEmpty(valueString))
            {
                return false;
            }
            // The value uses the same invariant-culture conversion as the type check, which has
            // already accepted it. The result must implement IComparable for the cast.
            var value = (IComparable)TypeDescriptor.GetConverter(valueType).ConvertFromString(null, CultureInfo.InvariantCulture, valueString);
            return InternalCheckValue(value, paramDef.MinValue, paramDef.MaxValue, paramDef, errors);
        }

        private static bool InternalCheckValue(IComparable value, IComparable minValue, IComparable maxValue, RuleParameterDefinition paramDef, List<ValidationError> errors)
        {
            // Both bounds are inclusive. Example: with bounds 1..10, the value 10 passes and 11
            // fails.
            if (minValue.CompareTo(value) > 0 || maxValue.CompareTo(value) < 0)
            {
                errors.Add(new ValidationError("Value {0} of parameter {1} is not between {2} and {3}", value, paramDef.Name, minValue, maxValue)
                {
                    PropertyName = PropertyName(paramDef)
                });
                return true;
            }

            return false;
        }

        private static bool CheckParameterType(RuleParameterDefinition paramDef, RuleParameter parameter, string value, Type expectedType, bool isPartOfArray, List<ValidationError> errors)
        {
            try
            {
                // Only the exception matters here. The converted value is discarded.
                TypeDescriptor.GetConverter(expectedType).ConvertFromString(null, CultureInfo.InvariantCulture, value);
            }
            catch (Exception)
            {
                FormErrorMessage(paramDef, parameter, value, expectedType, isPartOfArray, errors);
                return false;
            }

            return true;
        }

        private static void FormErrorMessage(RuleParameterDefinition paramDef, RuleParameter parameter, string value, Type expectedType, bool isPartOfArray, List<ValidationError> errors)
        {
            // For array parameters the message lists all values for context, for example "x of
            // array: 1,x,3".
            var partOfArray = isPartOfArray ? " of array: " + string.Join(",", parameter.Values) : string.Empty;
            errors.Add(new ValidationError("Invalid type of parameter {0} => {1}{2}; Expected to be {3}", parameter.Name, value, partOfArray, GetExpectedTypeString(expectedType))
            {
                PropertyName = PropertyName(paramDef)
            });
        }

        private static string GetExpectedTypeString(Type expectedType)
        {
            // For enums the message lists every allowed member name, while other types show only
            // their short type name, such as Int32.
            return expectedType.IsEnum
                ? string.Format(CultureInfo.InvariantCulture, "of values: {0}", string.Join(",", Enum.GetValues(expectedType).Cast<object>()))
                : string.Format(CultureInfo.InvariantCulture, "of type: {0}", expectedType.Name);
        }
    }
}
