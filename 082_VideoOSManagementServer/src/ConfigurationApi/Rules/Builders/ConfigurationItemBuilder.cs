/*
 * Builds the ConfigurationAPI item that describes one rule, including its parent folder path, its
 * own item path and its full property list. The constructor creates three sub-builders once and
 * reuses them on every Build call: one for rule-type properties, one for conditions and one for
 * actions. Build makes the paths, then BuildItemProperties puts the property list together in a
 * fixed order. That order is general properties, then start and stop rule-type properties, then
 * conditions, then actions.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Builders
{
    /// <summary>
    /// Combines the output of its three sub-builders into one rule item, so any new kind of rule
    /// property is added by extending a sub-builder or the list in BuildItemProperties.
    /// </summary>
    internal class ConfigurationItemBuilder : IConfigurationItemBuilder
    {
        /// <summary>
        /// Condition properties come from a rule part, not the whole rule; only the start part is
        /// passed to it.
        /// </summary>
        private readonly IConfigurationPropertiesBuilder<RulePartModel> _conditionsBuilder;
        /// <summary>
        /// The only sub-builder that receives the whole RuleModel, because action properties are
        /// built from the rule as a whole.
        /// </summary>
        private readonly IConfigurationPropertiesBuilder<RuleModel> _actionPropertiesBuilder;
        private readonly IConfigurationPropertiesBuilder<RulePartModel> _ruleTypePropertiesBuilder;

        /// <summary>
        /// The proxies are only passed on: the event type proxy goes to the rule-type builder, the
        /// rest go to the action builder, and the conditions builder takes none.
        /// </summary>
        public ConfigurationItemBuilder(
            IEventTypeProxy eventTypeProxy,
            IValueValidatorFactory validatorFactory,
            IMIPActionProxy drarivelActionProxy,
            IMIPKindProxy drarivelKindProxy,
            IRecorderPluginProxy recorderPluginProxy,
            ISiteProxy siteProxy,
            IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
        {
            eventTypeProxy.NullCheck();
            validatorFactory.NullCheck();

            _conditionsBuilder = new ConfigurationItemConditionsBuilder();
            _actionPropertiesBuilder = new ConfigurationItemActionPropertiesBuilder(
                validatorFactory,
                drarivelActionProxy,
                drarivelKindProxy,
                recorderPluginProxy,
                siteProxy,
                geminiApplicationCoreProxy);
            _ruleTypePropertiesBuilder = new ConfigurationItemRuleTypeBuilder(eventTypeProxy);
        }

        /// <summary>
        /// The properties are built before the item object is created, so a sub-builder that throws
        /// stops the whole item from being returned.
        /// </summary>
        public VideoOS.ConfigurationAPI.ConfigurationItem Build(IGeminiRequestContext requestContext, RuleModel rule)
        {
            rule.NullCheck();

            // The parent is the "RuleFolder" folder under the system path, and the item path is
            // keyed by the rule's Id, so two rules with the same Id get the same Path.
            ConfigurationItemPath ruleFolderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), "RuleFolder");
            ConfigurationItemPath itemPath = ConfigurationItemPath.CreateItemPath("Rule", rule.Id.ToString());

            VideoOS.ConfigurationAPI.Property[] properties = this.BuildItemProperties(requestContext, rule);

            return new VideoOS.ConfigurationAPI.ConfigurationItem
            {
                EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(rule.Enabled, false),
                ItemType = "Rule",
                UIHint = "DirectionHorizontal",
                ItemCategory = VideoOS.ConfigurationAPI.ItemCategories.Item,
                DisplayName = rule.Name,
                ParentPath = ruleFolderPath.Text,
                Path = itemPath.Text,
                Properties = properties,
                MethodIds = Array.Empty<string>(),
            };
        }

        /// <summary>
        /// Fixed order of the result: Id, Name and Description first, then RuleStart type, RuleStop
        /// type, RuleStart conditions and finally actions.
        /// </summary>
        private VideoOS.ConfigurationAPI.Property[] BuildItemProperties(IGeminiRequestContext requestContext, RuleModel rule)
        {
            var properties = new List<VideoOS.ConfigurationAPI.Property>
            {
                GeneralPropertyDefinitions.GetIdPropertyGuid(rule.Id, true, false),
                GeneralPropertyDefinitions.GetNameProperty(rule.Name, true),
                GeneralPropertyDefinitions.GetDescriptionProperty(rule.Description, true),
            };

            // The same rule-type builder runs twice, first on the start part and then on the stop
            // part, so the start properties always come before the stop properties.
            properties.AddRange(_ruleTypePropertiesBuilder.Build(requestContext, rule.RuleStart));
            properties.AddRange(_ruleTypePropertiesBuilder.Build(requestContext, rule.RuleStop));
            // Conditions are read from RuleStart only, so no condition properties come from
            // RuleStop.
            properties.AddRange(_conditionsBuilder.Build(requestContext, rule.RuleStart));
            properties.AddRange(_actionPropertiesBuilder.Build(requestContext, rule));

            return properties.ToArray();
        }
    }
}
