/*
 * Reads the maximum delay for executing rule action commands as a double. The value is 2000 from
 * the constructor until Initialize replaces it.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    class RulesConfig : IRulesConfig
    {
        #region Implementation of IConfigSection
        /// <exception cref="System.ArgumentNullException">Throws when the value of <paramref name="rulesNode"/> is <see langword="null"/>.</exception>
        public void Initialize(XmlElement rulesNode)
        {
            if (rulesNode == null)
            {
                throw new ArgumentNullException(nameof(rulesNode));
            }
            MaxExecuteRuleActionsCommandDelay = Convert.ToDouble(rulesNode.ReadChildElementValueAsString("maxruleactionexecutioncommanddelay"), System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        #region Implementation of IRulesConfig
        public double MaxExecuteRuleActionsCommandDelay
        {
            get; private set;
        }
        #endregion

        public RulesConfig()
        {
            MaxExecuteRuleActionsCommandDelay = 2000d;
        }
    }
}
