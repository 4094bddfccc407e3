using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Defines a DRARIVEL action to retrieve a recording from the edge storage
    /// 
    /// Has a 3 parameters defined in 3 selections
    /// 1) Device
    /// 2) Delay
    /// 3) RetrieveSecondsBefore
    /// 
    /// 
    /// </summary>
    [RuleDefinition(RuleType.DRARIVELMultiple, DefinitionType.Wizard)]
    public class ActionRetrieveEdgeStorageRecording : WizDefinitionTxtBase
    {
        private const int Devices = 0;
        private const int Delay = 1;
        private const int RetrieveSecondsBefore = 2;
        private const string RetrieveSecondsBeforeText = "RetrieveSecondsBefore";

        public ActionRetrieveEdgeStorageRecording()
        {
            FunctionName = "VideoOS.RetrieveEdgeStorageRecording";
            HasCounterAction = false; // Do not allow selection of counter action
            SelectionText = Properties.RuleActions.ActionRetrieveEdgeStorageSelection;
            // Limits retrieval to between 2592000 seconds (30 days) and 1 second before the
            // trigger; the default is -120, which means two minutes before.
            PickerParameterRelativeTime timeType = new PickerParameterRelativeTime(-2592000, -1);

            DescriptionTextLines = new[] { Properties.RuleActions.ActionRetrieveEdgeStorageDescription1, Properties.RuleActions.ActionRetrieveEdgeStorageDescription2 };

            // parameters defining the link behavior
            DescriptionLink = new[]
            {
                new LinkParameter(PickerType.Devices, PickerParameterDevices.EdgeStorageDevices, Properties.RuleActions.PickerDefaultRecordingDevice),
                // Delay (seconds)
                new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, Properties.RuleActions.PickerDefaultOnTime, "0"),
                // RetrieveSecondsBefore
                new LinkParameter(PickerType.RelativeTime, timeType, Properties.RuleActions.PickerDefaultOnTime, "-120"),
            };
        }

        // Devices have a default value (not loaded from xml)
        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                // When the action is selected and no devices are chosen yet, the devices default
                // to the triggering sources. This only happens if every source type is a
                // registered recording device.
                base.Selected = value;
                if (value && !DescriptionLink[Devices].IsSelected)
                {
                    // This assumes SelectedEvent holds a GUID string; the Guid constructor throws
                    // if the string cannot be parsed.
                    var eventType = StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes[new System.Guid(iSelection.SelectedEvent)];
                    if (eventType != null)
                    {
                        EventDefinition ed = eventType.Definition;
                        bool validForRecordingDevices = true;
                        // if all triggering devices are recorders, use them as default
                        foreach (EventSource src in ed.Sources)
                        {
                            RegisteredDeviceType dt = StaticApp.App.ServerManager.OfflineConfigurationManager.RegisteredDeviceTypes[src.Type];
                            // A source type that is unknown (null) makes the triggering devices
                            // invalid as a default. An event with no sources leaves the flag true.
                            validForRecordingDevices &= dt != null && dt.IsRecordingDevice;
                        }

                        if (validForRecordingDevices)
                            DescriptionLink[Devices].SetSelection(RuleXmlHelper.TriggeringSourceListXml(), "");
                    }
                }
            }
        }


        /// <summary>
        /// Return the compiled rule as xml for the engine
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            string DevicesTmp, DeviceGroupTmp;
            DevicesTmp = DeviceGroupTmp = "";

            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref DevicesTmp, ref DeviceGroupTmp);
            return RuleXmlHelper.MakeActionXml(
                    FunctionName,
                    new[] { "DeviceIds", "DeviceGroupIds", "Delay", RetrieveSecondsBeforeText },
                    new[] { DevicesTmp, DeviceGroupTmp, DescriptionLink[Delay].Selection, DescriptionLink[RetrieveSecondsBefore].Selection });
        }

        /// <summary>
        /// Set the internals in the rule from xml
        /// </summary>
        /// <param name="xml">Xml from rule engine</param>
        /// <returns>true, when applied, false if invalid argument</returns>
        public override bool SetXml(string xml)
        {
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

            DescriptionLink[Devices].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(parameters["DeviceIds"], parameters["DeviceGroupIds"]);
            DescriptionLink[Delay].Selection = parameters["Delay"];
            DescriptionLink[RetrieveSecondsBefore].Selection = parameters[RetrieveSecondsBeforeText];
            return true;
        }
    }
}
