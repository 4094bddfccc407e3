/*
 * Raises an SNMP trap for events that have a server SNMP id. The factory takes no parameters from
 * the action XML. Execute skips events without a definition name or SNMP id and builds a
 * description from the event's source type and name. It packs that description and a fixed integer
 * into two variable bindings, wraps them in trap XML under the event's SNMP id, and queues the XML
 * with the server's SNMP manager.
 */
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using System.Xml;
using VideoOS.Server.Properties;

namespace VideoOS.Server.RuleActions
{
    /// <summary>
    /// Implementation of the rule action that will generate an SNMP trap.
    /// </summary>
    [RuleActionFactory("VideoOS.CreateSNMPTrap", "FC317806-7975-4d5a-94C3-CAD4D7F0D7A8", 0)]
    internal sealed class SendSNMPTrapRuleActionFactory : RuleActionFactoryBase
    {
        public SendSNMPTrapRuleActionFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
        {
        }

        public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode)
        {
            var server = ((ISecretServerRuleActionDataProvider) ruleActionDataProvider).Server;
            IRuleEngine ruleEng = ruleActionDataProvider.RuleEngine;
            // The action keeps only the server, whose configuration lookups and SNMP manager are
            // used when the trap is built and sent.
            return new SendSNMPTrapRuleAction(ruleEng, server);
        }
    }

    internal sealed class SendSNMPTrapRuleAction : RuleActionBase
    {
        private Server _server;

        /// <summary>
        /// Format templates: {0} is the OID, {1} the ASN type name and {2} the value; TrapXml takes
        /// the specific trap id and the concatenated bindings.
        /// </summary>
        public const string IntegerTypeVarBinding = @"<variableBinding><name>{0}</name><value type=""{1}""><integer>{2}</integer></value></variableBinding>";
        public const string StringTypeVarBinding = @"<variableBinding><name>{0}</name><value type=""{1}""><string>{2}</string></value></variableBinding>";
        public const string TrapXml = @"<?xml version=""1.0"" encoding=""utf-8""?><snmpTrap><genericTrapId>SNMP_GENERICTRAP_ENTERSPECIFIC</genericTrapId><specificTrapId>{0}</specificTrapId><variableBindingsList>{1}</variableBindingsList></snmpTrap>";

        public SendSNMPTrapRuleAction(IRuleEngine ruleEngine, Server server)
            : base(ruleEngine)
        {
            _server = server;
        }

        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                // Missing input is ignored without an exception, so such an event produces no
                // trap.
                return;
            }
            if (triggerEvent.Definition == null || string.IsNullOrEmpty(triggerEvent.Definition.Name))
            {
                return;
            }
            string st = BuiltInEventTypes.GetServerSNMPId(triggerEvent.EventTypeId);
            if (string.IsNullOrEmpty(st))
            {
                return;
            }
            string sourceName = string.Empty;
            string varbindDescription = string.Empty;
            string varbindRest = string.Empty;
            string fullTrapXml = string.Empty;

            // Find info to package up into varbind 2
            // ---------------------------------------
            SourceType sourceType = _server.ConfigurationLookup.FindEventSourceTypeFromEventTypeID(triggerEvent.EventTypeId);
            sourceName = _server.ConfigurationLookup.FindSourceDisplayName(triggerEvent.SourceId, sourceType);
            // The source-type text is always present, and the source name follows after "; " only
            // when a display name was found; the finished description is XML-escaped before
            // insertion, so characters such as < or & cannot break the trap document.
            varbindDescription = string.Format(System.Globalization.CultureInfo.InvariantCulture, Resources.SNMPSourceType, sourceType);
            if (!string.IsNullOrEmpty(sourceName))
            {
                varbindDescription=varbindDescription+"; "+string.Format(System.Globalization.CultureInfo.InvariantCulture,Resources.SNMPSourceName, sourceName);
            }
            // A description longer than 1024 characters is cut to 1021 and ends with "...", so a
            // 1500-character description ends up exactly 1024 long.
            if (varbindDescription.Length > 1024)
            {
                varbindDescription = varbindDescription.Remove(1021);
                varbindDescription += @"...";
            }

            // Construct varbinds
            // ---------------------------
            varbindRest = string.Format(System.Globalization.CultureInfo.InvariantCulture, IntegerTypeVarBinding, ServerConfig.Instance.Snmp.OidPrefix + @".1.2.4.1.1", @"ASN_INTEGER", 0) +
                   string.Format(System.Globalization.CultureInfo.InvariantCulture, StringTypeVarBinding, ServerConfig.Instance.Snmp.OidPrefix + @".1.2.2", @"ASN_OCTETSTRING", System.Security.SecurityElement.Escape(varbindDescription));

            // Insert varbinds and send
            // ------------------------
            fullTrapXml = string.Format(System.Globalization.CultureInfo.InvariantCulture, TrapXml, st, varbindRest);

            // Without an SNMP manager the built trap is dropped without error.
            if (_server.SNMPManager != null)
            {
                _server.SNMPManager.AddSNMPTrap(fullTrapXml);
            }
        }
    }
}
