using System;
using System.Linq;
using System.Globalization;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Rules.Interfaces;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// This factory makes it possible to create an SetMonitorCamerasRuleAction that can be used in the rule activator.
    /// 
    /// The attribute is necessary information for the place where these are registered.
    /// </summary>
    [RuleActionFactory("VideoOS.SetMonitorCameras", "D36D245D-F4D1-48fd-99F1-5D2733BF630F", ActionTargetType.MultiDevice, "DeviceIds", "DeviceGroupIds")]
    internal sealed class SetMonitorCamerasRuleActionFactory : RuleActionFactoryBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetMonitorCamerasRuleActionFactory"/> class.
        /// </summary>
        /// <param name="ruleActionDataProvider">Parameter to be passed along to the RuleActionFactoryBase constructor.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="ruleActionDataProvider" /> is <see langword="null" />.</exception>
        public SetMonitorCamerasRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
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
            // Extract values from the rule node.
            XmlNode idNode = GetActionParameterByName(actionNode, "VideoWallId");
            // VideoWallId is the only parameter whose absence produces a
            // RuleConfigurationException.
            if (idNode == null)
                throw new RuleConfigurationException("VideoWallId parameter for SetMonitorCameras action was not found");
            Guid videoWallId = new Guid(idNode.InnerText.Trim());

            Guid monitorId = new Guid(GetActionParameterByName(actionNode, "MonitorId").InnerText.Trim());
            Guid layoutId = new Guid(GetActionParameterByName(actionNode, "LayoutId").InnerText.Trim());

            // Position must be an invariant-culture integer; a missing node throws a
            // NullReferenceException and non-numeric text throws a FormatException.
            int position = Convert.ToInt32(GetActionParameterByName(actionNode, "Position").InnerText.Trim(), CultureInfo.InvariantCulture);

            // SiteDeviceIds is optional; a missing or empty node leaves an empty id array.
            XmlNode deviceIdsNode = GetActionParameterByName(actionNode, "SiteDeviceIds");
            Guid[] siteDeviceIds = new Guid[0];
            if (deviceIdsNode != null && deviceIdsNode.InnerText.Length > 0)
            {
                // The text is read as alternating site and device entries separated by ',' or ':',
                // so "a:X,b:Y" splits into [a, X, b, Y].
                var collectionEvents = deviceIdsNode.InnerText.Split(new char[] { ',', ':' });
                // Only odd positions are kept as device Guids, so from [a, X, b, Y] the result is
                // [X, Y]. A malformed Guid or an unpaired entry throws during rule creation.
                siteDeviceIds = collectionEvents.Where((x, i) => i % 2 == 1).Select(s => Guid.Parse(s)).ToArray();
            }

            TimeSpan delay = ParseDelay(actionNode);
            IRuleEngine ruleEngine = ruleActionDataProvider.RuleEngine;
            return new SetMonitorCamerasRuleAction(ruleEngine, videoWallId, monitorId, layoutId, position, siteDeviceIds, delay);
        }
    }
}
