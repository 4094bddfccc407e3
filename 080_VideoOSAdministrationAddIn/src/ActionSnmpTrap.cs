/*
 * Defines a rule action that creates an SNMP trap and takes no user input. It has no description
 * links, so GetXml writes only the function name with empty parameter lists, and SetXml has
 * nothing to restore.
 */
using System;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;

namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.Action, DefinitionType.LongDescriptionWithCounterActionPicker)]
    public class ActionSnmpTrap : WizDefinitionTxtBase
    {
        public ActionSnmpTrap()
        {
            FunctionName = "VideoOS.CreateSNMPTrap";

            SelectionText = RuleActions.ActionSNMPTrapSelection;

            DescriptionTextLines = new string[] { RuleActions.ActionSNMPTrapDescription };
            DescriptionLink = new LinkParameter[] { };
        }

        public override string GetXml()
        {
            return RuleXmlHelper.MakeActionXml(FunctionName, new string[] { }, new string[] { });
        }

        public override bool SetXml(string xml)
        {
            // The XML is ignored because there is no state to restore, so loading always returns
            // true.
            return true;
        }
    }
}
