/*
 * Validates a rule's start and stop action lists in stages, returning at the first stage that
 * finds errors: a missing start action, then invalid or unlicensed action types, then
 * counteractions missing from the opposite rule part. Only after those pass are per-action
 * parameter checks run, and their errors for both parts are gathered together. Action definitions
 * come from a provider built over the injected proxies, and every stage looks actions up by their
 * ActionType key. List and parameter errors carry a ValidProperty, a suggested property built from
 * those definitions that describes the failing field.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.CustomErrorCodes;
using VideoOS.Management.Server.ConfigurationApi.Rules.Extensions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    class ActionsValidator : IValidator<RuleModel>
    {
        /// <summary>
        /// Checks one action's parameter dictionary against its definition's parameter definitions;
        /// it is used for both rule parts.
        /// </summary>
        private readonly IParametersValidator _parameterValidator;
        private readonly ActionDefinitionsProvider _validationModelProvider;

        public ActionsValidator(IParametersValidator parametersValidator, IMIPActionProxy drarivelActionProxy, IMIPKindProxy drarivelKindProxy, IRecorderPluginProxy recorderPluginProxy, ISiteProxy siteProxy, IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
        {
            _parameterValidator = parametersValidator;
            // The definitions provider is created here from the proxies, and the validator keeps
            // no other reference to them.
            _validationModelProvider = new ActionDefinitionsProvider(drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiApplicationCoreProxy);
        }

        public ValidationError[] Validate(IGeminiRequestContext requestContext, RuleModel model)
        {
            model.NullCheck();

            // A null list and an empty list are treated alike, and nothing else is checked until a
            // start action exists.
            if (model.RuleStart.Actions == null || !model.RuleStart.Actions.Any())
            {
                // With no actions passed, GetActionProperty yields an empty type list, so the
                // suggested property only offers the choices for the start trigger type.
                return new[] { new ValidationError("Rule must have at least one start action set") { PropertyName = "StartActions", ValidProperty = GetActionProperty(requestContext, true, model)} };
            }

            // Because each stage returns as soon as it finds errors, the counteraction and
            // parameter checks only run on action types that passed this stage.
            var typeErrors = ValidateActionTypes(requestContext, model);
            if (typeErrors.Any())
            {
                return typeErrors;
            }

            var counterStartErrors = ValidateCounterAction(requestContext, model.RuleStart, model.RuleStop, true);
            if (counterStartErrors.Any())
            {
                return counterStartErrors;
            }

            // The stop part is checked against the start part in the same way, but with fromStart
            // false no hint about an empty opposite part is added.
            var counterStopErrors = ValidateCounterAction(requestContext, model.RuleStop, model.RuleStart, false);
            if (counterStopErrors.Any())
            {
                return counterStopErrors;
            }

            var actionErrors = new List<ValidationError>();
            actionErrors.AddRange(ValidateActionParameters(requestContext, model.RuleStart.Actions, "Start"));
            // A missing stop part counts as having no actions, so only start parameters are
            // checked then.
            actionErrors.AddRange(ValidateActionParameters(requestContext, model.RuleStop?.Actions ?? new ActionModel[] { }, "Stop"));

            // Unlike the earlier stages, errors from both parts are returned together.
            return actionErrors.ToArray();
        }

        /// <summary>
        /// The key has the form "Type" or "Type:Guid". DRARIVEL action types must have exactly one GUID
        /// segment, so "DRARIVELAction" alone or "DRARIVELAction:abc" fails. A key whose first segment is not
        /// an ActionType name fails with the generic message.
        /// </summary>
        private bool IsValidActionType(IGeminiRequestContext requestContext, string key, TriggerType ruleType, bool isStart, out string errorMessage)
        {
            // This message is set first so that every false return without its own message, such
            // as an unparsable type, None or a malformed GUID, reports this generic text.
            errorMessage = string.Format(CultureInfo.InvariantCulture, "Action type(s) for {0} are not valid", isStart ? "start rule" : "stop rule");
            var types = key.Split(':');
            if (types.Any() && Enum.TryParse(types[0], out ActionType type))
            {
                if (type == ActionType.None)
                {
                    return false;
                }
                if (type == ActionType.DRARIVELAction || type == ActionType.DRARIVELAction2)
                {
                    if (types.Length != 2 || !Guid.TryParse(types[1], out Guid _))
                    {
                        return false;
                    }
                }
                // The whole key, GUID included, is passed on, so the rule-type and licence checks
                // apply to the specific action behind a DRARIVEL key.
                if (!_validationModelProvider.IsActionValidForRuleType(requestContext, key, ruleType))
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "Action type {0} for {1} is not valid for rule type {2}", type.ToString(), isStart ? "start rule" : "stop rule",ruleType.ToString());
                    return false;
                }

                // Licensing is only checked after the rule-type check passes, so an action that
                // fails both reports the rule-type message.
                if (!_validationModelProvider.AreRequiredFeaturesLicensed(requestContext, key))
                {
                    // The message lists the features the provider returns for this key, joined
                    // with commas.
                    var features = string.Join(", ", _validationModelProvider.GetActionRequiredFeatures(requestContext, key));
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "Action type {0} for {1} requires licensed feature(s): {2}", type.ToString(), isStart ? "start rule" : "stop rule", features);
                    return false;
                }

                return true;
            }
            return false;
        }

        private ValidationError[] ValidateActionTypes(IGeminiRequestContext requestContext, RuleModel model)
        {
            var errors = new List<ValidationError>();
            var errorMessage = "";
            // Any stops at the first invalid action, so errorMessage holds that action's message
            // and each part yields at most one error, however many actions are bad.
            if (model.RuleStart.Actions.Any(a => !IsValidActionType(requestContext, a.ActionType, model.RuleStart.TriggerType, true, out errorMessage)))
            {
                // The suggested property repeats the submitted start actions that have a
                // definition for the start position and drops the rest.
                errors.Add(new ValidationError(errorMessage) { PropertyName = "StartActions", ValidProperty = GetActionProperty(requestContext, true, model, model.RuleStart.Actions)});
            }

            // The stop list is only checked when a stop part with a non-null list exists, and its
            // errors are listed under StopActions.
            if (model.RuleStop?.Actions != null && model.RuleStop.Actions.Any(a => !IsValidActionType(requestContext, a.ActionType, model.RuleStart.TriggerType, false, out errorMessage)))
            {
                errors.Add(new ValidationError(errorMessage) { PropertyName = "StopActions", ValidProperty = GetActionProperty(requestContext, false, model, model.RuleStop.Actions)});
            }

            return errors.ToArray();
        }

        private ValidationError[] ValidateCounterAction(IGeminiRequestContext requestContext, RulePartModel fromModel, RulePartModel versusModel, bool fromStart)
        {
            // A part without a trigger makes no counteraction demands, even if it holds actions.
            if (fromModel == null || fromModel.TriggerType == TriggerType.None)
            {
                return new ValidationError[0];
            }

            var fromModelName = fromStart ? "RuleStart" : "RuleStop";
            var versusModelName = !fromStart ? "RuleStart" : "RuleStop";
            // The hint about setting StopRuleType is added only when start actions are checked
            // against an absent or trigger-less stop part.
            var versusModelEmptyMessage = fromStart && (versusModel == null || versusModel.TriggerType == TriggerType.None) ? string.Format(CultureInfo.InvariantCulture, " and it to be non-empty (set the {0} property)", "StopRuleType") : "";

            // Each action with a definition whose counteraction is not met yields one error built
            // from the action type, the two part names, the required counteraction type and the
            // hint; actions without a definition are skipped. For example, a start action whose
            // definition names counteraction Y, in a rule with no stop part, reports RuleStart, Y,
            // RuleStop and the StopRuleType hint.
            return (fromModel.Actions ?? new ActionModel[] { })
                .Select(action => new
                {
                    action,
                    validationModel = _validationModelProvider.Get(requestContext, action.ActionType)
                })
                .Where(s => s.validationModel != null)
                .Where(s => !TestForValidCounterAction(versusModel, s.validationModel))
                .Select(s => new ValidationError($"{{0}} action in {{1}} requires {{2}} action set in {{3}}{{4}}", s.action.ActionType, fromModelName, s.validationModel.CounteractionActionType, versusModelName, versusModelEmptyMessage) { PropertyName = fromStart ? "StartActions" : "StopActions"})
                .ToArray();
        }

        private static bool TestForValidCounterAction(RulePartModel versusModel, IActionDefinition validationModel)
        {
            // The check is met when the definition needs no counteraction, which is marked by the
            // string form of ActionType.None, or when the opposite part has a trigger and holds an
            // action whose type string equals the counteraction type exactly, with case counted.
            return validationModel.CounteractionActionType == ActionType.None.ToString() ||
                   (versusModel != null
                    && versusModel.TriggerType != TriggerType.None
                    && versusModel.Actions != null
                    && versusModel.Actions.Any(a => a.ActionType == validationModel.CounteractionActionType));
        }

        private ValidationError[] ValidateActionParameters(IGeminiRequestContext requestContext, IEnumerable<ActionModel> actions, string actionPrefix)
        {
            var errors = new List<ValidationError>();
            foreach (var action in actions)
            {
                // Actions without a definition have no parameter rules to check.
                var validationModel = _validationModelProvider.Get(requestContext, action.ActionType);
                if (validationModel == null)
                {
                    continue;
                }
                var actionValidationErrors = _parameterValidator.Validate(requestContext, action.Parameters, validationModel.Parameters);
                if (actionValidationErrors.Any())
                {
                    errors.AddRange(actionValidationErrors
                        .Select(s =>
                        {
                            // The definition is matched on either its PropertyName or its Name, so
                            // it is found whichever form the parameter validator reported.
                            var definition = validationModel.Parameters.Values.FirstOrDefault(x => x.PropertyName == s.PropertyName || x.Name == s.PropertyName);
                            return ValidationError.WithPrefix($"Action: {action.ActionType}", s, GetActionParameterPropertyName(actionPrefix, action.ActionType, s.PropertyName, definition), GetValidPropertyForActionParameter(requestContext, actionPrefix, action, s));
                        }));
                }
            }
            return errors.ToArray();
        }

        private Property GetValidPropertyForActionParameter(IGeminiRequestContext requestContext, string actionPrefix, ActionModel action, ValidationError error)
        {
            // Here the match uses PropertyName and falls back to Name only when PropertyName is
            // null, which is narrower than the match in ValidateActionParameters.
            var validationModel = _validationModelProvider.Get(requestContext, action.ActionType);
            var definition = validationModel?.Parameters.Values
                .FirstOrDefault(x => (x.PropertyName ?? x.Name) == error.PropertyName);
            // Unknown or hidden parameters get no suggested property.
            if (definition == null || !definition.IsVisible)
            {
                return null;
            }

            // A suggestion already supplied by the parameter validator takes precedence over one
            // built here.
            if (error.ValidProperty != null)
            {
                return error.ValidProperty;
            }

            // Only a parameter missing from the action gets a suggestion, built from the
            // definition with its default value or an empty string; a parameter that is present
            // but has a bad value gets none.
            if (!action.Parameters.Keys.Contains(error.PropertyName))
            {
                var actionParameterPropertyName = GetActionParameterPropertyName(actionPrefix, action.ActionType, error.PropertyName, definition);
                var defaultValue = definition.DefaultValue ?? "";
                return ConfigurationItemActionHelper.GetProperty(definition, actionParameterPropertyName, defaultValue);
            }
            return null;
        }

        private Property GetActionProperty(IGeminiRequestContext requestContext, bool isStart, RuleModel model, IEnumerable<ActionModel> actions = null)
        {
            // Example: actions of types A, None and B, where A and B have definitions for this
            // position, give "A;B". None, unknown types and types meant for the other position are
            // left out.
            var types = "";
            if (actions != null)
            {
                var first = true;
                foreach (var c in actions)
                {
                    if (c.ActionType == ActionType.None.ToString())
                    {
                        continue;
                    }
                    var validationModel = _validationModelProvider.Get(requestContext, c.ActionType);
                    if (validationModel == null || !ConfigurationItemActionHelper.IsCorrectPosition(isStart, validationModel.Position))
                    {
                        continue;
                    }
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        types += ";";
                    }
                    types += c.ActionType.ToString();
                }
            }

            var tag = isStart ? "StartActions" : "StopActions";
            // For a stop property the stop part's trigger type is read, so isStart false is only
            // passed when RuleStop is non-null, as in the type stage.
            return
                GeneralPropertyDefinitions.GetListProperty(types, tag,
                    isStart ? ConfigurationApiResources.PropertyRuleStartActions : ConfigurationApiResources.PropertyRuleStopActions,
                    isStart ? nameof(ConfigurationApiResources.PropertyRuleStartActions) : nameof(ConfigurationApiResources.PropertyRuleStopActions),
                    true,
                    _validationModelProvider.GetActionsForDisplay(requestContext, isStart, isStart ? model.RuleStart.TriggerType : model.RuleStop.TriggerType));
        }

        private static string GetActionParameterPropertyName(string actionPrefix, string actionType, string parameterName, RuleParameterDefinition definition)
        {
            // A non-empty PropertyName on the definition replaces the reported name. For example,
            // prefix Stop, type X and parameter Camera with no definition give "Stop.X.Camera".
            parameterName = !string.IsNullOrEmpty(definition?.PropertyName) ? definition.PropertyName : parameterName;
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", actionPrefix, actionType, parameterName);
        }
    }
}
