/*
 * Validates a single rule condition: its parameters are checked against the condition type's
 * definition, and only when they pass does a time-between condition get an extra check that its
 * start and end differ. Parameter errors are renamed to the property paths used for conditions.
 * Where possible they also carry a suggested property, built from the condition after its
 * parameter values are temporarily blanked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Builders;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    class ConditionModelValidator : IValidator<ConditionModel>
    {
        private readonly IParametersValidator _parameterValidator;
        private readonly ConditionDefinitionsProvider _validationModelProvider;

        public ConditionModelValidator(IParametersValidator parametersValidator)
        {
            _parameterValidator = parametersValidator;
            // The provider is created here, and its lookup takes only the condition type.
            _validationModelProvider = new ConditionDefinitionsProvider();
        }

        public ValidationError[] Validate(IGeminiRequestContext requestContext, ConditionModel model)
        {
            model.NullCheck();
            var validationModel = _validationModelProvider.Get(model.ConditionType);
            // A condition type without a definition passes unchecked.
            if (validationModel == null)
            {
                return new ValidationError[0];
            }

            var errors = _parameterValidator.Validate(requestContext, model.Parameters, validationModel.Parameters);
            if (errors.Any())
            {
                // Parameter errors end validation, so the time-between check only runs on
                // parameters that passed. Each error gets the prefix "Condition: <type>" and its
                // mapped property name.
                return errors.Select(s => ValidationError.WithPrefix($"Condition: {model.ConditionType.ToString()}", s, GetPropertyName(model.ConditionType, s.PropertyName), GetEmptyParameterProperty(model, s))).ToArray();
            }

            var validationResults = new List<ValidationError>();
            validationResults.AddRange(ValidateTimeBetweenCondition(model));

            return validationResults.ToArray();
        }

        private static IEnumerable<ValidationError> ValidateTimeBetweenCondition(ConditionModel model)
        {
            if (model.ConditionType != ConditionType.TimeBetween)
            {
                return new ValidationError[0];
            }
            var startTime = model.Parameters.TryGetValue("StartTime",
                out RuleParameter startTimeParameter)
                ? startTimeParameter
                : null;
            var endTime = model.Parameters.TryGetValue("EndTime",
                out RuleParameter endTimeParameter)
                ? endTimeParameter
                : null;
            // A missing value is left to the parameter checks, and this test only compares values
            // that both exist.
            if (startTime == null || endTime == null)
            {
                return new ValidationError[0];
            }

            // The comparison ignores case, so values that differ only in letter case count as
            // identical and fail.
            if (!string.Equals(startTime.Value, endTime.Value, StringComparison.OrdinalIgnoreCase))
            {
                return new ValidationError[0];
            }
            // The error is reported on the path TimeOfDayBetween.StartTime, with no suggested
            // property.
            return new[]
                {ValidationError.WithPrefix($"Condition: {model.ConditionType.ToString()}",
                    new ValidationError("Start and End time must not be identical."),
                    GetPropertyName(model.ConditionType, "StartTime"), null)
                };
        }

        /// <summary>
        /// Maps each listed condition type to one property path, which is used for every error of
        /// that type whichever parameter failed.
        /// </summary>
        private static readonly Dictionary<ConditionType, string> _parameterKeys = new Dictionary<ConditionType, string>
        {
            {ConditionType.WithinTimeProfile, "WithinTimeProfile.TimeProfile"},
            {ConditionType.OutsideTimeProfile, "OutsideTimeProfile.TimeProfile"},
            {ConditionType.DaysOfWeek, "DaysOfWeek.Days"},
            {ConditionType.WithinWindow, "WithinWindow.Window"}
        };

        private static string GetPropertyName(ConditionType type, string parameterName)
        {
            if (type == ConditionType.TimeBetween)
            {
                // For example, parameter EndTime gives TimeOfDayBetween.EndTime.
                return $"TimeOfDayBetween.{parameterName}";
            }
            if (_parameterKeys.TryGetValue(type, out var parameterKey))
            {
                return parameterKey;
            }
            // Types with no mapping yield a null property name.
            return null;
        }

        private static Property GetEmptyParameterProperty(ConditionModel model, ValidationError error)
        {
            if (model == null || model.Parameters == null)
            {
                return null;
            }
            string name = GetPropertyName(model.ConditionType, error.PropertyName);
            var clones = new Dictionary<ConditionType, ConditionModel>();
            // The Values arrays are saved by reference for each parameter. Null parameters are
            // skipped, so they are neither blanked nor restored.
            var originalValues = new List<KeyValuePair<RuleParameter, string[]>>();
            foreach (var parameter in model.Parameters.Values)
            {
                if (parameter == null)
                    continue;

                // This blanks the values on the caller's model itself, not on a copy; they are
                // restored once the property has been built.
                originalValues.Add(new KeyValuePair<RuleParameter, string[]>(parameter, parameter.Values));
                parameter.Value = "";
            }
            // The model itself goes to the builder as a one-entry dictionary keyed by its
            // condition type.
            clones.Add(model.ConditionType, model);
            try
            {
                return ConfigurationItemConditionsBuilder.BuildSingle(name, clones);
            }
            finally
            {
                // Because the restore runs in finally, the saved Values arrays are put back even
                // if building throws.
                foreach (var original in originalValues)
                    original.Key.Values = original.Value;
            }
        }
    }
}
