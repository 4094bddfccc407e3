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
    /// 1) Time Range
    /// 2) Device
    /// 3) Delay
    /// 
    /// </summary>
    [RuleDefinition(RuleType.MenuCommand, DefinitionType.Wizard)]
    public class ActionRetrieveEdgeStorageRecordingTimeOrMetadata : WizDefinitionTxtBase
    {
        private const int TimeRange = 0;
        private const int Devices = 1;
        private const int Delay = 2;

        public ActionRetrieveEdgeStorageRecordingTimeOrMetadata()
        {
            FunctionName = "VideoOS.RetrieveEdgeStorageRecordingTimeOrMetadata";
            HasCounterAction = false; // Do not allow selection of counter action
            SelectionText = Properties.RuleActions.ActionRetrieveEdgeStorageTimeOrMetadataSelection;

            DescriptionTextLines = new[] { Properties.RuleActions.ActionRetrieveEdgeStorageTimeOrMetadataDescription };

            // parameters defining the link behavior
            DescriptionLink = new[]
            {
                new LinkParameter(PickerType.TimeRange, PickerParameterTimeRange.TimeRangeFromMetadata(), Properties.RuleActions.PickerDefaultTimeRange),
                new LinkParameter(PickerType.Devices, PickerParameterDevices.EdgeStorageDevices, Properties.RuleActions.PickerDefaultRecordingDevice),
                // Delay (seconds)
                new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, Properties.RuleActions.PickerDefaultOnTime, "0"),
            };
        }

        // Devices have a default value (not loaded from xml)
        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                base.Selected = value;
                // This has the same default logic as the edge storage retrieval action: triggering
                // sources are used only when all of them are recording devices and no devices are
                // chosen yet.
                if (value && !DescriptionLink[Devices].IsSelected)
                {
                    // The Guid constructor throws if SelectedEvent is not a valid GUID string.
                    var eventType = StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes[new System.Guid(iSelection.SelectedEvent)];
                    if (eventType != null)
                    {
                        EventDefinition ed = eventType.Definition;
                        bool validForRecordingDevices = true;
                        // if all triggering devices are recorders, use them as default
                        foreach (EventSource src in ed.Sources)
                        {
                            RegisteredDeviceType dt = StaticApp.App.ServerManager.OfflineConfigurationManager.RegisteredDeviceTypes[src.Type];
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
                    new[] { "DeviceIds", "DeviceGroupIds", "TimeRange", "Delay" },
                    new[] { DevicesTmp, DeviceGroupTmp, DescriptionLink[TimeRange].Selection, DescriptionLink[Delay].Selection });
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
            DescriptionLink[TimeRange].Selection = parameters["TimeRange"];
            DescriptionLink[Delay].Selection = parameters["Delay"];
            return true;
        }
    }
}
