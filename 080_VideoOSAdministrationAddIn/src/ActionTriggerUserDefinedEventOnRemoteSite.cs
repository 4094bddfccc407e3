using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Defines the trigger user defined event on remote site
    /// </summary>
    [RuleDefinition(RuleType.DRARIVELMultiple, DefinitionType.Wizard)]
    public class ActionTriggerUserDefinedEventOnRemoteSite : WizDefinitionTxtBase
    {
        /// <summary>
        /// The event link depends on the site link: the event picker is built with SITE as its
        /// dependency, so SITE must come first.
        /// </summary>
        private const int SITE = 0;
        private const int USERDEFINEDEVENT = 1;

        public ActionTriggerUserDefinedEventOnRemoteSite()
        {
            FunctionName = "VideoOS.TriggerUserDefinedEventOnRemoteSite";
            SelectionText = Properties.RuleActions.ActionTriggerUserDefinedEventOnRemoteSiteSelection;
            DescriptionTextLines = new[] { Properties.RuleActions.ActionTriggerUserDefinedEventOnRemoteSiteDescription };

            DescriptionLink = new[] {
                // Any Event definition changes in DescriptionLink should be reflected in the the RuleDispatcher end Microsite
                new LinkParameter(PickerType.Site, Properties.RuleActions.PickerDefaultSite),
                new LinkParameter(PickerType.Event, Properties.RuleActions.PickerDefaultUserDefinedEvent, SITE, Properties.RuleActions.PickerSiteDependency),
            };
        }

        /// <summary>
        /// A selection as changed, you may change other selections
        /// </summary>
        /// <param name="linkId">Id of link that have changed</param>
        public override void SelectionChanged(string linkId)
        {
            // when a new site is selected remove any previous event selection
            if (DescriptionLink[SITE].LinkId == linkId && DescriptionLink[USERDEFINEDEVENT].IsSelected)
                DescriptionLink[USERDEFINEDEVENT].SetSelection("", "");
        }

        /// <summary>
        /// Return the compiled rule as xml for the engine
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            // The parameter names "SiteId" and "UserDefinedEvent" must stay the same as the ones
            // read in SetXml.
            return RuleXmlHelper.MakeActionXml(
                    FunctionName,
                    new[] { "SiteId", "UserDefinedEvent" },
                    new[] { DescriptionLink[SITE].Selection, DescriptionLink[USERDEFINEDEVENT].Selection });
        }

        /// <summary>
        /// Set the internals in the rule from xml
        /// </summary>
        /// <param name="xml">Xml from rule engine</param>
        /// <returns>true, when applied, false if invalid argument</returns>
        public override bool SetXml(string xml)
        {
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            // Sets the site before the event, in the same order as the dependency.
            DescriptionLink[SITE].Selection = parameters["SiteId"];
            DescriptionLink[USERDEFINEDEVENT].Selection = parameters["UserDefinedEvent"];

            return true;
        }
    }
}
