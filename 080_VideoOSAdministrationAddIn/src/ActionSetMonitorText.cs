/*
 * Defines a rule-wizard action configured through six picker links: video wall, monitor, layout,
 * text, position and delay. The constructor builds the wizard text and the links, replacing the
 * {SmartWall} placeholder with the short video wall application name. SelectionChanged keeps the
 * monitor consistent with the chosen wall. GetXml and SetXml carry the six link selections to and
 * from action XML under fixed parameter names, so both depend on the link order set in the
 * constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Summary description for ActionSetMonitorText.
	/// </summary>
    [RuleDefinition(RuleType.ActionWithConfigurationSupport, DefinitionType.WizardFrameText)]
    public class ActionSetMonitorText : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructs an ActionSetMonitorText object.
        /// </summary>
        public ActionSetMonitorText()
        {
            FunctionName = "VideoOS.SetMonitorText";
            SelectionText = RuleActions.ActionSetMonitorTextSelection.Replace("{SmartWall}",OemResources.Instance.VideoWall.ApplicationNameShort);
            DescriptionTextLines = new String[]
                                       {
                                           RuleActions.ActionSetMonitorTextDescription1.Replace("{SmartWall}",OemResources.Instance.VideoWall.ApplicationNameShort),
                                           RuleActions.ActionSetMonitorTextDescription2
                                       };
            // The order set here is the one the index constants below name. GetXml and SetXml read
            // the links through those constants, so reordering or inserting a link means updating
            // them too.
            DescriptionLink = new LinkParameter[6];
            DescriptionLink[0] = new LinkParameter(PickerType.VideoWall,String.Format(CultureInfo.InvariantCulture, RuleActions.PickerDefaultVideoWall, OemResources.Instance.VideoWall.ApplicationNameShort));
            DescriptionLink[1] = new LinkParameter(PickerType.VideoWallMonitor, RuleActions.PickerDefaultVideoWallMonitor, 0, String.Format(CultureInfo.InvariantCulture, RuleActions.PickerVideoWallDependency, OemResources.Instance.VideoWall.ApplicationNameShort));
            DescriptionLink[2] = new LinkParameter(PickerType.Layout, RuleActions.PickerDefaultLayout, Guid.Empty.ToString());
            DescriptionLink[3] = new LinkParameter(PickerType.String, PickerParameterString.SingleLineString(RuleActions.PickerDefaultString,200), RuleActions.PickerDefaultString);
            DescriptionLink[4] = new LinkParameter(PickerType.Integer, new PickerParameterInteger(Pickers.PickPosition, 1, 999, 1), RuleActions.PickerDefaultPosition, "0");
            DescriptionLink[5] = new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, RuleActions.PickerDefaultOnTime, "0");
        }

        /// <summary>
        /// Runs when the link with the given id changes, and only a change of the video wall link
        /// (index 0) does anything. A monitor already picked belongs to the old wall, so its
        /// selection is emptied and must be picked again. Changes to any other link leave
        /// everything as it is.
        /// </summary>
        public override void SelectionChanged(String linkId)
        {
            if (DescriptionLink[0].LinkId == linkId)
            {
                // Monitor must be cleared when videowall is changed
                if (DescriptionLink[1].IsSelected)
                {
                    DescriptionLink[1].SetSelection(String.Empty, String.Empty);
                }
            }
        }

        /// <summary>
        /// Indexes into DescriptionLink, matching the order the constructor fills it in.
        /// </summary>
        const int VIDEOWALL = 0;
        const int MONITOR = 1;
        const int LAYOUT = 2;
        const int CONTENT = 3;
        const int POSITION = 4;
        const int DELAY = 5;

        /// <summary>
        /// Gets XmlString representing the definition.
        /// </summary>
        /// <returns></returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override String GetXml()
        {
            // The name array and the value array are paired by position, so the i-th name labels
            // the i-th link's selection. SetXml reads the same six names back.
            return RuleXmlHelper.MakeActionXml(FunctionName,
                new[] {"VideoWallId", "MonitorId", "LayoutId", "Text", "Position", "Delay"},
                new[] {DescriptionLink[VIDEOWALL].Selection, DescriptionLink[MONITOR].Selection, DescriptionLink[LAYOUT].Selection,
                       DescriptionLink[CONTENT].Selection, DescriptionLink[POSITION].Selection, DescriptionLink[DELAY].Selection});
        }

        /// <summary>
        /// Set fields in UI from Xml.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override bool SetXml(String xml)
        {
            // Each link's selection is restored from the parameter of the same name that GetXml
            // wrote, so GetXml followed by SetXml gives back the same six selections.
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            DescriptionLink[VIDEOWALL].Selection = parameters["VideoWallId"];
            DescriptionLink[MONITOR].Selection = parameters["MonitorId"];
            DescriptionLink[LAYOUT].Selection = parameters["LayoutId"];
            DescriptionLink[CONTENT].Selection = parameters["Text"];
            DescriptionLink[POSITION].Selection = parameters["Position"];
            DescriptionLink[DELAY].Selection = parameters["Delay"];

            // Returns true whatever the XML contained; this method reports no failure itself.
            return true;
        }

    }
}
