/*
 * Defines a rule action that is built from an ActionDRARIVELParameters object instead of fixed
 * resources. It has a source link, a destination link and a delay link.
 * DRARIVELActionUtil.ConstructLinkParameter builds the two filter links and chooses each picker
 * type from its filters. The id and name are captured in the constructor and written into every
 * XML that GetXml produces, while SetXml restores only the three link selections.
 */
using System;
using VideoOS.Common.Integration.Rule;
using VideoOS.Platform;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.SimpleAction, DefinitionType.LongDescriptionWithTimeProfilePickerAndCounterAction)]
    public class ActionDRARIVEL2 : WizDefinitionTxtBase
    {
        /// <summary>
        /// Parameter names for the id and name values, which GetXml writes alongside the link
        /// selections.
        /// </summary>
        private const string DRARIVELActionId = "DrarivelId";
        private const string DRARIVELActionName = "DrarivelName";

        private string drarivelIdText;
        private string drarivelName;

        public ActionDRARIVEL2(ActionDRARIVELParameters parameters)
        {
            // Rejects null at the start, because every field and link below is taken from the
            // parameters.
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            drarivelIdText = parameters.Id.ToString();
            drarivelName = parameters.Name;

            // The id text is appended after the colon, so actions from different parameter sets
            // get different function names.
            FunctionName = "VideoOS.DRARIVELAction2:" + drarivelIdText;
            HasCounterAction = false;
            SelectionText = parameters.SelectionText;
            DescriptionTextLines = new string[] { parameters.DescriptionText };
            // The source link passes true for nonSpecificDevicesAllowed and the destination link
            // passes false. GetXml and SetXml address the links by the literal indexes 0, 1 and 2,
            // so this order must not change.
            DescriptionLink = new LinkParameter[] { 
                // Link0: filter source
                DRARIVELActionUtil.ConstructLinkParameter(parameters.Name, parameters.DRARIVELFilters, parameters.DefaultText, true),
                // Link1: filter destination
                DRARIVELActionUtil.ConstructLinkParameter(parameters.Name, parameters.DRARIVELFilters2, parameters.DefaultText2, false),
                // Link2: time
                new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, RuleActions.PickerDefaultOnTime, "0") };
        }

        public override string GetXml()
        {
            string items = "";
            string itemGroups = "";
            // Each filter link is split into an item list and a group list, giving four separate
            // XML parameters.
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[0].Selection, ref items, ref itemGroups);

            string items2 = "";
            string itemGroups2 = "";
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[1].Selection, ref items2, ref itemGroups2);

            return RuleXmlHelper.MakeActionXml(FunctionName,
                new string[] { DRARIVELActionId, DRARIVELActionName, "Items", "ItemGroups", "Items2", "ItemGroups2", "Delay" },
                new string[] { drarivelIdText, drarivelName, items, itemGroups, items2, itemGroups2, DescriptionLink[2].Selection });
        }

        public override bool SetXml(string xml)
        {
            ActionParameters ap = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            DescriptionLink[0].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(ap["Items"], ap["ItemGroups"]);
            DescriptionLink[1].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(ap["Items2"], ap["ItemGroups2"]);
            // The id and name are not read back from the XML; they keep the values set by the
            // constructor.
            DescriptionLink[2].Selection = ap["Delay"];
            return true;
        }
    }
}
