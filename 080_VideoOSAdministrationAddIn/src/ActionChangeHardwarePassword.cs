/*
 * Defines a start/stop rule action that changes passwords on chosen hardware and has no counter
 * action. The constructor builds a single hardware picker link. GetXml turns that link's selection
 * into action XML with a HardwareIds parameter, and SetXml reads the parameter back into the same
 * link.
 */
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;


namespace VideoOS.Administration.AddIn
{
    [RuleDefinitionAttribute(RuleType.StartStopStopAction, DefinitionType.LongDescriptionWithCounterActionPicker)]
    public class ActionChangeHardwarePassword : WizDefinitionTxtBase
    {
        /// <summary>
        /// Index of the hardware picker in DescriptionLink, which must match its position in the
        /// constructor's array.
        /// </summary>
        public const int Hardware = 0;

        public ActionChangeHardwarePassword()
        {
            FunctionName = "VideoOS.ChangeHardwarePassword";
            HasCounterAction = false;
            SelectionText = RuleActions.ActionChangeHardwarePasswordSelection;
            DescriptionTextLines = new string[] { RuleActions.ActionChangeHardwarePasswordDescription };
            DescriptionLink = new LinkParameter[] { 
				// Link0
                new LinkParameter(PickerType.Hardware, PickerParameterHardware.ForHardwarePasswordChange, RuleActions.PickerDefaultHardware)
            };
        }

        public override string GetXml()
        {
            string hardware = "";
            string hardwareGroups = "";
            // Splits the picker selection into a comma list of items and a comma list of groups,
            // but only the item list is written, as HardwareIds.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Hardware].Selection, ref hardware, ref hardwareGroups);

            return RuleXmlHelper.MakeActionXml(FunctionName,
				new string[] { "HardwareIds" },
				new string[] { hardware});
        }

        public override bool SetXml(string xml)
        {
            ActionParameters ap = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            // Rebuilds the selection with an empty group list, because GetXml stores only the
            // HardwareIds parameter.
            DescriptionLink[Hardware].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(ap["HardwareIds"], string.Empty);
            return true;
        }
    }
}
