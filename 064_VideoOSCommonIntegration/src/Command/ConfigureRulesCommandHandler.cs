/*
 * Applies a ConfigureRulesCommand to a RuleEngine and reports a SuccessResponse to the caller's
 * response sink. The handler keeps no per-call state, so Clone returns the same instance and every
 * caller shares one RuleEngine.
 */
using System;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Handler for <see cref="ConfigureRulesCommand">ConfigureRulesCommands</see>.
    /// </summary>
    public class ConfigureRulesCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Not checked at construction, so a null engine only fails once Execute reaches
        /// ConfigureRules.
        /// </summary>
        private RuleEngine _ruleEngine;

        /// <summary>
        /// Instantiates a new command handler.
        /// </summary>
        public ConfigureRulesCommandHandler(RuleEngine ruleEngine)
        {
            _ruleEngine = ruleEngine;
        }

        /// <summary>
        /// Handle a command.
        /// </summary>
        /// <param name="command">The command to handle</param>
        /// <param name="state">Optional state associated with this command.</param>
        /// <param name="responseSink">A response sink which the handler can use
        /// return responses related to the command.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // The cast yields null for any other command type and for a null command, and both are
            // reported as a type mismatch.
            var configureRulesCommand = command as ConfigureRulesCommand;
            if (configureRulesCommand == null)
                throw new ArgumentException("Command/Command handler type mismatch", "command");

            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            // A SuccessResponse is added only if ConfigureRules returns normally. If it throws,
            // the exception leaves Execute and this handler adds no response.
            _ruleEngine.ConfigureRules(configureRulesCommand.RulesInfo);

            responseSink.AddResponse(new SuccessResponse());
        }

        /// <summary>
        /// Implementation of deep copy.
        /// Stick with this instance since there is no need for a per thread handler.
        /// </summary>
        /// <returns></returns>
        public ICommandHandler Clone()
        {
            return this;
        }
    }
}
