/*
 * Defines a simple rule action that moves one PTZ device to a chosen preset after a delay, with a
 * priority. The constructor reads the PTZ priority limit from the feature manager for the priority
 * picker. It then builds the device, preset, delay and priority links, and the preset link depends
 * on the device. SelectionChanged clears the preset when the device changes, and GetXml and SetXml
 * map all four links to and from the action XML.
 */
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Administration.AddIn;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;


namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.SimpleAction, DefinitionType.LongDescriptionWithTimeProfilePickerAndCounterAction)]
    public class ActionGotoPreset : WizDefinitionTxtBase
    {
        /// <summary>Constant for device Id array link in DescriptionLink</summary>
        private const int Device = 0;
        /// <summary>Constant for Preset link in DescriptionLink</summary>
        private const int PRESET = 1;
        /// <summary>Constant for delay link in DescriptionLink</summary>
        private const int Delay = 2;
        /// <summary>Constant for priority link in DescriptionLink</summary>
        private const int Priority = 3;

        public ActionGotoPreset()
        {
            int myPriorityLimit = 0;
            // Uses the same lookup and fallback as ActionGotoDefaultPreset. A missing feature
            // value gives 3; otherwise the value read is capped at 32000, so 40000 becomes 32000
            // and 8 stays 8.
            if (!StaticApp.App.FeatureManager.TryGetFeatureParameterValue("PTZPriority", "PTZPriorityLimit", out myPriorityLimit))
            {
                //default value = 3
                myPriorityLimit = 3;
            }
            else
            {
                myPriorityLimit = (myPriorityLimit > 32000 ? 32000 : myPriorityLimit);
            }

            FunctionName = "VideoOS.GotoPreset";
            SelectionText = RuleActions.ActionGotoPresetSelection;
            DescriptionTextLines = new string[] { RuleActions.ActionGotoPresetDescription };
            // This array order fixes the indexes used by the constants above and by the literal 0
            // and 1 in SelectionChanged.
            DescriptionLink = new LinkParameter[] { 
				// Link0
                new LinkParameter(PickerType.Devices, PickerParameterDevices.PtzDevice, RuleActions.PickerDefaultDevice ),
                // Link1
                new LinkParameter(PickerType.Preset, RuleActions.PickerDefaultPreset, 0, RuleActions.PickerDeviceDependency ),
                new LinkParameter (PickerType.RelativeTime, PickerParameterRelativeTime.Positive, RuleActions.PickerDefaultOnTime, "0"),
                new LinkParameter(PickerType.Integer, new PickerParameterInteger( RuleActions.PickPriority, 1, myPriorityLimit, 0), RuleActions.PickerDefaultPriority )
            };
        }

        /// <summary>
        /// Runs for each link change. Without it, a preset chosen for the previous device would be
        /// written by GetXml together with the new DeviceId.
        /// </summary>
        public override void SelectionChanged(string linkId)
        {
            //if device ID changed, clear preset!
            if (DescriptionLink[0].LinkId == linkId && DescriptionLink[1].IsSelected)
            {
                DescriptionLink[1].SetSelection("", "");
            }
        }

        public override string GetXml()
        {
            string device = "";
            string deviceGroup = "";
            // The device picker is set up for a single PTZ device. Only the item part of the split
            // is written, as DeviceId.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Device].Selection, ref device, ref deviceGroup);

            return RuleXmlHelper.MakeActionXml(FunctionName,
				new string[] { "DeviceId", "PresetId", "Delay", "Priority" },
                new string[] { device, DescriptionLink[PRESET].Selection, DescriptionLink[Delay].Selection, DescriptionLink[Priority].Selection });
        }

        public override bool SetXml(string xml)
        {
            ActionParameters ap = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            // Restores the device with an empty group list, because GetXml stores no group.
            DescriptionLink[Device].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(ap["DeviceId"], string.Empty);
            DescriptionLink[PRESET].Selection = ap["PresetId"];
            DescriptionLink[Delay].Selection = ap["Delay"];
            DescriptionLink[Priority].Selection = ap["Priority"];
            return true;
        }
    }


}
