using JetBrains.Annotations;
using System;
using System.Collections.ObjectModel;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.RuleAction
{
    /// <summary>
    /// A definition of how to implement a <a href="Glossary.html#glossaryitem_17">plugin</a> <a href="Glossary.html#glossaryitem_54">rule action</a>.
    /// Derive from this class to provide the action definitions of a plugin and to execute them.
    /// </summary>
    [PublicAPI]
    public abstract class ActionManager
    {
        /// <summary>
        /// Execute the action specified by the actionId.
        /// </summary>
        /// <param name="actionId">The Id of an action returned by GetActionDefinitions.</param>
        /// <param name="actionItems">FQID of the items of ActionItemKind.</param>
        /// <param name="sourceEvent">Event causing the action to be executed.</param>
        public abstract void ExecuteAction(Guid actionId, Collection<FQID> actionItems, BaseEvent sourceEvent);

        /// <summary>
        /// Gets the action definitions of this manager.
        /// </summary>
        /// <returns>The action definitions.</returns>
        public abstract Collection<ActionDefinition> GetActionDefinitions();

        /// <summary>
        /// Execute the action specified by the actionId.
        /// </summary>
        /// <param name="actionId">The Id of an action returned by GetActionDefinitions.</param>
        /// <param name="actionItems">FQID of the items of ActionItemKind.</param>
        /// <param name="actionItems2">FQID of the items of ActionItemKind2.</param>
        /// <param name="sourceEvent">Event causing the action to be executed.</param>
        public virtual void ExecuteAction2(Guid actionId, Collection<FQID> actionItems, Collection<FQID> actionItems2, BaseEvent sourceEvent)
        {
            // The default ignores actionItems2 and only logs that they were dropped. Override this
            // method to use the second set of items.
            if (actionItems2 != null)
            {
                EnvironmentManager.Instance.Log(false, "ActionManager", "Paramaters for action2 found, but ExecuteAction2 not implemented");
            }
            // Forwards to the single-set overload, so managers that never override ExecuteAction2
            // still run.
            ExecuteAction(actionId, actionItems, sourceEvent);
        }

        /// <summary>
        /// Occurs when action configuration is changed.
        /// </summary>
        public event EventHandler ActionConfigurationChanged = (a, b) => { };

        /// <summary>
        /// Raises the <see cref="ActionConfigurationChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnActionConfigurationChanged(EventArgs e)
        {
            // The event starts with an empty handler, so it is not null unless every handler is
            // removed. The copy keeps a concurrent unsubscribe from emptying it between the check
            // and the call.
            var eh = this.ActionConfigurationChanged;

            // Copy to a temporary variable to be thread-safe.
            if (eh != null)
            {
                eh.Invoke(this, e);
            }
        }
    }
}
