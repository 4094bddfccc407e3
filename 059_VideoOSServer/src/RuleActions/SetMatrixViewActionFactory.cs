using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// This factory makes it possible to create an SetMatrixViewRuleAction that can be used in the rule activator.
    /// 
    /// The attribute is necessary information for the place where these are registered.
    /// </summary>
    [RuleActionFactory("VideoOS.SetMatrixView", "9078AB88-C83E-41ee-B516-09E6F0702EF4", ActionTargetType.MultiDevice, "DeviceIds", "DeviceGroupIds")]
    internal sealed class SetMatrixViewRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetMatrixViewRuleActionFactory"/> class.
        /// </summary>
        /// <param name="ruleActionDataProvider">Parameter to be passed along to the RuleActionFactoryBase constructor.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="ruleActionDataProvider" /> is <see langword="null" />.</exception>
        public SetMatrixViewRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="T:VideoOS.Rules.Interfaces.IRuleAction"/> interface.
        /// </summary>
        /// <param name="subRule">The <see cref="T:VideoOS.Rules.Interfaces.ISubRule"/> that owns the action.</param>
        /// <param name="actionNode">The xml node that represent the action.</param>
        /// <returns>An instance of the <see cref="T:VideoOS.Rules.Interfaces.IRuleAction"/> interface.</returns>
        /// <exception cref="RuleConfigurationException">If some parts of the action node could not be understood.</exception>
        /// <exception cref="XmlException">The actionNode argument contains invalid XML.</exception>
        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            // The matrix id is the one required parameter and has to parse as a Guid; a malformed
            // value throws a FormatException here rather than a RuleConfigurationException.
            XmlNode idNode = GetActionParameterByName(actionNode, "MatrixId");
            if (idNode == null)
                throw new RuleConfigurationException("MatrixId parameter for SetMatrixView action was not found");

            TimeSpan delay = ParseDelay(actionNode);

            // This relies on the same provider cast as the bookmark factory; a provider without
            // ISecretServerRuleActionDataProvider throws an InvalidCastException.
            Server server = ((ISecretServerRuleActionDataProvider)ruleActionDataProvider).Server;
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;

            SetMatrixViewRuleAction setMatrixViewRuleAction = new SetMatrixViewRuleAction(ruleEngine, server, new Guid(idNode.InnerText.Trim()), delay);
            return setMatrixViewRuleAction;
        }
    }

    /// <summary>
    /// This class encapsulates an action that will send a command to an external Matrix system
    /// </summary>
    internal sealed class SetMatrixViewRuleAction : RuleActionBase
    {
        /// <summary>
        /// The server is stored but Execute never reads it; commands go through Server.Instance and
        /// CommandProcessor.
        /// </summary>
        private Server _server;
        private Guid _matrixId = Guid.Empty;

        internal SetMatrixViewRuleAction(IRuleEngine ruleEngine, Server server, Guid matrixId, TimeSpan delay)
            : base(ruleEngine, delay)
        {
            _server = server;
            _matrixId = matrixId;
        }

        /// <summary>
        /// Gets a value indicating whether this rule action affects all action targets at once, even when one or more action targets goes away.
        /// </summary>
        /// <value>
        ///     <see langword="true"/> if the action should be executed when all action targets have their time policy satisfied; 
        ///     <see langword="false"/> if the action should be executed when any action targets have their time policy satisfied.
        /// </value>
        /// <remarks>
        /// If the rule action is supposed to be executed against an action target, even when that action target goes away (due to the set in/out).
        /// this property should return <see langword="false"/>.
        /// This is the case for e.g. the Start and Stop recording rule actions.
        /// The opposite is the case for rule actions that act against an action target group.  If the action target group goes away, then the rule action should stop.
        /// For these rules, this properties should return <see langword="true"/>
        /// </remarks>
        public override bool HandlesAllActionTargets
        {
            // True means every expanded device is switched together in a single matrix command.
            get { return true; }
        }

        /// <summary>
        /// Executes the action.
        /// </summary>
        /// <param name="expandedActionTargets">An actually resolved action target which has taken any set in/out into account.</param>
        /// <param name="triggerEvent">The event that triggered the rule, including the timestamp of the event.</param>
        /// <exception cref="ArgumentNullException">if <paramref name="expandedActionTargets" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException">if <paramref name="triggerEvent" /> is <see langword="null" />.</exception>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            // Check arguments.
            if (expandedActionTargets == null)
                throw new ArgumentNullException("expandedActionTargets");
            if (triggerEvent == null)
                throw new ArgumentNullException("triggerEvent");

            // Collect all device guids from the action targets.
            // Build up a list with all guids for devices.
            List<Guid> deviceGuids = new List<Guid>();

            ICallContextInfo callContextInfo = Server.Instance.CreateServerServiceCallContextUserInfo();
            foreach (ActionTarget target in expandedActionTargets)
            {
                // Non-MultiDevice targets are skipped, so only cameras chosen by device or device
                // group reach the matrix.
                if (target.TargetType != ActionTargetType.MultiDevice)
                    continue;

                foreach (Guid id in target.TargetItems)
                {
                    // Device order follows the order the targets are enumerated in, and duplicates
                    // are kept.
                    deviceGuids.Add(id);
                }
            }

            // Handle all devices at once
                if (deviceGuids.Count > 0)
                {
                    // All devices go to the matrix in one command. When there are no devices
                    // nothing is sent, so the current matrix view is left as it is.
                    SetMatrixViewCommand setMatrixViewCommand = new SetMatrixViewCommand(this._matrixId, deviceGuids.ToArray());
                    // The response is discarded, so a matrix that cannot be reached goes unnoticed
                    // at this level.
                    CommandProcessor.ProcessAsync(setMatrixViewCommand, callContextInfo, new NullResponseSink());
                }
        }
    }
}
