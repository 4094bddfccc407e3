using System.Globalization;
using System.Xml;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Defines a DRARIVEL action to remove a camera from a video wall monitor
    /// </summary>
    [RuleDefinition(RuleType.DRARIVELMultiple, DefinitionType.WizardTextOnly)]
    public class ActionRemoveMonitorCameras : WizDefinitionTxtBase
    {
        /// <summary>
        /// These indexes follow the order of the DescriptionLink entries; unlike the set action
        /// there is no layout or position link, so devices sits at index 2.
        /// </summary>
        private const int VIDEOWALL = 0;
        private const int MONITOR = 1;
        private const int DEVICES = 2;
        private const int DELAY = 3;

        public ActionRemoveMonitorCameras()
        {
            FunctionName = "VideoOS.RemoveMonitorCameras";
            // The "{SmartWall}" placeholder is replaced with the short video wall application
            // name.
            SelectionText = Properties.RuleActions.ActionRemoveMonitorCamerasSelection.Replace("{SmartWall}", OemResources.Instance.VideoWall.ApplicationNameShort);

            DescriptionTextLines = new[] { Properties.RuleActions.ActionRemoveMonitorCamerasDescription.Replace("{SmartWall}", OemResources.Instance.VideoWall.ApplicationNameShort)};
            // parameters defining the link behavior

            DescriptionLink = new[] {
                    new LinkParameter(PickerType.VideoWall, string.Format(CultureInfo.InvariantCulture, Properties.RuleActions.PickerDefaultVideoWall, OemResources.Instance.VideoWall.ApplicationNameShort)),
                    new LinkParameter(PickerType.VideoWallMonitor, Properties.RuleActions.PickerDefaultVideoWallMonitor, VIDEOWALL, string.Format(CultureInfo.InvariantCulture, Properties.RuleActions.PickerVideoWallDependency, OemResources.Instance.VideoWall.ApplicationNameShort)),
                    new LinkParameter(PickerType.Devices, PickerParameterDevices.CameraAndSiteDevices, Properties.RuleActions.PickerDefaultDevices),       /* multi picker with drag'n'drop support */
                    new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, Properties.RuleActions.PickerDefaultOnTime, "0")
                };
        }

        /// <summary>
        /// A selection as changed, you may change other selections
        /// </summary>
        /// <param name="linkId">Id of link that have changed</param>
        public override void SelectionChanged(string linkId)
        {
            // when a new video wall is selected remove any previous monitor selection
            if (DescriptionLink[0].LinkId == linkId && DescriptionLink[1].IsSelected)
                DescriptionLink[1].SetSelection(string.Empty, string.Empty);
        }

        /// <summary>
        /// Return the compiled rule as xml for the engine
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            string DevicesTmp, DeviceGroupTmp, SiteTmp;
            DevicesTmp = DeviceGroupTmp = SiteTmp = string.Empty;

            // Devices, device groups and site devices go into separate comma lists, since the XML
            // holds three parameters for them.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[DEVICES].Selection, ref DevicesTmp, ref DeviceGroupTmp, ref SiteTmp);
            // The name and value arrays are matched by position and must stay the same length and
            // order.
            return RuleXmlHelper.MakeActionXml(
                    FunctionName,
                    new[] { "VideoWallId", "MonitorId", "DeviceIds", "DeviceGroupIds", "SiteDeviceIds", "Delay" },
                    new[] { DescriptionLink[VIDEOWALL].Selection, DescriptionLink[MONITOR].Selection, DevicesTmp, DeviceGroupTmp, SiteTmp, DescriptionLink[DELAY].Selection });
        }

        /// <summary>
        /// Set the internals in the rule from xml
        /// </summary>
        /// <param name="xml">Xml from rule engine</param>
        /// <returns>true, when applied, false if invalid argument</returns>
        public override bool SetXml(string xml)
        {
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            // The keys must match those written by GetXml; SetXml always returns true.
            DescriptionLink[VIDEOWALL].Selection = parameters["VideoWallId"];
            DescriptionLink[MONITOR].Selection = parameters["MonitorId"];
            DescriptionLink[DEVICES].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(parameters["DeviceIds"], parameters["DeviceGroupIds"], parameters["SiteDeviceIds"]);
            DescriptionLink[DELAY].Selection = parameters["Delay"];
            return true;
        }
    }
}
