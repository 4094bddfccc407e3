/*
 * Defines a simple rule action that sends a notification using a chosen profile and a
 * recording-devices selection. The constructor builds a profile link and a devices link. GetXml
 * writes the profile id and the split device and group lists, and SetXml reads them back into the
 * same two links.
 */
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Administration.AddIn;
using VideoOS.Administration.AddIn.Properties;


namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.SimpleAction, DefinitionType.LongDescriptionWithCounterActionPicker)]
    public class ActionNotify : WizDefinitionTxtBase
    {
        /// <summary>Constant for profile link in DescriptionLink</summary>
        private const int PROFILE = 0;
        /// <summary>Constant for deviceIds and/or deviceGroupIds link in DescriptionLink</summary>
        private const int Devices = 1;

        /// <summary>
        /// Parameter name for the profile selection, which GetXml and SetXml both use.
        /// </summary>
        private const string PROFILETEXT = "ProfileId";

        public ActionNotify()
        {
            FunctionName = "VideoOS.CreateNotification";
            SelectionText = RuleActions.ActionNotifySelection;
            DescriptionTextLines = new string[] { RuleActions.ActionNotifyDescription1, RuleActions.ActionNotifyDescription2 };
            DescriptionLink = new LinkParameter[] { 
				// Link0
                new LinkParameter(PickerType.Notification, RuleActions.PickerDefaultProfile ),
				// Link1
				new LinkParameter (PickerType.Devices, PickerParameterDevices.RecordingDevicesAndNone, RuleActions.PickerDefaultRecordingDevice)
			};
        }

        public override string GetXml()
        {
            string camera = "";
            string cameraGroup = "";
            // Splits the selection into a comma list of devices and a comma list of groups. They
            // are written as separate parameters and joined again in SetXml.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref camera, ref cameraGroup);
            return RuleXmlHelper.MakeActionXml(FunctionName,
				new string[] { PROFILETEXT, "DeviceIds", "DeviceGroupIds" },
				new string[] { DescriptionLink[PROFILE].Selection, camera, cameraGroup });
        }

        public override bool SetXml(string xml)
        {
            ActionParameters ap = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            DescriptionLink[PROFILE].Selection = ap[PROFILETEXT];
            DescriptionLink[Devices].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(ap["DeviceIds"], ap["DeviceGroupIds"]);
            return true;
        }
    }
}
