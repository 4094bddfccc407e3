/*
 * Exposes rule and rule-folder items through the configuration API by building one object graph in
 * the constructor and forwarding every call to it. The graph is a set of proxies, validators,
 * builders, parsers and wizard steps feeding a Rules.ConfigurationApiService. AddRule and that
 * service receive the same configurationItemBuilder, ruleModelBuilder, ruleModelXmlBuilder and
 * ruleModelValidator, so adding a rule and reading or setting one build and check rule models the
 * same way. Nothing is rebuilt after construction.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.AccessControl;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.ConfigurationApi.Rules;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using VideoOS.Management.Server.ConfigurationApi.Rules.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.Methods;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Validators;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Configuration API - Rules
    /// </summary>
    [EntityName("ConfigAPIRule")]
    [EntityName("ConfigAPIRuleFolder")]
    class RulesConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Assigned once at the end of the constructor. Each public method passes its arguments to
        /// this object unchanged.
        /// </summary>
        private readonly IConfigurationApiSupport _service;

        /// <summary>
        /// Objects must be created before anything that takes them. For example,
        /// valueValidatorFactory feeds configurationItemBuilder, ruleParametersValidator, the
        /// RuleTypeParser and eventValidator, so it has to come first.
        /// </summary>
        public RulesConfigurationApi()
        {
            // Proxies shared through local variables are passed as the same instance to every
            // consumer, so the builders, validators and wizard steps see the same event types, DRARIVEL
            // actions, kinds, plugins, sites and application core.
            var commonValidator = new CommonValidator();
            var eventTypeProxy = new EventTypeProxy();
            var serverInformationProxy = new ServerInformationProxy();
            var drarivelActionProxy = new DRARIVELActionProxy();
            var recorderPluginProxy = new RecorderPluginProxy();
            var drarivelKindProxy = new DRARIVELKindProxy();
            // The factory gets its own new RecorderPluginProxy and SiteProxy, not the shared
            // recorderPluginProxy and siteProxy. Only serverInformationProxy is shared with the
            // rest of the graph.
            var valueValidatorFactory = new ValueValidatorFactory(
                new DeviceProxy(), 
                new TimeProfileProxy(), 
                new DRARIVELObjectProxy(), 
                new DRARIVELServerGroupProxy(),
                new HardwareProxy(),
                new RecordingServerProxy(),
                serverInformationProxy,
                new VideoWallProxy(),
                new VideoWallPresetProxy(),
                new MonitorProxy(),
                new LayoutProxy(),
                new ArchiveProxy(),
                new RecorderPluginProxy(),
                new DeviceSettingsProxy(),
                new SiteProxy(),
                new UserDefinedEventProxy(),
                new PatrollingProfileProxy());
            // conditionsParser feeds only XmlRuleModelBuilder, and ruleModelConditionsBuilder
            // feeds only RuleModelBuilder.
            var conditionsParser = new ConditionsParser();
            var ruleModelConditionsBuilder = new RuleModelConditionsBuilder();

            // This instance is shared by configurationItemBuilder, ruleModelBuilder,
            // actionsValidator and every wizard step that takes a site proxy.
            var siteProxy = new SiteProxy();
            var geminiProxy = new GeminiApplicationCoreProxy();
            var configurationItemBuilder = new ConfigurationItemBuilder(
                eventTypeProxy, 
                valueValidatorFactory,
                drarivelActionProxy, 
                drarivelKindProxy, 
                recorderPluginProxy,
                siteProxy,
                geminiProxy 
            );
            var ruleModelBuilder = new RuleModelBuilder(
                ruleModelConditionsBuilder, 
                serverInformationProxy, 
                drarivelActionProxy, 
                drarivelKindProxy, 
                recorderPluginProxy, 
                siteProxy, 
                geminiProxy
            );
            // ruleModelXmlBuilder goes to both AddRule and the service.
            var ruleModelXmlBuilder = new RuleModelXmlBuilder(new RuleTypeXmlBuilder(), new ConditionXmlBuilder(), new ActionXmlBuilder());
            var ruleParametersValidator = new RuleParametersValidator(valueValidatorFactory);
            // This RuleTypeParser instance is used only as input to XmlRuleModelBuilder on the
            // next line.
            var ruleTypeParserFactory = new RuleTypeParser(eventTypeProxy, valueValidatorFactory);
            var xmlRuleModelBuilder = new XmlRuleModelBuilder(conditionsParser, ruleTypeParserFactory);
            var conditionModelValidator = new ConditionModelValidator(ruleParametersValidator);
            // EventTypeProvider wraps the same eventTypeProxy that EventValidator receives
            // directly.
            var eventValidator = new EventValidator(eventTypeProxy, valueValidatorFactory, new EventTypeProvider(eventTypeProxy));
            var actionsValidator = new ActionsValidator(ruleParametersValidator, drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiProxy);
            var recurringTimeValidator = new RecurringTimeValidator();
            // Combines the condition, event, action and recurring-time validators into the one
            // validator used by both AddRule and the service.
            var ruleModelValidator = new RuleModelValidator(conditionModelValidator, eventValidator, actionsValidator, recurringTimeValidator);

            // The steps are handed to RuleWizardInfoProvider, which is used only by AddRule.
            var wizardSteps = GetWizardSteps(eventTypeProxy, drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiProxy);
            // AddRule, RemoveRule and the service below each receive a separate new RuleProxy, so
            // three RuleProxy instances exist per RulesConfigurationApi.
            var methodProvider = new MethodProvider(
                new AddRule(new RuleProxy(), configurationItemBuilder, ruleModelXmlBuilder, ruleModelValidator, ruleModelBuilder, new RuleWizardInfoProvider(wizardSteps)), 
                new RemoveRule(new RuleProxy())
            );

            _service = new Rules.ConfigurationApiService(configurationItemBuilder, ruleModelBuilder, methodProvider, commonValidator, new RuleProxy(), ruleModelXmlBuilder, xmlRuleModelBuilder, ruleModelValidator);
        }

        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            return _service.GetChildItems(requestContext, path);
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            return _service.GetItem(requestContext, path);
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            return _service.InvokeMethod(requestContext, item, path, parentPath, method);
        }

        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            return _service.SetItem(requestContext, item, path, parentPath);
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            return _service.ValidateItem(requestContext, item, path, parentPath);
        }

        /// <summary>
        /// Returns six steps in the order basic info, start rule type, start conditions, start
        /// actions, stop rule type, stop actions. BasicInfoStep and StartConditionsStep take no
        /// proxies.
        /// </summary>
        private static List<IWizardStep> GetWizardSteps(IEventTypeProxy eventTypeProxy, IMIPActionProxy drarivelActionProxy, IMIPKindProxy drarivelKindProxy, IRecorderPluginProxy recorderPluginProxy, ISiteProxy siteProxy, IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
        {
            return new List<IWizardStep>
            {
                new BasicInfoStep(),
                new StartRuleTypeStep(eventTypeProxy, drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiApplicationCoreProxy),
                new StartConditionsStep(),
                new StartActionsStep(drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiApplicationCoreProxy),
                new StopRuleTypeStep(eventTypeProxy, drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiApplicationCoreProxy), 
                new StopActionsStep(drarivelActionProxy, drarivelKindProxy, recorderPluginProxy, siteProxy, geminiApplicationCoreProxy)
            };
        }
    }
}
