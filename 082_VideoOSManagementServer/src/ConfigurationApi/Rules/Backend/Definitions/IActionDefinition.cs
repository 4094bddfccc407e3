using System.Collections.Generic;

using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    public interface IActionDefinition
    {
        /// <summary>
        /// Each action definition is looked up by this type string. CounteractionActionType names
        /// the action that undoes this one.
        /// </summary>
        string ActionType { get; }
        IDictionary<string, RuleParameterDefinition> Parameters { get; }
        string CounteractionActionType { get; }
        string DisplayName { get; }
        /// <summary>
        /// Start and Stop mark which half of a start/stop rule the action belongs to. None is the
        /// default value.
        /// </summary>
        ActionPosition Position { get; }
        /// <summary>
        /// Required features to an action type. If one of these features is not licensed, the action is not to be used
        /// </summary>
        IEnumerable<string> RequiredFeatures { get; }
        /// <summary>
        /// The trigger types this action may be used with.
        /// </summary>
        IEnumerable<TriggerType> ValidForTriggerTypes { get; }
    }

    /// <summary>
    /// None is 0, so it is what an unset field or default(ActionPosition) holds.
    /// </summary>
    public enum ActionPosition
    {
        None,
        Start,
        Stop,
        // An action that stands in both start and stop lists (ConfigurationItemActionHelper reads it): this build's own value.
        Both
    }
}
