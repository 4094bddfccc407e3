using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Methods;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.Properties;

// ReSharper disable once CheckNamespace
namespace VideoOS.Management.Server.ConfigurationApi.Rules
{
    // Handles shared functionality of actions steps.
    internal abstract class ActionsStepBase : StepBase
    {
        protected readonly string ActionsPropertyKey;
        private readonly bool _isStartAction;
        private readonly string _actionPrefix;

        protected ActionsStepBase(bool isStartAction, 
            IMIPActionProxy drarivelActionProxy, 
            IMIPKindProxy drarivelKindProxy,
            IRecorderPluginProxy recorderPluginProxy,
            ISiteProxy siteProxy,
            IGeminiApplicationCoreProxy geminiApplicationCoreProxy) 
            : base(drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiApplicationCoreProxy)
        {
            _isStartAction = isStartAction;
            if (isStartAction)
            {
                ActionsPropertyKey = "StartActions";
                _actionPrefix = "Start";
            }
            else
            {
                ActionsPropertyKey = "StopActions";
                _actionPrefix = "Stop";
            }
        }

        // Gets the current properties.
        // Returns all the chosen actions and their parameters, lastPropertyKey is contains the last action or parameter property key.
        public override List<Property> GetCurrentProperties(IGeminiRequestContext requestContext, ConfigurationItem item, out string lastPropertyKey)
        {
            lastPropertyKey = "";
            var properties = new List<Property>();

            // With no actions chosen yet, nothing is shown and lastPropertyKey stays "".
            if (!item.TryGetPropertyValue(ActionsPropertyKey, out var actions))
                return properties;

            properties.Add(GetActionsProperty(requestContext, ActionsPropertyKey, actions,
                _isStartAction, item));

            var actionDefinitions = 
                GetSelectedActionTypes(actions).Select(at => _definitionsProvider.Get(requestContext, at));

            foreach (var definition in actionDefinitions)
            {
                // A later action without filled parameters keeps the last key found before it, so
                // after the loop lastPropertyKey holds the last filled parameter key of any action.
                AddParameterProperties(item, properties, definition, out var definitionLastKey);
                lastPropertyKey = string.IsNullOrEmpty(definitionLastKey) ? lastPropertyKey : definitionLastKey;
            }

            // Falls back to the actions key so the caller can tell that actions were chosen but no
            // parameters have values yet.
            lastPropertyKey = string.IsNullOrEmpty(lastPropertyKey) ? ActionsPropertyKey : lastPropertyKey;

            return properties;
        }

        // Gets the next properties.
        // Returns the next action or parameter after lastPropertyKey.
        public override List<Property> GetNextProperties(IGeminiRequestContext requestContext, ConfigurationItem item, string lastPropertyKey)
        {
            var properties = new List<Property>();
            // An empty lastPropertyKey means the step has just begun, so only the empty actions
            // list is offered.
            if (string.IsNullOrEmpty(lastPropertyKey))
            {
                properties.Add(GetActionsProperty(requestContext, ActionsPropertyKey, "", _isStartAction, item));
                return properties;
            }

            if (!item.TryGetPropertyValue(ActionsPropertyKey, out var actions))
                throw new ArgumentException("start actions property must have a value");

            var actionDefinitions = 
                GetSelectedActionTypes(actions).Select(at => _definitionsProvider.Get(requestContext, at));
            
            foreach (var definition in actionDefinitions)
            {
                if (definition != null)
                    AddMissingParameterProperties(item, properties, definition, lastPropertyKey != ActionsPropertyKey);
            }

            return properties;
        }

        /// <summary>
        /// Adds all the required properties that has no value, or property already exists but with a value from a non definite choice.
        /// </summary>
        private void AddMissingParameterProperties(ConfigurationItem item, List<Property> result,
            IActionDefinition definition, bool skipExisting = false)
        {
            // First add every missing required property
            foreach (var parameter in definition.Parameters.Values)
            {
                if (!parameter.IsVisible) continue;

                var name = !string.IsNullOrEmpty(parameter.PropertyName) ? parameter.PropertyName : parameter.Name;
                var propertyName = _actionPrefix + "." + definition.ActionType + "." + name;

                
                // Properties with values are left out only when skipExisting is set.
                if (skipExisting && item.IsPropertyValuePresent(propertyName)) continue;

                // Two selected actions can map to the same property name; then the value type
                // infos are merged instead of adding a duplicate key.
                if (result.Any(x => x.Key == propertyName))
                {
                    // Property exists so we need to update it to possibly hold new values
                    // This could happen for example if the user chooes a non-definite value for a drop down
                    // We need to use the selected value of the already existing property to get the right 
                    // value type info. 
                    var existingProperty = result.Single(x => x.Key == propertyName);

                    // Creates resulting valueTypeInfos by adding the parameter valuetypeinfos
                    existingProperty.ValueTypeInfos = MergeValueTypeInfos(existingProperty.ValueTypeInfos, parameter);

                    // Continue since no new property is required
                    continue;
                }
                
                var defaultValue = "";
                if (parameter.AutoGenerated)
                {
                    // For path parameters, the default is turned into an item path typed with the
                    // first allowed item type.
                    if (parameter.SpecialPropertyType == "Path" && parameter.AllowedItemTypes.Length > 0)
                    {
                        defaultValue = ConfigurationItemPath.CreateItemPath(parameter.AllowedItemTypes[0], parameter.DefaultValue).Text;
                    }
                    else
                    {
                        defaultValue = parameter.DefaultValue;
                    }
                }

                result.Add(ConfigurationItemActionHelper.GetProperty(parameter, propertyName, defaultValue));
            }
        }

