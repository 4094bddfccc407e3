/*
 * Validates a rule by running a fixed sequence of checks and returning the errors of the first
 * check that reports any. Its own checks cover the name, the valid pairings of start and stop
 * trigger types, and the keys of the start conditions. The conditions, the start and stop events,
 * the recurring time and the actions are handed to the validators given to the constructor.
 * Because the sequence stops at the first failing check, a rule with an empty name reports only
 * that error, even when its actions are also invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class RuleModelValidator : IValidator<RuleModel>
    {
        /// <summary>
        /// A step passes when it returns either null or an empty array.
        /// </summary>
        private delegate ValidationError[] ValidatorFunction(IGeminiRequestContext requestContext, RuleModel model);

        private readonly ValidatorFunction[] _validatorFunctions;
        private readonly IValidator<ConditionModel> _conditionsValidator;
        private readonly IValidator<RulePartModel> _eventValidator;
        private readonly IValidator<RuleModel> _actionsValidator;
        private readonly IValidator<RuleModel> _recurringTimeValidator;

        public RuleModelValidator(IValidator<ConditionModel> conditionsValidator, IValidator<RulePartModel> eventValidator, IValidator<RuleModel> actionsValidator, IValidator<RuleModel> recurringTimeValidator)
        {
            _conditionsValidator = conditionsValidator;
            _eventValidator = eventValidator;
            _actionsValidator = actionsValidator;
            _recurringTimeValidator = recurringTimeValidator;

            // Order matters: a later step runs only when every earlier step has passed. Moving a
            // step changes which error a caller sees first.
            _validatorFunctions = new ValidatorFunction[]
            {
                ValidateName,
                ValidateStartTriggerType,
                ValidateStartConditions,
                ValidateStartEvent,
                ValidateStopEvent,
                ValidateRecurringTime,
                ValidateActions,
            };
        }

        public ValidationError[] Validate(IGeminiRequestContext requestContext, RuleModel model)
        {
            foreach (var validatorFunction in _validatorFunctions)
            {
                var errors = validatorFunction(requestContext, model);
                // The null check is needed because the local checks return null on success, while
                // the delegated validators return arrays.
                if (errors != null && errors.Any())
                {
                    return errors;
                }
            }
            
            return Array.Empty<ValidationError>();
        }

        private ValidationError[] ValidateName(IGeminiRequestContext requestContext, RuleModel model)
        {
            // Only null or "" fail here. A name made only of whitespace passes.
            if (string.IsNullOrEmpty(model.Name))
            {
                return new []
                {
                    new ValidationError("Name cannot be null or empty")
                    {
                        PropertyName = nameof(model.Name)
                    }
                };
            }
            return null;
        }

        private ValidationError[] ValidateStartTriggerType(IGeminiRequestContext requestContext, RuleModel model)
        {
            // Timer is valid only as a stop trigger, and None cannot start a rule.
            if (model.RuleStart.TriggerType == TriggerType.None || model.RuleStart.TriggerType == TriggerType.Timer)
            {
                return new[]
                {
                    new ValidationError("Start trigger type <{0}> is not valid!", model.RuleStart.TriggerType)
                    {
                        PropertyName = "StartRuleType"
                    }
                };
            }

            // Example: start RecurringTime with stop Timer fails here, before the RecurringTime
            // check below is reached.
            if (model.RuleStop.TriggerType == TriggerType.Timer && model.RuleStart.TriggerType != TriggerType.Event)
            {
                return new[] { InvalidStopTriggerForStartTrigger(model) };
            }

            // A recurring-time rule has no stop trigger at all.
            if (model.RuleStart.TriggerType == TriggerType.RecurringTime && model.RuleStop.TriggerType != TriggerType.None)
            {
                return new[] { InvalidStopTriggerForStartTrigger(model) };
            }

            // Apart from None and Timer, the stop trigger must mirror the start trigger. Example:
            // start Event with stop Event passes, but start Event with stop TimeInterval fails.
            if (model.RuleStop.TriggerType != TriggerType.None && model.RuleStop.TriggerType != TriggerType.Timer && model.RuleStop.TriggerType != model.RuleStart.TriggerType)
            {
                return new[] { InvalidStopTriggerForStartTrigger(model) };
            }

            // This is reached only after the stop trigger type has been accepted. Example: stop
            // Timer with Delay 0 fails with PropertyName "TimerTime", while Delay 5 passes.
            if (model.RuleStop.TriggerType == TriggerType.Timer && model.RuleStop.Delay <= 0)
            {
                return new[]
                {
                    new ValidationError("Time: <{0}> for stop trigger <{1}> must be greater than zero!", model.RuleStop.Delay, model.RuleStop.TriggerType)
                    {
                        PropertyName = "TimerTime"
                    }
                };
            }

            return null;
        }

        /// <summary>
        /// This builds the error shared by the three stop-trigger mismatch cases, all reported
        /// under "StopRuleType".
        /// </summary>
        private static ValidationError InvalidStopTriggerForStartTrigger(RuleModel model)
        {
            return new ValidationError("Stop trigger type <{0}> is not valid for start trigger type <{1}>!", model.RuleStop.TriggerType, model.RuleStart.TriggerType)
            {
                PropertyName = "StopRuleType"
            };
        }

        private ValidationError[] ValidateStartConditions(IGeminiRequestContext requestContext, RuleModel model)
        {
            // A None key means the condition type was not recognised. It is rejected before any
            // condition is passed to the conditions validator.
            if (model.RuleStart.Conditions.Keys.Any(s => s == ConditionType.None))
            {
                return new[] { new ValidationError("Unsupported condition detected!") };
            }

            // Only time-interval rules require at least one condition. Other trigger types may
            // have none.
            if (model.RuleStart.TriggerType == TriggerType.TimeInterval)
            {
                if (!model.RuleStart.Conditions.Any())
                {
                    return new[] { new ValidationError("Please provide at least one time condition for the time rule.") };
                }
            }

            // Unlike the outer sequence, errors from all conditions are collected here, so every
            // invalid condition is reported at once. An empty array means the step passed.
            List<ValidationError> conditionErrors = new List<ValidationError>();
            foreach (var c in model.RuleStart.Conditions.Values)
            {
                conditionErrors.AddRange(_conditionsValidator.Validate(requestContext, c));
            }

            return conditionErrors.ToArray();
        }

        private ValidationError[] ValidateStartEvent(IGeminiRequestContext requestContext, RuleModel model)
        {
            // The same event validator serves both the start and the stop part.
            return _eventValidator.Validate(requestContext, model.RuleStart);
        }

        private ValidationError[] ValidateStopEvent(IGeminiRequestContext requestContext, RuleModel model)
        {
            return _eventValidator.Validate(requestContext, model.RuleStop);
        }

        private ValidationError[] ValidateActions(IGeminiRequestContext requestContext, RuleModel model)
        {
            return _actionsValidator.Validate(requestContext, model);
        }

        /// <summary>
        /// The whole rule is passed here, not one part of it, so this validator decides for itself
        /// which trigger types it applies to.
        /// </summary>
        private ValidationError[] ValidateRecurringTime(IGeminiRequestContext requestContext, RuleModel model)
        {
            return _recurringTimeValidator.Validate(requestContext, model);
        }
    }
}
