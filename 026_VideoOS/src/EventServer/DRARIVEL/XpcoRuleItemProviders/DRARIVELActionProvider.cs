/*
 * Exposes one plugin's action manager to the rule system. Action definitions are wrapped as
 * ActionDefinitionData, and a single handler built by ActionHandlerFactory runs them. Start
 * subscribes to the manager's configuration-change event and Close unsubscribes; in between, each
 * manager change is raised again as ConfigurationChange with this provider as sender. Every member
 * reads ActionManager again, so a plugin without one yields empty lists and no subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Events.Domain.RuleItems;
using VideoOS.EventServer.Events.Domain.RuleSystem;
using VideoOS.EventServer.XPCORuleSystem;
using VideoOS.Platform;

namespace VideoOS.EventServer.DRARIVEL.XpcoRuleItemProviders
{
    /// <summary>
    /// Offers the rule actions of a plugin's action manager and one handler that runs them; a
    /// change of the manager's actions raises ConfigurationChange so rule items are rebuilt.
    /// </summary>
    internal class DRARIVELActionProvider : IActionProvider, IConfiguration
    {
        /// <summary>
        /// The empty delegate means the event always has a handler, so ActionConfigurationChanged
        /// can raise it without a null check.
        /// </summary>
        public event EventHandler ConfigurationChange = delegate { };

        private readonly PluginDefinition _pluginDefinition;

        internal DRARIVELActionProvider(PluginDefinition pluginDefinition)
        {
            _pluginDefinition = pluginDefinition;
        }

        /// <summary>
        /// Id and Name come from the plugin definition, so the provider is identified as its
        /// plugin.
        /// </summary>
        public Guid Id
        {
            get { return _pluginDefinition.Id; }
        }

        public string Name
        {
            get { return _pluginDefinition.Name; }
        }

        public void Start()
        {
            // Each Start must be paired with a Close; two Starts subscribe twice and raise every
            // change twice.
            if (_pluginDefinition.ActionManager != null)
                _pluginDefinition.ActionManager.ActionConfigurationChanged += ActionConfigurationChanged;
        }

        public void Close()
        {
            if (_pluginDefinition.ActionManager != null)
                _pluginDefinition.ActionManager.ActionConfigurationChanged -= ActionConfigurationChanged;
        }

        /// <summary>
        /// A plugin without an action manager offers no actions.
        /// </summary>
        public IEnumerable<ActionDefinitionData> GetActionDefinitions()
        {
            var actionManager = _pluginDefinition.ActionManager;
            if (actionManager == null)
                return new List<ActionDefinitionData>();

            // A null definition list counts as empty, and ToList builds the wrappers once, at call
            // time.
            return (actionManager.GetActionDefinitions() ?? Enumerable.Empty<VideoOS.Platform.RuleAction.ActionDefinition>())
                .Select(a => new ActionDefinitionData(a))
                .ToList();
        }

        public IEnumerable<IActionHandler<ActionExecutionParams>> GetActionHandlers()
        {
            var actionHandlers = new List<IActionHandler<ActionExecutionParams>>();
            if (_pluginDefinition.ActionManager != null)
            {
                // At most one handler is returned, and it covers every action of the manager.
                actionHandlers.Add(new ActionHandlerFactory().CreateDRARIVELActionHandler(_pluginDefinition.ActionManager));
            }

            return actionHandlers;
        }

        private void ActionConfigurationChanged(object sender, EventArgs e)
        {
            // The sender becomes this provider and the manager's event arguments are replaced with
            // EventArgs.Empty.
            ConfigurationChange(this, EventArgs.Empty);
        }
    }
}
