/*
 * Wraps a ConfigureRulesInfo in a command so it can be dispatched through the visitor pattern.
 * Accept and AcceptAsync hand this instance to the matching Visit overload of a synchronous or
 * asynchronous visitor. The info is stored once at construction and afterwards only read through
 * RulesInfo.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The command for configuring the Event Server.
    /// </summary>
    public class ConfigureRulesCommand : CommonCommandBase
    {
        /// <summary>
        /// Held by reference. The constructor does not check for null, so RulesInfo may be null.
        /// </summary>
        private ConfigureRulesInfo _rulesInfo;

        /// <summary>
        /// Instantiates a new command requesting the Event Server to configure itself with the information
        /// in the given arguments.
        /// </summary>
        /// <param name="rulesInfo">Information about rules to given to the rule engine.</param>
        public ConfigureRulesCommand(ConfigureRulesInfo rulesInfo)
        {
            _rulesInfo = rulesInfo;
        }

        /// <summary>
        /// Get the rules info
        /// </summary>
        public ConfigureRulesInfo RulesInfo => _rulesInfo;

        /// <summary>
        /// Accept a visitor to this command.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Passing this selects the ConfigureRulesCommand overload of Visit at compile time, so
            // the visitor gets the concrete type without a cast.
            visitor.Visit(this);
        }

        /// <summary>
        /// Async version of the Accept method. 
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
