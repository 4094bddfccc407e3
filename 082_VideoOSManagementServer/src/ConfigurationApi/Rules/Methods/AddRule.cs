/*
 * Handles the add-rule configuration method in two rounds. While the wizard info provider reports
 * the item as incomplete, it returns an invoke-info item that carries the properties still to be
 * filled. Once the item is complete, it builds a RuleModel from it, validates it, serializes it to
 * XML, creates the rule through the proxy and returns the rebuilt item as a success result. A
 * supplied rule id is kept; an empty one is replaced by a new Guid, which is also written back to
 * the model.
 */
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.ConfigurationApi.Rules.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Methods
{
    internal class AddRule : IMethod
    {
        private readonly IRuleProxy _ruleProxy;
        private readonly IConfigurationItemBuilder _itemBuilder;
        private readonly IRuleModelXmlBuilder _modelToXmlBuilder;
        private readonly IValidator<RuleModel> _ruleModelValidator;
        private readonly IRuleModelBuilder _ruleModelBuilder;
        private readonly IRuleWizardInfoProvider _ruleWizardInfoProvider;

        /// <summary>
        /// Passed as the method id to the invoke info, so the returned item names this method.
        /// </summary>
        public string Id => "AddRule";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddRule"/> class.
        /// </summary>
        /// <param name="ruleProxy">The rule proxy.</param>
        /// <param name="itemBuilder">The configuration item builder.</param>
        /// <param name="modelToXmlBuilder">The builder used to turn the rule model into a serialized XML string.</param>
        /// <param name="ruleModelValidator">The validator used to validate the rule.</param>
        /// <param name="ruleModelBuilder">The rule model builder used to create a rule from ConfigurationItem.</param>
        /// <param name="ruleWizardInfoProvider">The object providing rule wizard info.</param>
        public AddRule(IRuleProxy ruleProxy, IConfigurationItemBuilder itemBuilder, IRuleModelXmlBuilder modelToXmlBuilder, IValidator<RuleModel> ruleModelValidator, IRuleModelBuilder ruleModelBuilder, IRuleWizardInfoProvider ruleWizardInfoProvider)
        {
            // Only the rule proxy is null-checked here; the other dependencies are stored as
            // given.
            _ = ruleProxy.NullCheck($"{nameof(ruleProxy)} may not be null when calling {nameof(AddRule)}.");
            _ruleProxy = ruleProxy;
            _itemBuilder = itemBuilder;
            _modelToXmlBuilder = modelToXmlBuilder;
            _ruleModelValidator = ruleModelValidator;
            _ruleModelBuilder = ruleModelBuilder;
            _ruleWizardInfoProvider = ruleWizardInfoProvider;
        }

        public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // On this path nothing is built, validated or created; the item is answered with the
            // wizard's properties instead.
            if (!_ruleWizardInfoProvider.IsComplete(requestContext, item))
            {
                return CreateInvokeInfo(item, Id, _ruleWizardInfoProvider.GetProperties(requestContext, item));
            }

            return InvokeMethod(requestContext, item);
        }

        private static ConfigurationItem CreateInvokeInfo(ConfigurationItem item, string methodId, params Property[] properties)
        {
            return MethodTypesHelper.CreateInvokeInfo(methodId, ConfigurationApiResources.MethodAddRule, item, properties);
        }

        private ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            RuleModel rule = _ruleModelBuilder.Build(requestContext, item);
            ValidationError[] validationErrors = _ruleModelValidator.Validate(requestContext, rule);
            // Only the first error's message reaches the exception, and throwing here stops before
            // any XML is built or any rule is created.
            if (validationErrors.Any())
            {
                throw new System.ArgumentException(string.Format(CultureInfo.InvariantCulture, "Error when calling AddRule: {0}", validationErrors.First().Message));
            }

            string ruleDefinition = _modelToXmlBuilder.GetXml(rule);

            // Example: a model with Id Guid.Empty gets the new Guid both as the stored rule id and
            // on the model, so the item built afterward from the model carries the same id.
            var id = System.Guid.NewGuid();
            if (rule.Id != System.Guid.Empty)
            {
                id = rule.Id;
            }
            else
            {
                rule.Id = id;
            }

            // Every rule added through this method is created with the enabled flag set to true.
            _ruleProxy.CreateRule(requestContext, id.ToString(), rule.Name, rule.Description, ruleDefinition, true);

            item = _itemBuilder.Build(requestContext, rule);

            // The result wraps the rebuilt item at its own path with a "Result" value of
            // "Success".
            return MethodTypesHelper.CreateInvokeResult(item, item.Path, "Result", "Success", true);
        }
    }
}
