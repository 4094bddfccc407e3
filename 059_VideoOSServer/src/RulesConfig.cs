/*
 * Reads the rule action command delay from required XML. Initialize throws
 * ServerConfigInvalidException unless both the rules element and its
 * MaxRuleActionExecutionCommandDelay child exist, so the 2000 default holds only until Initialize
 * runs.
 */
using System;
using System.Globalization;
using System.Xml;

namespace VideoOS.Server
{
    internal sealed class RulesConfig : IRulesConfig
    {
        public double MaxExecuteRuleActionsCommandDelay { get; private set; }

        public RulesConfig()
        {
            MaxExecuteRuleActionsCommandDelay = 2000;
        }

        public void Initialize(XmlElement rulesNode)
        {
            if (rulesNode == null)
            {
                throw new ServerConfigInvalidException("Rule configuration missing.");
            }

            var maxDelayNode = rulesNode["MaxRuleActionExecutionCommandDelay"];
            if (maxDelayNode == null)
            {
                throw new ServerConfigInvalidException("Max rule action execution command delay setting missing.");
            }

            // The value is parsed as an invariant-culture double, so "1500.5" is accepted and
            // non-numeric text throws FormatException.
            MaxExecuteRuleActionsCommandDelay = Convert.ToDouble(maxDelayNode.InnerText, CultureInfo.InvariantCulture);
        }
    }
}
