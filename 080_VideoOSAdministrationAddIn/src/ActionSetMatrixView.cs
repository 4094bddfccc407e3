/*
 * Defines a simple rule action that sets a view on a matrix recipient to show chosen cameras or
 * camera groups. The user-facing texts use the OEM matrix application name in place of the word
 * Matrix. GetXml writes the matrix id, the split device lists and a fixed delay of 0, and SetXml
 * reads back the matrix and the devices.
 */
using System;
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Administration.AddIn;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;


namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.SimpleAction, DefinitionType.LongDescriptionWithTimeProfilePickerAndCounterAction)]
    public class ActionSetMatrixView : WizDefinitionTxtBase
    {
        /// <summary>
        /// These are protected so that derived actions can use the same parameter name and link
        /// indexes.
        /// </summary>
        protected const string MatrixIdText = "MatrixId";
        protected const int Matrix = 0;
        protected const int Devices = 1;
        
        public ActionSetMatrixView()
        {
            FunctionName = "VideoOS.SetMatrixView";
            // string.Replace is case-sensitive and replaces every occurrence, so only the exact
            // word "Matrix" in the resource text is swapped.
            SelectionText = RuleActions.ActionSetMatrixViewSelection.Replace("Matrix", OemResources.Instance.Manager.MatrixApplicationName);
            DescriptionTextLines = new string[] { RuleActions.ActionSetMatrixViewDescription.Replace("Matrix", OemResources.Instance.Manager.MatrixApplicationName) };
            DescriptionLink = new LinkParameter[] { 
				// Link0
				new LinkParameter(PickerType.Matrix, RuleActions.PickerDefaultMatrix ),
				// Link1
				new LinkParameter(PickerType.Devices, new PickerParameterDevices("Camera", true, false, false, false, true, false, false), RuleActions.PickerDefaultDevices )
			};
        }

        public override string GetXml()
        {
            string devices = "";
            string deviceGroups = "";
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref devices, ref deviceGroups);

            // Delay is always written as "0", and SetXml does not read it back.
            return RuleXmlHelper.MakeActionXml(FunctionName,
				new string[] { MatrixIdText, "DeviceIds", "DeviceGroupIds", "Delay" },
				new string[] { DescriptionLink[Matrix].Selection, devices, deviceGroups, "0" });
        }

        public override bool SetXml(string xml)
        {
            ActionParameters ap = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            DescriptionLink[Matrix].Selection = ap[MatrixIdText];
            DescriptionLink[Devices].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(ap["DeviceIds"], ap["DeviceGroupIds"]);
            return true;
        }
    }
}
