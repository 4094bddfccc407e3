using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Management.Common;
using VideoOS.Rules.Adapters;
using VideoOS.Rules.Interfaces;
using Old = VideoOS.Common.Integration.Rule;

namespace VideoOS.Rules
{
    /// <summary>
    /// The rule engine of a server: takes trigger events, unregister events and rule action
    /// execution requests, evaluates the configured rules on its event queue and runs the actions of
    /// the registered action factories. The rules are processed by the engine of 064, which this one
    /// runs; events, targets and actions are converted at the boundary.
    /// </summary>
    public sealed class RuleEngine : IRuleEngine, IRuleActionDataProvider, IEventReceiver
    {
        private readonly Old.RuleEngine engine;
        private readonly ProcessorScheduler processorScheduler = new ProcessorScheduler();

        public RuleEngine()
            : this(false)
        {
        }

        public RuleEngine(bool isFailover)
        {
            engine = new Old.RuleEngine(isFailover);
            GroupConfiguration = new GroupConfiguration(engine.GroupConfiguration);
            TimeProfileConfiguration = new TimeProfileConfiguration(engine.TimeProfileConfiguration);
            RuleVariableManager = new RuleVariableManager(engine.RuleVariableManager);

            engine.TriggerEventProcessing += (sender, e) => TriggerEventProcessing?.Invoke(this, new TriggerEventEventArgs(Boundary.ToNew(e.TriggerEvent)));
            engine.TriggerEventAsGlobal += (sender, e) => TriggerEventAsGlobal?.Invoke(this, new TriggerEventEventArgs(Boundary.ToNew(e.TriggerEvent)));
            engine.RuleActionProcessing += (sender, e) => RuleActionProcessing?.Invoke(this,
                new RuleActionProcessingEventArgs(new Rule(e.Rule), Boundary.ToNew(e.RuleAction), Boundary.ToNew(e.ExpandedTargets), Boundary.ToNew(e.TriggerEvent)));
            engine.RuleClearStateExternal += (sender, e) => RuleClearStateExternal?.Invoke(this, new RuleEventArgs(e.RuleId));
        }

        /// <summary>
        /// The engine that runs the rules, for the handlers of 064 that take it (ConfigureRulesCommandHandler
        /// applies the rule changes that UpdateConfigurationFromDiffGram sends).
        /// </summary>
        public static implicit operator Old.RuleEngine(RuleEngine ruleEngine) => ruleEngine?.engine;

        /// <summary>Raised when a trigger event is added, before it is queued.</summary>
        public event EventHandler<TriggerEventEventArgs> TriggerEventReceived;

        /// <summary>Raised on the event queue when a trigger event is taken up.</summary>
        public event EventHandler<TriggerEventEventArgs> TriggerEventProcessing;

        /// <summary>Raised when a rule treats a trigger event as global.</summary>
        public event EventHandler<TriggerEventEventArgs> TriggerEventAsGlobal;

        /// <summary>Raised before a rule action runs or is scheduled; handlers may change the expanded targets.</summary>
        public event EventHandler<RuleActionProcessingEventArgs> RuleActionProcessing;

        /// <summary>Raised when a rule's state held outside the engine must be cleared (rule changed or removed).</summary>
        public event EventHandler<RuleEventArgs> RuleClearStateExternal;

        public ILogger Logger => Telemetry.GetILogger("RuleSystem");

        public IGroupConfiguration GroupConfiguration { get; }

        public ITimeProfileConfiguration TimeProfileConfiguration { get; }

        public IRuleVariableManager RuleVariableManager { get; }

        public bool IsFailover => engine.IsFailover;

        /// <summary>The folder from which DynamicRegisterRuleActions loads action factories.</summary>
        public string ActionPluginsPath { get; set; }

        IRuleEngine IRuleActionDataProvider.RuleEngine => this;

        public void Start() => engine.Start();

        public void Stop() => engine.Stop();

        public void StartEventQueue() => engine.StartEventQueue();

