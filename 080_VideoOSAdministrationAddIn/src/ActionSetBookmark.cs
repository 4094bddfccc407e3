/*
 * Builds a rule action that sets bookmarks on chosen cameras after a delay, shown as a wizard with
 * three links: the bookmark details, the devices and the delay. GetXml turns the current link
 * selections into action XML for the engine, and SetXml loads that XML back into the links. The
 * bookmark link holds its four fields (Header, Description, TimeBefore, TimeAfter) as one Settings
 * XML string, which both methods build or read by key.
 */
using System.Xml;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Defines the action of setting bookmarks on devices
    /// </summary>
    [RuleDefinition(RuleType.DRARIVELMultiple, DefinitionType.Wizard)]
    public class ActionSetBookmark : WizDefinitionTxtBase
    {
        /// <summary>
        /// Each constant indexes DescriptionLink, so it must match the order of the array built in
        /// the constructor; they are protected so derived classes can use the same positions.
        /// </summary>
        protected const int Bookmark = 0;
        protected const int Devices = 1;
        protected const int Delay = 2;

        public ActionSetBookmark()
        {
            FunctionName = "VideoOS.SetBookmark";
            SelectionText = Properties.RuleActions.ActionSetBookmarkSelection;
        /*      0                     PickerDefaultBookmark                                       1                     PickerDefaultDevices                   2                       PickerDefaultOnTime       */
            DescriptionTextLines = new[] { Properties.RuleActions.ActionSetBookmarkDescription};
            /*                      3                                               */
            // parameters defining the link behavior

            DescriptionLink = new[] {
                new LinkParameter(PickerType.Bookmark, Properties.RuleActions.PickerDefaultBookmark),
                new LinkParameter(PickerType.Devices, PickerParameterDevices.CameraDevices, Properties.RuleActions.PickerDefaultDevices),        /* multi picker with drag'n'drop support */
                // Delay (seconds)
                new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, Properties.RuleActions.PickerDefaultOnTime, "0")
            };
        }

        /// <summary>
        /// Return the compiled rule as xml for the engine
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            string DevicesTmp, DeviceGroupTmp;
            DevicesTmp = DeviceGroupTmp = "";

            // Splits the device selection into a device id list and a group id list, written into
            // the two ref strings; both start empty.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref DevicesTmp, ref DeviceGroupTmp);
            // The bookmark selection is Settings XML, so each field is read back by its key.
            Settings settings = new Settings(DescriptionLink[Bookmark].Selection);
            string header = settings.Get("Header");
            string description = settings.Get("Description");
            string timeBefore = settings.Get("TimeBefore");
            string timeAfter = settings.Get("TimeAfter");

            // Names and values pair up by position: seven names and seven values in the same
            // order, so moving one without the other sends the wrong value under a name.
            return RuleXmlHelper.MakeActionXml(
                    FunctionName,
                    new[] { "Header", "Description", "TimeBefore", "TimeAfter", "DeviceIds", "DeviceGroupIds", "Delay" },
                    new[] { header, description, timeBefore, timeAfter, DevicesTmp, DeviceGroupTmp, DescriptionLink[Delay].Selection });
        }

        /// <summary>
        /// Set the internals in the rule from xml
        /// </summary>
        /// <param name="xml">Xml from rule engine</param>
        /// <returns>true, when applied, false if invalid argument</returns>
        public override bool SetXml(string xml)
        {
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

            // Rebuilds the Settings XML from the four engine parameters under the same keys that
            // GetXml reads.
            Settings settings = new Settings();
            settings.Set("Header", parameters["Header"]);
            settings.Set("Description", parameters["Description"]);
            settings.Set("TimeBefore", parameters["TimeBefore"]);
            settings.Set("TimeAfter", parameters["TimeAfter"]);

            DescriptionLink[Bookmark].Selection = settings.SaveAsXml();
            // Joins the two comma lists back into one source selection, the reverse of the split
            // in GetXml.
            DescriptionLink[Devices].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(parameters["DeviceIds"], parameters["DeviceGroupIds"]);
            DescriptionLink[Delay].Selection = parameters["Delay"];
            return true;
        }
    }
}
