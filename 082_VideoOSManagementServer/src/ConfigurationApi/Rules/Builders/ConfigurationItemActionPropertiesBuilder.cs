/*
 * Turns a rule's start and stop actions into flat configuration properties. Each side gets one
 * list property holding its selected action types, followed by one property per visible action
 * parameter. Action definitions from ActionDefinitionsProvider decide which parameters appear,
 * their key and value type, and whether values are checked by a validator or turned into item
 * paths. Within one action, parameters that resolve to the same name are merged in a sorted
 * dictionary into a single property. Multiple values end up joined with ';'.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders
{
    internal class ConfigurationItemActionPropertiesBuilder : IConfigurationPropertiesBuilder<RuleModel>
    {
        private readonly IValueValidatorFactory _validatorFactory;
        /// <summary>
        /// One provider, created in the constructor, serves two purposes: the per-side list of
        /// action types offered, and each action's parameter definitions.
        /// </summary>
        private readonly ActionDefinitionsProvider _actionValidationModelProvider;

        public ConfigurationItemActionPropertiesBuilder(IValueValidatorFactory validatorFactory,
            IMIPActionProxy drarivelActionProxy, IMIPKindProxy drarivelKindProxy, IRecorderPluginProxy recorderPluginProxy,
            ISiteProxy siteProxy, IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
        {
            _validatorFactory = validatorFactory;
            _actionValidationModelProvider = new ActionDefinitionsProvider(drarivelActionProxy, drarivelKindProxy,
                recorderPluginProxy, siteProxy, geminiApplicationCoreProxy);
        }

        public IEnumerable<Property> Build(IGeminiRequestContext requestContext, RuleModel rule)
        {
            rule.NullCheck(nameof(rule));

            var properties = new List<Property>();
            // Start properties always come before stop properties. Each side passes its own
            // trigger type, so the action types offered can differ between start and stop.
            properties.AddRange(Build(requestContext, rule.RuleStart.Actions, true, rule.RuleStart.TriggerType));
            properties.AddRange(Build(requestContext, rule.RuleStop.Actions, false, rule.RuleStop.TriggerType));

            return properties;
        }

        private IEnumerable<Property> Build(IGeminiRequestContext requestContext, IEnumerable<ActionModel> actions,
            bool isStart, TriggerType ruleType)
        {
            var properties = new List<Property>();

            // A null action list yields no properties, not even the StartActions/StopActions list.
            // An empty list still yields that list property, with an empty value.
            if (actions == null)
            {
                return properties;
            }

            // The selected types are joined with ';', so two actions give their two type names
            // separated by a single ';'.
            var selectedValues = string.Join(";", actions.Select(action => action.ActionType.ToString()));

            IDictionary<string, string> allowedActionTypes =
                _actionValidationModelProvider.GetActionsForDisplay(requestContext, isStart, ruleType);

            properties.Add(GeneralPropertyDefinitions.GetListProperty(selectedValues,
                isStart ? "StartActions" : "StopActions",
                isStart ? ConfigurationApiResources.PropertyRuleStartActions :
                ConfigurationApiResources.PropertyRuleStopActions,
                isStart ? "PropertyRuleStartActions" : "PropertyRuleStopActions", true, allowedActionTypes, true));

            // Parameter properties follow the list property in action order. Their keys carry the
            // side and action type, so the same parameter on two actions does not collide.
            foreach (var action in actions)
            {
                properties.AddRange(GetActionParameters(requestContext, action, isStart));
            }

            return properties;
        }

        private IEnumerable<Property> GetActionParameters(IGeminiRequestContext requestContext, ActionModel action,
            bool isStart)
        {
            // An action type with no definition throws NotSupportedException carrying the type
            // name, which aborts building the whole rule.
            IActionDefinition actionValidationModel = _actionValidationModelProvider.Get(requestContext, action.ActionType);
            if (actionValidationModel == null)
            {
                throw new NotSupportedException(action.ActionType.ToString());
            }

            // ToArray runs the mapping here, so exceptions from MapToBuilderData surface while
            // this action is processed.
            return MapToBuilderData(requestContext, isStart, action, actionValidationModel)
                .Select(CreateProperty)
                .ToArray();
        }

        private static Property CreateProperty(ParameterBuilderData parameter)
        {
            // A parameter with several values becomes one string; for example, two item paths
            // become "path1;path2".
            var value = string.Join(";", parameter.Values);
            // Every parameter property is settable, has summary importance and sort key 100, and
            // shows its full Start/Stop key as display name. The tooltip id falls back to empty.
            return new Property
            {
                Key = parameter.Name,
                Value = value,
                ValueType = ConfigurationItemActionHelper.GetPropertyType(parameter.Definition),
                ValueTypeInfos = GetPropertyTypeInfos(parameter),
                ItemReference = ConfigurationItemActionHelper.IsItemReference(parameter.Definition),
                IsSettable = true,
                DisplayName = parameter.Name,
                ServerValidation = false,
                TranslationId = string.Empty,
                ToolTipTranslationId = parameter.Definition.ToolTipTranslationId ?? String.Empty,
                UIImportance = UIImportance.Summary,
                SortKey = 100
            };
        }

        /// <summary>
        /// The first matching case wins: enum members, then a min/max range (only when both bounds
        /// are set and the type is ranged), then allowed path item types, then allowed key/value
        /// pairs. When none of these applies, the result is null.
        /// </summary>
        private static ValueTypeInfo[] GetPropertyTypeInfos(ParameterBuilderData parameter)
        {
            if (parameter.Definition.ValueType.IsEnum)
            {
                return GeneralPropertyDefinitions.GetEnumValuesFromType(parameter.Definition.ValueType);
            }

            var propertyType = ConfigurationItemActionHelper.GetPropertyType(parameter.Definition);
            if (ConfigurationItemActionHelper.RangedValueTypes.Contains(propertyType) &&
                parameter.Definition.MaxValue != null && parameter.Definition.MinValue != null)
            {
                return PropertyTypesHelper.GetMinMaxRange(
                    parameter.Definition.MinValue.ToString(),
                    parameter.Definition.MaxValue.ToString());
            }

            if (ConfigurationItemActionHelper.PathTypes.Contains(propertyType) && parameter.AllowedTypes != null &&
                parameter.AllowedTypes.Any())
            {
                // Each allowed item type becomes a "PathItemType" info whose value is that type.
                return parameter.AllowedTypes.Select(s => new ValueTypeInfo
                    {
                        Name = "PathItemType",
                        Value = s
                    })
                    .ToArray();
            }

            if (parameter.AllowedKeyValuePairs != null && parameter.AllowedKeyValuePairs.Any())
            {
                // The pair's key becomes the info Value and the pair's value becomes its Name.
                return parameter.AllowedKeyValuePairs.Select(s => new ValueTypeInfo
                    {
                        Name = s.Value,
                        Value = s.Key
                    })
                    .ToArray();
            }

            return null;
        }

        /// <summary>
        /// These two fixed ids are compared as strings in GetItemPath. They are turned into a path
        /// of the parameter's first allowed item type without asking the validator.
        /// </summary>
        private static readonly Guid FromTriggerId = Guid.Parse("00000000-0000-0000-0000-000000000000");
        private static readonly Guid FromMetadataId = Guid.Parse("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// Accumulator for one output property. Name holds the full "Start.Type.name" key, while
        /// the dictionary that holds it is keyed by the short name.
        /// </summary>
        private class ParameterBuilderData
        {
            public string Name { get; set; }

            public List<string> Values { get; set; }

            public List<string> AllowedTypes { get; set; }

            public Dictionary<string, string> AllowedKeyValuePairs { get; set; }

            public RuleParameterDefinition Definition { get; set; }
        }

        private ParameterBuilderData[] MapToBuilderData(
            IGeminiRequestContext requestContext,
            bool isStart,
            ActionModel action,
            IActionDefinition actionValidationModel)
        {
            // The dictionary is keyed by resolved short name and sorted with the default string
            // comparer. Output order within an action therefore follows names, not the order of
            // action.Parameters.
            var builderDataCollection = new SortedDictionary<string, ParameterBuilderData>();
            foreach (var parameter in action.Parameters.Values)
            {
                // A parameter is matched by definition key first, then by XmlName. Parameters
                // matching neither are dropped without error.
                if (!actionValidationModel.Parameters.TryGetValue(parameter.Name, out var validationModel))
                {
                    validationModel =
                        actionValidationModel.Parameters.Values.FirstOrDefault(p => p.XmlName == parameter.Name);
                    if (validationModel == null)
                    {
                        continue;
                    }
                }

                string parameterToAppend = null;
                string parameterToAppendValue = null;
                // A definition with ParameterToAppend packs two values into one parameter. The
                // first stays here and the second feeds a synthetic parameter built below.
                // Anything other than exactly two Values throws ArgumentException.
                if (!string.IsNullOrEmpty(validationModel.ParameterToAppend))
                {
                    parameterToAppend = validationModel.ParameterToAppend;
                    if (parameter.Values.Length != 2)
                    {
                        throw new ArgumentException(
                            $"Incorrect format of parameter {parameter.Name} value: {parameter.Value}");
                    }

                    parameterToAppendValue = parameter.Values[1];
                    // This writes the first part back into the incoming parameter object, so the
                    // action's own parameter is changed by building properties.
                    parameter.Value = parameter.Values[0];
                }

                AppendOrUpdateBuilderData(
                    requestContext,
                    builderDataCollection,
                    isStart,
                    action,
                    parameter,
                    validationModel);

                // The synthetic parameter is built only when the appended name has its own
                // definition; otherwise the second value is discarded.
                if (parameterToAppend != null &&
                    actionValidationModel.Parameters.TryGetValue(parameterToAppend, out var parameterToAppendModel))
                {
                    var parameterToAppendActionParameter = new RuleParameter
                    {
                        ExcludeFromDatabase = true,
                        Value = parameterToAppendValue,
                        Name = parameterToAppend
                    };

                    AppendOrUpdateBuilderData(
                        requestContext,
                        builderDataCollection,
                        isStart,
                        action,
                        parameterToAppendActionParameter,
                        parameterToAppendModel);
                }
            }

            return builderDataCollection.Select(s => s.Value).ToArray();
        }

        private void AppendOrUpdateBuilderData(
            IGeminiRequestContext requestContext,
            SortedDictionary<string, ParameterBuilderData> builderDataCollection,
            bool isStart,
            ActionModel action,
            RuleParameter parameter,
            RuleParameterDefinition validationModel)
        {
            // Hidden parameters contribute nothing, even when they carry values.
            if (!validationModel.IsVisible)
            {
                return;
            }

            // The name is PropertyName if set, else the parameter name. Any definition with an
            // XmlName overrides this with the definition's Name, so a parameter found via XmlName
            // is shown under that Name.
            var name = string.IsNullOrEmpty(validationModel.PropertyName) ? parameter.Name : validationModel.PropertyName;
            if (!string.IsNullOrEmpty(validationModel.XmlName))
            {
                name = validationModel.Name;
            }

            var values = GetParameterValues(requestContext, parameter, validationModel, action.Parameters);
            // A later parameter resolving to the same name merges into the existing entry, and
            // Definition stays the first one. Dictionary.Add throws ArgumentException if a
            // key/value pair key repeats across the merged definitions.
            if (builderDataCollection.TryGetValue(name, out var builderData))
            {
                builderData.Values.AddRange(values);
                builderData.AllowedTypes.AddRange(validationModel.AllowedItemTypes);
                foreach (var pair in validationModel.AllowedKeyValuePairs)
                {
                    builderData.AllowedKeyValuePairs.Add(pair.Key, pair.Value);
                }
            }
            else
            {
                // For example, a start action of type T with resolved name N gets the key
                // "Start.T.N".
                var key =
                    $"{(isStart ? "Start" : "Stop")}.{action.ActionType}.{name}";
                builderData = new ParameterBuilderData
                {
                    Name = key,
                    Definition = validationModel,
                    AllowedTypes = validationModel.AllowedItemTypes.ToList(),
                    AllowedKeyValuePairs = validationModel.AllowedKeyValuePairs.ToDictionary(p => p.Key, p => p.Value),
                    Values = values.ToList()
                };
                builderDataCollection[name] = builderData;
            }
        }

        private string[] GetParameterValues(
            IGeminiRequestContext requestContext,
            RuleParameter parameter,
            RuleParameterDefinition validationModel,
            IDictionary<string, RuleParameter> parameters)
        {
            // An empty parameter gives no values, but its property is still created, with an empty
            // value.
            if (parameter.IsEmpty)
            {
                return new string[0];
            }

            var values = parameter.Values;

            // Values pass through unchanged when no validator type is set or the factory returns
            // none.
            if (validationModel.ValidatorType == null)
            {
                return values;
            }

            var validator = _validatorFactory.GetValidator(validationModel.ValidatorType);
            if (validator == null)
            {
                return values;
            }

            // A Guid, or a Guid array restricted to allowed item types, becomes item path text.
            // All other values are validated one by one.
            if (validationModel.ValueType == typeof(Guid) ||
                (validationModel.ValueType == typeof(Guid[]) && validationModel.AllowedItemTypes != null &&
                 validationModel.AllowedItemTypes.Any()))
            {
                return values.Select(x => GetItemPath(requestContext, validator, validationModel, x, parameters))
                    .ToArray();
            }
            else
            {
                return values.Select(x => GetParameterValue(requestContext, validator, x, parameters)).ToArray();
            }
        }

        private static string GetParameterValue(IGeminiRequestContext requestContext, IValueValidator validator, string value,
            IDictionary<string, RuleParameter> parameters)
        {
            // A failing value becomes an empty string and keeps its position, so ["a","b"] with
            // "b" invalid joins to "a;".
            if (!validator.Validate(requestContext, value, null, parameters))
            {
                return "";
            }

            return value;
        }

        private static string GetItemPath(
            IGeminiRequestContext requestContext,
            IValueValidator validator,
            RuleParameterDefinition validationModel,
            string value,
            IDictionary<string, RuleParameter> parameters)
        {
            // Either fixed id becomes a path of the first allowed item type. An empty allowed list
            // throws ArgumentException naming the parameter.
            if (value == FromTriggerId.ToString() || value == FromMetadataId.ToString())
            {
                if (!validationModel.AllowedItemTypes.Any())
                {
                    throw new ArgumentException("Allowed Item Types does not contain data for parameter " + validationModel.Name);
                }

                return ConfigurationItemPath.CreateItemPath(validationModel.AllowedItemTypes[0], value).Text;
            }

            // For other ids the validator supplies the item type. If it returns null or empty,
            // "Unknown" is used, so the value still appears as a path.
            var itemType = validator.GetItemType(requestContext, value, parameters);
            ConfigurationItemPath itemPath = string.IsNullOrEmpty(itemType)
                ? ConfigurationItemPath.CreateItemPath("Unknown", value)
                : ConfigurationItemPath.CreateItemPath(itemType, value);
            return itemPath.Text;
        }
    }
}
