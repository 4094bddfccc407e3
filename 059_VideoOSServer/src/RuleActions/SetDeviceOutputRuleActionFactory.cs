using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Rules.Interfaces;
using VideoOS.Server.DataComponents;
using VideoOS.Server.Properties;
using Microsoft.Extensions.Logging;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// This factory makes it possible to create an SetDeviceOutputRuleAction that can be used in the rule activator.
    /// 
    /// The attribute is necessary information for the place where these are registered.
    /// </summary>
    [RuleActionFactory("VideoOS.SetDeviceOutput", "B8106540-F385-4087-A1FE-B690AB9EBBD9", ActionTargetType.MultiDevice, "DeviceIds", "DeviceGroupIds")]
    internal sealed class SetDeviceOutputRuleActionFactory : GenericRecorderOnlyRuleActionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetDeviceOutputRuleActionFactory"/> class.
        /// </summary>
        /// <param name="ruleActionDataProvider">Parameter to be passed along to the RuleActionFactoryBase constructor.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="ruleActionDataProvider" /> is <see langword="null" />.</exception>
        public SetDeviceOutputRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider)
            : base(ruleActionDataProvider)
        {
        }
    }
}