        // Checks if the actions are complete, that is all the required parameters has values.
        protected bool AreActionsComplete(ConfigurationItem item, IEnumerable<IActionDefinition> actionDefinitions)
        {
            // Null definitions count as complete, matching how GetNextProperties skips them.
            return actionDefinitions.All(x => x == null || AreActionParametersRequiredAndPresent(item, x, x.ActionType));
        }

        // Checks if all parameters of the definition that has AutoGenerate==false are present.
        private bool AreActionParametersRequiredAndPresent(ConfigurationItem item, IActionDefinition actionDefinition, string actionType)
        {
            return actionDefinition.Parameters.Values.All(def => IsRequiredParameterPresent(item, def, actionType));
        }

        // Checks if a required parameter is present.
        private bool IsRequiredParameterPresent(ConfigurationItem item,
            RuleParameterDefinition parameterDefinition, string actionType)
        {
            // Hidden parameters are never asked for, so they never block completion.
            if (!parameterDefinition.IsVisible) return true;
            var name = !string.IsNullOrEmpty(parameterDefinition.PropertyName) ? parameterDefinition.PropertyName : parameterDefinition.Name;

            var propertyName = _actionPrefix + "." + actionType + "." + name;

            var emptyAllowed = (parameterDefinition.EmptyAllowed || parameterDefinition.AutoGenerated) && string.IsNullOrEmpty(parameterDefinition.PairedParameter);
            if (!emptyAllowed)
            {
                if (!item.IsPropertyValuePresent(propertyName))
                {
                    return false;
                }
            }
            else if (!item.IsPropertyPresent(propertyName))
            {
                return false;
            }
            return true;
        }

        // Merges the valueTypeInfos by adding the valuetypeInfos of the paramater to the end of the existing ones
        protected static ValueTypeInfo[] MergeValueTypeInfos(ValueTypeInfo[] valueTypeInfos, RuleParameterDefinition parameter)
        {
            var parameterValueTypeInfos = ConfigurationItemActionHelper.GetValueTypeInfos(parameter);
            // The parameter's infos are appended after the existing ones, so earlier choices keep
            // their order.
            var valueTypeInfosListed = valueTypeInfos.ToList();
            valueTypeInfosListed.AddRange(parameterValueTypeInfos);
            return valueTypeInfosListed.ToArray();
        }

        // Gets the actions property for either trigger or action
        protected Property GetActionsProperty(IGeminiRequestContext requestContext, string actionsPropertyKey, string actionsPropertyValue, bool isStart, ConfigurationItem item)
        {
            // The offered actions depend on both the start/stop side and the rule type stored on
            // the item.
            var actions = _definitionsProvider.GetActionsForDisplay(requestContext, isStart, GetRuleType(item, isStart));
            return GeneralPropertyDefinitions.GetListProperty(actionsPropertyValue, actionsPropertyKey,
                isStart ? ConfigurationApiResources.PropertyRuleStartActions : ConfigurationApiResources.PropertyRuleStopActions,
                isStart ? nameof(ConfigurationApiResources.PropertyRuleStartActions) : nameof(ConfigurationApiResources.PropertyRuleStopActions), 
                isSettable: true, valueTypeInfos: actions);
        }

        // Add parameterproperties and set the last property key
        // lastPropertyKey is set to the last parameter key or "" if no parameters was added.
        private void AddParameterProperties(ConfigurationItem item, List<Property> result, IActionDefinition definition, out string lastPropertyKey)
        {
            lastPropertyKey = "";

            if (definition == null) return;

            foreach (var parameter in definition.Parameters.Values)
            {
                // Hidden parameters are also included here when the item holds a value for them,
                // unlike in AddMissingParameterProperties.
                var propertyName = GetPropertyName(definition.ActionType.ToString(), parameter);

                if (item.TryGetPropertyValue(propertyName, out var value))
                {
                    if (result.Any(x => x.Key == propertyName))
                    {
                        // Property exists so we need to update it to possibly hold new values
                        // This could happen for example if the user chooes a non-definite value for a drop down
                        // We need to use the selected value of the already existing property to get the right 
                        // value type info. 
                        var existingProperty = result.Single(x => x.Key == propertyName);

                        // Creates resulting valueTypeInfos by adding the parameter valuetypeinfos
                        existingProperty.ValueTypeInfos = MergeValueTypeInfos(existingProperty.ValueTypeInfos, parameter);
                    }
                    else
                    {
                        result.Add(ConfigurationItemActionHelper.GetProperty(parameter, propertyName, value));
                    }
                    // Set only for parameters the item has values for, so it ends up as the last
                    // filled key.
                    lastPropertyKey = propertyName;
                }
            }
        }

        // Returns the full key for a property in an action.
        private string GetPropertyName(string actionType, RuleParameterDefinition definition)
        {
            var name = !string.IsNullOrEmpty(definition.PropertyName) ? definition.PropertyName : definition.Name;
            return _actionPrefix + "." + actionType + "." + name;
        }

        /// <summary>
        /// A missing or unparsable "StartRuleType"/"StopRuleType" value gives TriggerType.None.
        /// </summary>
        private static TriggerType GetRuleType(ConfigurationItem item, bool isStart)
        {
            var ruleTypeProperty = isStart ? "StartRuleType" : "StopRuleType";
            if (item.TryGetPropertyValue(ruleTypeProperty, out var ruleTypeValue) && Enum.TryParse<TriggerType>(ruleTypeValue, out var type))
            {
                return type;
            }

            return TriggerType.None;
        }
    }
}
