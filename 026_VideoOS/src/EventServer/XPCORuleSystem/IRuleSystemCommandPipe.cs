using System;
using System.Reactive;
using VideoOS.EventServer.Events.Domain.RuleSystem;

namespace VideoOS.EventServer.XPCORuleSystem
{
    /// <summary>
    /// Turns incoming commands into observable streams: each call to ExecuteAction or
    /// RuleConfigurationChanged is expected to emit on the matching stream.
    /// </summary>
    public interface IRuleSystemCommandPipe
    {
        /// <summary>  Gets the actions. </summary>
        /// <value> The actions. </value>
        IObservable<ActionExecutionParams> Actions { get; }


        /// <summary>  Gets the rule configuration changes. </summary>
        /// <value> The rule configuration changes. </value>
        IObservable<Unit> RuleConfigurationChanges { get; }


        /// <summary>  This method is called when a call to execute is needed. </summary>
        /// <param name="actionParameters"> Options for controlling the action. </param>
        void ExecuteAction(ActionExecutionParams actionParameters);


        /// <summary>  This method is called when the rule configuration changed. </summary>
        void RuleConfigurationChanged();
    }
}
