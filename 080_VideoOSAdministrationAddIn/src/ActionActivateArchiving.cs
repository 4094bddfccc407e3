using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Defines a DRARIVEL action to activate archiving
    /// 
    /// Example of DRARIVEL action that does not allow counter action (not based on event trigger)
    /// Has one selectable field
    /// 1) Archive storages
    /// </summary>
    [RuleDefinition(RuleType.DRARIVELMultiple, DefinitionType.Wizard)]
    public class ActionActivateArchiving : WizDefinitionTxtBase
    {
        public const int Archives = 0;

        public ActionActivateArchiving()
        {
            FunctionName = "VideoOS.ActivateArchiving";
            // When this is false the wizard offers no counter action for this action.
            HasCounterAction = false;           // Do not allow selection of counter action
            SelectionText = Properties.RuleActions.ActionActivateArchivingSelection;
            DescriptionTextLines = new[] { Properties.RuleActions.ActionActivateArchivingDescription };

            // parameters defining the link behavior
            DescriptionLink = new[] { new LinkParameter(PickerType.Archives, Properties.RuleActions.PickerDefaultArchives) };
        }

        /// <summary>
        /// Return the compiled rule as xml for the engine
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            string DevicesTmp, DeviceGroupTmp;
            DevicesTmp = DeviceGroupTmp = string.Empty;

            // Only the first list goes into the XML; the group list is computed but not written
            // out.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Archives].Selection, ref DevicesTmp, ref DeviceGroupTmp);
            return RuleXmlHelper.MakeActionXml(
                    FunctionName,
                    new[] { "ArchiveIds" },
                    new[] { DevicesTmp });
        }

        /// <summary>
        /// Set the internals in the rule from xml
        /// </summary>
        /// <param name="xml">Xml from rule engine</param>
        /// <returns>true, when applied, false if invalid argument</returns>
        public override bool SetXml(string xml)
        {
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

            // Archive storages have no groups, so an empty group list is passed when the selection
            // is rebuilt.
            DescriptionLink[Archives].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(parameters["ArchiveIds"], string.Empty);
            return true;
        }
    }
}
