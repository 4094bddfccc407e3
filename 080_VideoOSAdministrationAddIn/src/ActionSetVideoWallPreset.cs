/*
 * Describes a rule action that switches a video wall to a preset, and converts between the
 * wizard's three picker selections and the action XML. The constructor builds the wall, preset and
 * relative-time pickers. SelectionChanged keeps the preset consistent with the chosen wall. GetXml
 * and SetXml map the pickers to and from the VideoWallId, PresetId and Delay parameters, using the
 * same indexes.
 */
using System.Globalization;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.VideoWall, DefinitionType.ActionStart | DefinitionType.ActionEnd)]
    public class ActionSetVideoWallPreset : WizDefinitionTxtBase
    {
        /// <summary>
        /// Indexes into DescriptionLink; they must match the order of the pickers built in the
        /// constructor, which GetXml and SetXml both rely on.
        /// </summary>
        private const int VIDEOWALL = 0;
        private const int PRESET = 1;
        private const int Delay = 2;

        //Constructor. This constructor initialises the wizard description with all the default values.
        public ActionSetVideoWallPreset()
        {
            FunctionName = "VideoOS.SetVideoWallPreset";

            // The resource texts carry a {SmartWall} placeholder, which is replaced here by the
            // configured short application name for the video wall.
            SelectionText =
	            RuleActions.ActionSetVideoWallPresetSelection.Replace("{SmartWall}",
		            OemResources.Instance.VideoWall.ApplicationNameShort);
            DescriptionTextLines = new[]
            {
	            RuleActions.ActionSetVideoWallPresetDescription.Replace("{SmartWall}",
		            OemResources.Instance.VideoWall.ApplicationNameShort)
            };
            DescriptionLink = new[]
            {
                new LinkParameter(PickerType.VideoWall, 
	                string.Format(CultureInfo.InvariantCulture, RuleActions.PickerDefaultVideoWall, OemResources.Instance.VideoWall.ApplicationNameShort)),
                new LinkParameter(PickerType.VideoWallPreset, 
	                RuleActions.PickerDefaultVideoWallPreset, 0, 
		            string.Format(CultureInfo.InvariantCulture, RuleActions.PickerVideoWallDependency,
			            OemResources.Instance.VideoWall.ApplicationNameShort)),
                new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, RuleActions.PickerDefaultOnTime, "0")
            };
        }

        // Certain GUI elements in the wizard are connected. This methods handles that.
        public override void SelectionChanged(string linkId)
        {
            // The preset picker is built with a dependency on the wall picker, so choosing a new
            // wall clears any preset already chosen; changes to other pickers leave it alone.
            if (DescriptionLink[0].LinkId == linkId && DescriptionLink[1].IsSelected)
            {
                // When the video wall is selected, remove any preset set.
                DescriptionLink[1].SetSelection("", "");
            }
        }

        //Fetch Xml from the wizard description.
        public override string GetXml()
        {
            return RuleXmlHelper.MakeActionXml(
                FunctionName,
                new[]
                {
                    "VideoWallId", "PresetId", "Delay"
                },
                new[]
                {
                    DescriptionLink[VIDEOWALL].Selection, 
                    DescriptionLink[PRESET].Selection, 
                    DescriptionLink[Delay].Selection
                });
        }

        // Create wizard description from the xml (when the user wants to edit the rule).
        public override bool SetXml(string xml)
        {
            // Reads back the three parameters GetXml writes, so the key names here must stay in
            // step with those there for an edited rule to reload its selections.
            var parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            DescriptionLink[VIDEOWALL].Selection = parameters["VideoWallId"];
            DescriptionLink[PRESET].Selection = parameters["PresetId"];
            DescriptionLink[Delay].Selection = parameters["Delay"];
            return true;
        }
    }
}
