/*
 * Builds a rule action that plays an audio message on chosen audio output devices, and converts
 * its settings to and from rule XML. The constructor creates three pickers in DescriptionLink.
 * GetXml turns the pickers' selections into named action parameters, and SetXml writes decoded
 * parameters back into the same pickers.
 */
using System;

using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Rule action playing an audio message on audio output devices.
    /// </summary>
    [RuleDefinition(RuleType.Action,
        DefinitionType.Instance)]
    public class ActionPlaySound : WizDefinitionTxtBase
    {
        /// <summary>
        /// Index into DescriptionLink, so these must match the order of the pickers created in the
        /// constructor.
        /// </summary>
        private const int FileId = 0;
        private const int Devices = 1;
        private const int Priority = 2;

        /// <summary>
        /// GetXml and SetXml share this name so the message selection survives a round trip.
        /// </summary>
        private const string MessageIdText = "MessageId";

        public ActionPlaySound()
        {
            FunctionName = "VideoOS.ActionPlaySound";
            SelectionText = VideoOS.Administration.AddIn.Properties.RuleActions.ActionPlaySoundSelection;
            DescriptionTextLines = new string[] { VideoOS.Administration.AddIn.Properties.RuleActions.ActionPlaySoundDescription };
            DescriptionLink = new LinkParameter[] {
                new LinkParameter(PickerType.AudioMessage, PickerParameterMessage.AudioMessagesAndMetadata, VideoOS.Administration.AddIn.Properties.RuleActions.PickerDefaultFile),
                new LinkParameter(PickerType.Devices, PickerParameterDevices.AudioOutDevices, VideoOS.Administration.AddIn.Properties.RuleActions.PickerDefaultDevices),
                new LinkParameter(PickerType.Integer, 
                new PickerParameterInteger(VideoOS.Administration.AddIn.Properties.RuleActions.PickPriority, 
                    1, 32000, 0), VideoOS.Administration.AddIn.Properties.RuleActions.PickerDefaultPriority) };
        }

        public override string GetXml()
        {
            string source = "";
            string sourceGroup = "";
            // Splits the device picker's one selection into two comma lists, one of device ids and
            // one of device group ids.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref source, ref sourceGroup);

            // Names and values pair by position. Delay is always written as "0", and SetXml never
            // reads it back.
            return RuleXmlHelper.MakeActionXml(
                FunctionName,
                new string[] { "DeviceIds", "DeviceGroupIds", MessageIdText, "Priority", "Delay" },
                new string[] { source, sourceGroup, DescriptionLink[FileId].Selection, DescriptionLink[Priority].Selection, "0" });
        }

        public override bool SetXml(string xml)
        {
            ActionParameters rules = RuleXmlHelper.ActionXmlDecodeParameters(xml);

            // Joins the two comma lists back into the device picker's selection, reversing the
            // split in GetXml.
            DescriptionLink[Devices].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(rules["DeviceIds"], rules["DeviceGroupIds"]);
            DescriptionLink[FileId].Selection = rules[MessageIdText];
            DescriptionLink[Priority].Selection = rules["Priority"];
            // Returns true whatever the decoded parameters contain.
            return true;
        }
    }
}
