using System.Globalization;
using System.Xml;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Defines a DRARIVEL action to set a camera on a video wall monitor
    /// </summary>
    [RuleDefinition(RuleType.DRARIVELMultiple, DefinitionType.WizardTextOnly)]
    public class ActionSetMonitorCameras : WizDefinitionTxtBase
    {
        /// <summary>
        /// These indexes must match the order of the entries in DescriptionLink below; GetXml and
        /// SetXml read and write the links by these positions.
        /// </summary>
        private const int VIDEOWALL = 0;
        private const int MONITOR = 1;
        private const int LAYOUT = 2;
        private const int Devices = 3;
        private const int POSITION = 4;
        private const int Delay = 5;

        public ActionSetMonitorCameras()
        {
            FunctionName = "VideoOS.SetMonitorCameras";
            // The "{SmartWall}" placeholder in the resource text is replaced with the short video
            // wall application name, so the wording follows that name.
            SelectionText = Properties.RuleActions.ActionSetMonitorCamerasSelection.Replace("{SmartWall}", OemResources.Instance.VideoWall.ApplicationNameShort);
            DescriptionTextLines = new[] { Properties.RuleActions.ActionSetMonitorCamerasDescription1.Replace("{SmartWall}", OemResources.Instance.VideoWall.ApplicationNameShort),
                /*      0                     PickerDefaultVideoWall                                                            1                     PickerDefaultVideoWallMonitor                   2                       PickerDefaultLayout                     3                                4          */
                Properties.RuleActions.ActionSetMonitorCamerasDescription2};
            /*                      5        */
            // parameters defining the link behavior

            DescriptionLink = new[] {
                new LinkParameter(PickerType.VideoWall, string.Format(CultureInfo.InvariantCulture, Properties.RuleActions.PickerDefaultVideoWall, OemResources.Instance.VideoWall.ApplicationNameShort)),
                new LinkParameter(PickerType.VideoWallMonitor, Properties.RuleActions.PickerDefaultVideoWallMonitor, VIDEOWALL, string.Format(CultureInfo.InvariantCulture, Properties.RuleActions.PickerVideoWallDependency, OemResources.Instance.VideoWall.ApplicationNameShort)),
                /* add this parameters to picker direct!!! */
                new LinkParameter(PickerType.Layout, Properties.RuleActions.PickerDefaultLayout,System.Guid.Empty.ToString()),
                new LinkParameter(PickerType.Devices, PickerParameterDevices.CameraAndSiteDevices, Properties.RuleActions.PickerDefaultDevices),       /* multi picker with drag'n'drop support */
                new LinkParameter(PickerType.Integer, new PickerParameterInteger(Properties.Pickers.PickPosition, 1, 999, 1), Properties.RuleActions.PickerDefaultPosition,"0"),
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

            // Splits the single devices selection into three comma lists (cameras, device groups,
            // site devices) because the engine XML stores them as separate parameters.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref DevicesTmp, ref DeviceGroupTmp, ref SiteTmp);
            // The name and value arrays are paired by position, so adding or reordering a
            // parameter means changing both arrays together.
            return RuleXmlHelper.MakeActionXml(
                    FunctionName,
                    new[] { "VideoWallId", "MonitorId", "LayoutId", "DeviceIds", "DeviceGroupIds", "SiteDeviceIds", "Position", "Delay" },
                    new[] { DescriptionLink[VIDEOWALL].Selection, DescriptionLink[MONITOR].Selection, DescriptionLink[LAYOUT].Selection, DevicesTmp, DeviceGroupTmp, SiteTmp, DescriptionLink[POSITION].Selection, DescriptionLink[Delay].Selection });
        }

        /// <summary>
        /// Set the internals in the rule from xml
        /// </summary>
        /// <param name="xml">Xml from rule engine</param>
        /// <returns>true, when applied, false if invalid argument</returns>
        public override bool SetXml(string xml)
        {
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            // Parameter names here must match the names written by GetXml exactly, or the
            // selection is loaded from the wrong key.
            DescriptionLink[VIDEOWALL].Selection = parameters["VideoWallId"];
            DescriptionLink[MONITOR].Selection = parameters["MonitorId"];
            DescriptionLink[LAYOUT].Selection = parameters["LayoutId"];
            // Rebuilds the combined devices selection from the three comma lists that GetXml
            // wrote, so a saved rule loads back into the same picker.
            DescriptionLink[Devices].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(parameters["DeviceIds"], parameters["DeviceGroupIds"], parameters["SiteDeviceIds"]);
            DescriptionLink[POSITION].Selection = parameters["Position"];
            DescriptionLink[Delay].Selection = parameters["Delay"];
            // This method always returns true; it never reports an invalid argument.
            return true;
        }
    }
}
