using System;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Holds the constructor inputs for one ActionDRARIVEL. DRARIVELFilters2 and DefaultText2 are stored here
    /// but are not read by ActionDRARIVEL.
    /// </summary>
    public class ActionDRARIVELParameters
    {
        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public string SelectionText { get; private set; }
        public string DescriptionText { get; private set; }
        public System.Collections.Generic.IEnumerable<DRARIVELFilter> DRARIVELFilters { get; private set; }
        public string DefaultText { get; private set; }
        public System.Collections.Generic.IEnumerable<DRARIVELFilter> DRARIVELFilters2 { get; private set;}
        public string DefaultText2 { get; private set; }

        public ActionDRARIVELParameters(
            Guid id,
            string name,
            string selectionText,
            string descriptionText,
            System.Collections.Generic.IEnumerable<DRARIVELFilter> drarivelFilters,
            string pickerDefaultText,
            System.Collections.Generic.IEnumerable<DRARIVELFilter> drarivelFilters2,
            string pickerDefaultText2)
        {
            this.Id = id;
            this.Name = name;
            this.SelectionText = selectionText;
            this.DescriptionText = descriptionText;
            this.DRARIVELFilters = drarivelFilters;
            this.DefaultText = pickerDefaultText;
            this.DRARIVELFilters2 = drarivelFilters2;
            this.DefaultText2 = pickerDefaultText2;
        }
    }

    /// <summary>
    /// Defines a DRARIVEL action to be invoked on a DRARIVEL plugin
    /// 
    /// Example of DRARIVEL action definition make use of two DRARIVEL filters declared in the ActionDRARIVELParameters argument
    /// 
    /// </summary>
    [RuleDefinition(RuleType.DRARIVELMultiple, DefinitionType.WizardTextOnly)]
    public class ActionDRARIVEL : WizDefinitionTxtBase
    {
        /// <summary>
        /// Index of the items link. It is always 0, and it is only valid when pickerSupport is
        /// true.
        /// </summary>
        private int items;
        private const string DRARIVELActionId = "DrarivelId";
        private const string DRARIVELActionName = "DrarivelName";
        private string drarivelIdText;
        private string drarivelName;
        /// <summary>
        /// Index of the delay link: 1 when an items picker is first in the list, 0 when delay is
        /// the only link.
        /// </summary>
        private int delay = 1;
        private bool pickerSupport = true;

        public ActionDRARIVEL(ActionDRARIVELParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            this.drarivelIdText = parameters.Id.ToString();
            this.drarivelName = parameters.Name;

            // FunctionName includes the plug-in action id, so each plug-in action gets its own
            // engine function, such as "VideoOS.DRARIVELAction:" followed by the GUID.
            this.FunctionName = "VideoOS.DRARIVELAction:" + this.drarivelIdText;
            this.HasCounterAction = false; // Do not allow selection of counter action

            this.SelectionText = parameters.SelectionText;

            PickerParameterDRARIVEL pickerParameterDRARIVEL = new PickerParameterDRARIVEL(parameters.DRARIVELFilters);

            this.DescriptionTextLines = new[] { parameters.DescriptionText };

            // An items picker is added only when at least one filter is given. A null or empty
            // filter list gives a delay-only action.
            if (pickerParameterDRARIVEL.DRARIVELFilters != null
                && pickerParameterDRARIVEL.DRARIVELFilters.Count() > 0)
            {
                this.pickerSupport = true;

                this.items = 0;
                this.delay = 1;

                // Delay comes second here, which is why delay is set to 1 above.
                this.DescriptionLink = new[]
                {
                    DRARIVELActionUtil.ConstructLinkParameter(parameters.Name, parameters.DRARIVELFilters, parameters.DefaultText, true),
                    new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, Properties.RuleActions.PickerDefaultOnTime,"0")
                };
            }
            else
            {
                this.pickerSupport = false;
                this.delay = 0;

                // parameters defining the link behavior
                this.DescriptionLink = new[]
                {
                    new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, Properties.RuleActions.PickerDefaultOnTime, "0")
                };
            }
        }

        /// <summary>
        /// Return the compiled rule as xml for the engine
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            string EventSourcesIdTemp = "";
            string EventSourcesGroupIdTemp = "";

            // Without picker support there is no items link, so the items and item groups lists
            // are written as empty strings.
            if (this.pickerSupport == true)
            {
                RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[items].Selection, ref EventSourcesIdTemp, ref EventSourcesGroupIdTemp);
            }

            return RuleXmlHelper.MakeActionXml(
                    FunctionName,
                    new[] { DRARIVELActionId, DRARIVELActionName, "Items", "ItemGroups", "Delay" },
                    new[] { this.drarivelIdText, this.drarivelName, EventSourcesIdTemp, EventSourcesGroupIdTemp, DescriptionLink[delay].Selection });
        }

        /// <summary>
        /// Set the internals in the rule from xml
        /// </summary>
        /// <param name="xml">Xml from rule engine</param>
        /// <returns>true, when applied, false if invalid argument</returns>
        public override bool SetXml(string xml)
        {
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            // The pickerSupport check must guard the items link, because DescriptionLink[items]
            // would point at the delay link when there is no picker.
            if (this.pickerSupport == true)
            {
                DescriptionLink[items].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(parameters["Items"], parameters["ItemGroups"]);
            }
            // Uses the delay index chosen in the constructor, which is 0 or 1 depending on picker
            // support.
            DescriptionLink[delay].Selection = parameters["Delay"];

            return true;
        }
    }
}
