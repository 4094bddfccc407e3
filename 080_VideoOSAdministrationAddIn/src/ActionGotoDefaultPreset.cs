/*
 * Defines a simple rule action that sends PTZ devices or device groups to their default preset
 * after a delay, with a priority. The constructor reads the PTZ priority limit from the feature
 * manager to bound the priority picker, then builds the delay, devices and priority links. GetXml
 * and SetXml map those three links to and from the action XML through the index constants.
 */
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Administration.AddIn;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;


namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.SimpleAction, DefinitionType.LongDescriptionWithTimeProfilePickerAndCounterAction)]
    public class ActionGotoDefaultPreset : WizDefinitionTxtBase
    {
        /// <summary>Constant for deviceIds and/or deviceGroupIds link in DescriptionLink</summary>
        public const int Devices = 1;
        /// <summary>Constant for delay link in DescriptionLink</summary>
        private const int Delay = 0;
        /// <summary>Constant for priority link in DescriptionLink</summary>
        private const int Priority = 2;

        public ActionGotoDefaultPreset()
        {
            // The limit becomes the upper bound of the priority picker. For example, a missing
            // feature value gives 3, a value of 10 stays 10, and a value of 50000 is capped at
            // 32000.
            int myPriorityLimit = 0;
            if (!StaticApp.App.FeatureManager.TryGetFeatureParameterValue("PTZPriority", "PTZPriorityLimit", out myPriorityLimit))
            {
                //default value = 3
                myPriorityLimit = 3;
            }
            else
            {
                // The value is capped only from above, so a zero or negative value read from the
                // feature is kept as it is.
                myPriorityLimit = (myPriorityLimit > 32000 ? 32000 : myPriorityLimit);
            }

            FunctionName = "VideoOS.GotoDefaultPreset";
            SelectionText = RuleActions.ActionGotoDefaultPresetSelection;
            DescriptionTextLines = new string[] { RuleActions.ActionGotoDefaultPresetDescription };
            // The priority picker's range runs from 1 up to the limit computed above.
            DescriptionLink = new LinkParameter[] { 
				// Link0
				new LinkParameter (PickerType.RelativeTime, PickerParameterRelativeTime.Positive, RuleActions.PickerDefaultOnTime, "0"),
				// Link1
				new LinkParameter (PickerType.Devices, PickerParameterDevices.PtzDevices, RuleActions.PickerDefaultDevices),
                new LinkParameter(PickerType.Integer, new PickerParameterInteger( RuleActions.PickPriority, 1, myPriorityLimit, 0), RuleActions.PickerDefaultPriority ),
            };
        }

        public override string GetXml()
        {
            string devices = "";
            string deviceGroups = "";
            // The devices selection is split into separate device and group comma lists, which
            // SetXml joins again.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref devices, ref deviceGroups);

            return RuleXmlHelper.MakeActionXml(FunctionName,
                new string[] { "DeviceIds", "DeviceGroupIds", "Delay", "Priority" },
				new string[] { devices, deviceGroups, DescriptionLink[Delay].Selection, DescriptionLink[Priority].Selection });
        }

        public override bool SetXml(string xml)
        {
            ActionParameters ap = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            DescriptionLink[Devices].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(ap["DeviceIds"], ap["DeviceGroupIds"]);
            DescriptionLink[Delay].Selection = ap["Delay"];
            DescriptionLink[Priority].Selection = ap["Priority"];
            return true;
        }
    }


}
