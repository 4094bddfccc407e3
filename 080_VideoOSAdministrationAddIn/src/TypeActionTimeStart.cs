using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Wizard - On Time (Time is a trigger - like 01nov 07:30 select recording etc.)
    /// </summary>
    public class TypeActionTimeStart : WizDefinitionTxtBase
    {
        public TypeActionTimeStart()
        {
            // This string is the function name written into the rule XML by GetXml.
            FunctionName = "TimeInterval";

            SelectionText = RuleActions.TypeActionTimeStartSelection;
            DescriptionTextLines = new string[] { RuleActions.TypeActionTimeStartDescription };
            // Has no links, so there is nothing for the user to pick.
            DescriptionLink = new LinkParameter[0];
        }

        /// <summary>
        /// Get or set wether or not this action choice has been selected
        /// </summary>
        public override bool Selected
        {
            get
            {
                return base.Selected;
            }
            set
            {
                base.Selected = value;
                if (value)
                {
                    // The event is set to the fixed TimeInterval source and sources to empty, so
                    // the time trigger carries no event of its own.
                    iSelection.SelectedRuleType = RuleType.TimeInterval;
                    iSelection.SelectedEvent = SourceGuid.TimeInterval.ToString();
                    iSelection.SelectedSources = "";
                }
            }
        }

        public override string GetXml()
        {
            return RuleXmlHelper.MakeTypeXml(FunctionName, iSelection.SelectedEvent, iSelection.SelectedSources, "",
                                             string.Empty);
        }

        /// <summary>
        /// Call this method just after construction to parse a given Xml (when editing an existing Rule)
        /// </summary>
        public override bool SetXml(string xml)
        {
            // Nothing is restored from the XML because this trigger stores no parameters.
            return true;
        }
    }
}
