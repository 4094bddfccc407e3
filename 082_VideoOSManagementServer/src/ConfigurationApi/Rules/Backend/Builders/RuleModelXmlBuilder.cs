/*
 * Serializes a RuleModel into a Rule XML string, the form that XmlRuleModelBuilder parses back.
 * GetXml writes a StartRule element holding the start part's rule-type fragment, its conditions
 * fragment and an Actions element, and then a StopRule element. Each fragment comes as a string
 * from an injected builder and is inserted with WriteRaw, so it is copied unescaped and must
 * already be well-formed XML. WriteActions is the shared step that wraps one part's actions in a
 * single Actions element.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    public class RuleModelXmlBuilder : IRuleModelXmlBuilder
    {
        private readonly IRuleTypeXmlBuilder _typeBuilder;
        private readonly IConditionXmlBuilder _conditionBuilder;
        private readonly IActionXmlBuilder _actionBuilder;

        public RuleModelXmlBuilder(IRuleTypeXmlBuilder ruleTypeXmlBuilder, IConditionXmlBuilder conditionXmlBuilder, IActionXmlBuilder actionXmlBuilder)
        {
            _actionBuilder = actionXmlBuilder;
            _typeBuilder = ruleTypeXmlBuilder;
            _conditionBuilder = conditionXmlBuilder;
        }

        public string GetXml(RuleModel rule)
        {
            rule.NullCheck();

            StringBuilder sb = new StringBuilder();
            // The writer fills sb, and sb is read only after wr.Close, so all output the writer
            // buffered is in it by then.
            using (StringWriter sr = new StringWriter(sb, CultureInfo.InvariantCulture))
            {
                XmlTextWriter wr = new XmlTextWriter(sr);

                wr.WriteStartElement("Rule");

                wr.WriteStartElement("StartRule");

                wr.WriteRaw(_typeBuilder.GetXml(rule.RuleStart));
                wr.WriteRaw(_conditionBuilder.GetXml(rule.RuleStart.Conditions));

                WriteActions(wr, rule.RuleStart.Actions);

                wr.WriteEndElement();

                wr.WriteStartElement("StopRule");

                // A stop part whose trigger type is None produces an empty StopRule element, and
                // the parser skips a StopRule with no child nodes, so such a rule reads back
                // without a stop part. Stop-part conditions are never written.
                if (rule.RuleStop.TriggerType != TriggerType.None)
                {
                    wr.WriteRaw(_typeBuilder.GetXml(rule.RuleStop));
                    WriteActions(wr, rule.RuleStop.Actions);
                }

                wr.WriteEndElement();

                wr.WriteEndElement();

                wr.Close();
            }

            string xml = sb.ToString();
            return xml;
        }

        private void WriteActions(XmlTextWriter wr, IEnumerable<ActionModel> actions)
        {
            wr.WriteStartElement("Actions");

            foreach (ActionModel action in actions)
            {
                wr.WriteRaw(_actionBuilder.GetXml(action));
            }
            wr.WriteEndElement();
        }
    }
}
