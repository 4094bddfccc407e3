/*
 * Exposes the action web service operations and hands each one to the rule system command pipe,
 * but only after the inherited user and parameter validation returns true. When it returns false,
 * the pipe is not called.
 */
using System;
using System.ServiceModel;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain.RuleSystem;
using VideoOS.EventServer.XPCORuleSystem;

namespace VideoOS.EventServer.WebService.Action
{
    /// <summary>
    /// A single instance serves all clients and calls may run concurrently, so the shared command
    /// pipe receives parallel calls.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class ActionCommandCredentials : ActionCommandBase, IActionCommandCredentials
    {
        private IRuleSystemCommandPipe _commandPipe;

		public ActionCommandCredentials(VmoAdminUserValidation vmoAdminUserValidation, IRuleSystemCommandPipe commandPipe)
			: base(vmoAdminUserValidation)
		{
			if (commandPipe == null) throw new ArgumentNullException("commandPipe");
            _commandPipe = commandPipe;
		}

        public void ExecuteAction(ActionExecutionParams actionParams)
        {
            if (UserAndParameterValidation(actionParams))
            {
                _commandPipe.ExecuteAction(actionParams);
            }
        }

		public void RuleConfigurationChanged()
		{
		    // This operation has no parameters, so Unit.Default is what gets validated.
		    if (UserAndParameterValidation(System.Reactive.Unit.Default))
            {
                _commandPipe.RuleConfigurationChanged();
            }
		}
	}
}
