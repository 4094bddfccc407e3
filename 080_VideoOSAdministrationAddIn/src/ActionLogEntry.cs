/*
 * Defines a simple rule action that creates a log entry containing text the user enters. The
 * single log-entry link is written to and read from the action XML as the Text parameter, so
 * GetXml and SetXml round-trip the text unchanged.
 */
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Administration.AddIn;
using VideoOS.Administration.AddIn.Properties;


namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.SimpleAction, DefinitionType.LongDescriptionWithCounterActionPicker)]
    public class ActionLogEntry : WizDefinitionTxtBase
    {
        public ActionLogEntry()
        {
            FunctionName = "VideoOS.CreateLogEntry";

            SelectionText = RuleActions.ActionLogEntrySelection;
            DescriptionTextLines = new string[] { RuleActions.ActionLogEntryDescription };
            DescriptionLink = new LinkParameter[] { 
				// Link0
                new LinkParameter(PickerType.LogEntry, RuleActions.PickerDefaultLogEntry),
            };
        }

        public override string GetXml()
        {
            // The selection is stored as it is; unlike the device-based actions, it is not split
            // into item and group lists.
            return RuleXmlHelper.MakeActionXml(FunctionName,
				new string[] { "Text" },
				new string[] { DescriptionLink[0].Selection });
        }

        public override bool SetXml(string xml)
        {
            ActionParameters ap = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            DescriptionLink[0].Selection = ap["Text"];
            return true;
        }
    }
}