        public void AddTriggerEvent(TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            triggerEvent.Definition = GetEventTypeDefinition(triggerEvent.EventTypeId);
            TriggerEventReceived?.Invoke(this, new TriggerEventEventArgs(triggerEvent));
            engine.AddTriggerEvent(Boundary.ToOld(triggerEvent));
        }

        public void AddUnregisterTriggerEvent(UnregisterTriggerEvent unregisterTriggerEvent) =>
            engine.AddUnregisterTriggerEvent(Boundary.ToOld(unregisterTriggerEvent));

        public void AddRuleActionExecutionRequest(IRuleActionExecutionRequest ruleActionExecutionRequest)
        {
            if (ruleActionExecutionRequest == null)
                throw new ArgumentNullException("ruleActionExecutionRequest");

            engine.AddRuleActionExecutionRequest(Boundary.ToOld(ruleActionExecutionRequest));
        }

        public bool IsUsedInRule(TriggerEventBase triggerEvent) => engine.IsUsedInRule(Boundary.ToOld(triggerEvent));

        public EventDefinition GetEventTypeDefinition(Guid eventId) => engine.GetEventTypeDefinition(eventId);

        /// <summary>Loads the whole rule configuration: event types, groups, time profiles, variables and rules.</summary>
        public void SetConfiguration(ConfigurationAdapter configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");
            engine.SetConfiguration(configuration.ConfigurationDataSet);
        }

        /// <summary>Applies the rule-related changes of a configuration diffgram (through a ConfigureRulesCommand to the response sink).</summary>
        public void UpdateConfigurationFromDiffGram(DiffGramConfigurationAdapter configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");
            engine.UpdateConfigurationFromDiffGram(configuration.ConfigurationDataSetDiff, configuration.ResponseSink, configuration.CallContextInfo);
        }

        /// <summary>Rule changes reach this engine as configuration data sets (SetConfiguration, UpdateConfigurationFromDiffGram).</summary>
        public void ConfigureRules(IRuleConfiguration ruleConfiguration) =>
            throw new NotSupportedException("The rule engine is configured from the configuration data set: SetConfiguration and UpdateConfigurationFromDiffGram.");

        /// <summary>
        /// Registers an action factory under the action name of its RuleActionFactory attribute. A
        /// name may be registered once.
        /// </summary>
        public void RegisterActionFactory(RuleActionFactoryBase factory)
        {
            if (factory == null)
                throw new ArgumentNullException("factory");

            var attribute = (RuleActionFactoryAttribute)factory.GetType().GetCustomAttributes(typeof(RuleActionFactoryAttribute), false)[0];
            engine.RegisterActionFactory(new OldEngineRuleActionFactory(factory, attribute, engine, processorScheduler));
            Logger.LogInformation("Rule action factory registered with rule engine. Action name: '{ActionName}'", attribute.RuleActionName);
        }

        /// <summary>
        /// Registers the action factories (classes with a RuleActionFactory attribute) of the
        /// assemblies in ActionPluginsPath, each created with the data provider. A folder that is not
        /// there loads nothing; a factory that fails is logged and skipped.
        /// </summary>
        public void DynamicRegisterRuleActions(IRuleActionDataProvider ruleActionData)
        {
            Logger.LogInformation("Dynamically loading actions from '{ActionPluginsPath}'", ActionPluginsPath);
            if (string.IsNullOrEmpty(ActionPluginsPath) || !Directory.Exists(ActionPluginsPath))
                return;

            foreach (string assemblyFile in Directory.GetFiles(ActionPluginsPath, "*.dll"))
            {
                try
                {
                    foreach (Type type in Assembly.LoadFrom(assemblyFile).GetTypes())
                    {
                        if (type.IsAbstract || !typeof(RuleActionFactoryBase).IsAssignableFrom(type) || !type.IsDefined(typeof(RuleActionFactoryAttribute), false))
                            continue;
                        RegisterActionFactory((RuleActionFactoryBase)Activator.CreateInstance(type, ruleActionData));
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger.LogError(string.Format(CultureInfo.InvariantCulture, "Failed to initialize RuleEngine with dynamically loaded action factory. Error: '{0}'", ex.Message));
                }
            }
        }
    }
}
