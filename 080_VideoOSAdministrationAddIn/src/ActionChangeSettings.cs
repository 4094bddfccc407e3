/*
 * Defines a start/stop rule action that applies chosen device settings to chosen devices or device
 * groups. The constructor builds a devices link and a settings link that depends on it.
 * SelectionChanged clears the settings whenever the devices change. GetXml and SetXml map both
 * links to and from the action XML, using the index constants.
 */
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Administration.AddIn;
using VideoOS.Administration.AddIn.Properties;


namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.StartStopAction, DefinitionType.LongDescriptionWithTimeProfilePickerAndCounterAction)]
    public class ActionChangeSettings : WizDefinitionTxtBase
    {
        /// <summary>
        /// Parameter name that GetXml and SetXml share for the settings selection, so both sides
        /// read and write the same key.
        /// </summary>
        private const string SETTINGSTXT = "Settings";

        /// <summary>Constant for deviceIds and/or deviceGroupIds link in DescriptionLink</summary>
        private const int Devices = 0;
        /// <summary>Constant for Settings link in DescriptionLink</summary>
        private const int SETTINGS = 1;

        public ActionChangeSettings()
        {
            FunctionName = "VideoOS.DeviceChangeSettings";
            SelectionText = RuleActions.ActionChangeSettingsSelection;
            DescriptionTextLines = new string[] { RuleActions.ActionChangeSettingsDescription1, RuleActions.ActionChangeSettingsDescription2 };
            DescriptionLink = new LinkParameter[] { 
				// Link0
                new LinkParameter(PickerType.Devices, PickerParameterDevices.AllDevices, RuleActions.PickerDefaultDevices ),
                // Link1
				new LinkParameter(PickerType.DeviceSettings, RuleActions.PickerDefaultSettings, 0, RuleActions.PickerDeviceDependency )
			};
        }

        /// <summary>
        /// Receives the id of the link the user just changed. Without the clearing step, a settings
        /// choice made for the earlier devices would be saved by GetXml together with the new
        /// devices.
        /// </summary>
        public override void SelectionChanged(string linkId)
        {
            //if device ID changed, clear settings!
            if (DescriptionLink[0].LinkId == linkId && DescriptionLink[1].IsSelected)
            {
                DescriptionLink[1].SetSelection("", "");
            }
        }

        public override string GetXml()
        {
            string devices = "";
            string deviceGroups = "";
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref devices, ref deviceGroups);

            // Delay is always written as "0" and SetXml does not read it back, so this action has
            // no user-set delay.
            return RuleXmlHelper.MakeActionXml(FunctionName,
                new string[] { "DeviceIds", "DeviceGroupIds", SETTINGSTXT, "Delay" },
                new string[] { devices, deviceGroups, DescriptionLink[SETTINGS].Selection, "0" });
        }

        public override bool SetXml(string xml)
        {
            ActionParameters ap = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            // Joins the two comma lists that GetXml wrote back into one picker selection.
            DescriptionLink[Devices].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(ap["DeviceIds"], ap["DeviceGroupIds"]);
            DescriptionLink[SETTINGS].Selection = ap[SETTINGSTXT];
            return true;
        }
    }
}
