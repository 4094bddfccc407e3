/*
 * Holds the maximum rule action command delay as a double, which is 2000 from construction.
 * Initialize replaces it with the parsed child element text.
 */
using System;
using System.Globalization;
using System.Xml;

using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Representation of the 'rules' node type.
    /// </summary>
    internal sealed class RulesConfig : IRulesConfig
    {
        /// <inheritdoc />
        public double MaxExecuteRuleActionsCommandDelay { get; private set; }

        /// <inheritdoc />
        public RulesConfig()
        {
            MaxExecuteRuleActionsCommandDelay = 2000;
        }

        /// <inheritdoc />
        public void Initialize(XmlElement rulesNode)
        {
            if (rulesNode == null)
                throw new ArgumentNullException(nameof(rulesNode));

            // Invariant culture makes the decimal separator a dot, so '1500.5' parses the same on
            // any system locale. Non-numeric text throws FormatException.
            MaxExecuteRuleActionsCommandDelay = Convert.ToDouble(rulesNode.ReadChildElementValueAsString("maxruleactionexecutioncommanddelay"), CultureInfo.InvariantCulture);
        }
    }
}
