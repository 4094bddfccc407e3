using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Wizard - on specific Recurring Time
    /// </summary>
    public class TypeActionOnRecurringTime : WizDefinitionTxtBase
    {
        public TypeActionOnRecurringTime()
        {
            FunctionName = "RecurringTime";

            SelectionText = RuleActions.TypeActionRecurrentTimeSelection;
            DescriptionTextLines = new string[] { RuleActions.TypeActionOnRecurringTime};
            // The single link at index 0 is the time profile; GetXml and SetXml both rely on that
            // index.
            DescriptionLink = new LinkParameter[]{ new LinkParameter(PickerType.TimeProfile, RuleActions.PickerDefaultRecurringTime) };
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
                    iSelection.SelectedRuleType = RuleType.RecurringTime;
                    // Uses the same TimeInterval source as the plain time trigger; the two differ
                    // by the rule type and the schedule value.
                    iSelection.SelectedEvent = SourceGuid.TimeInterval.ToString();
                    iSelection.SelectedSources = "";
                }
            }
        }

        public override string GetXml()
        {
            // The time profile chosen in the link is passed as the schedule value in the XML.
            return RuleXmlHelper.MakeTypeXml(FunctionName, iSelection.SelectedEvent, iSelection.SelectedSources, "",
                                             DescriptionLink[0].Selection);
        }

        /// <summary>
        /// Call this method just after construction to parse a given Xml (when editing an existing Rule)
        /// </summary>
        public override bool SetXml(string xml)
        {
            TypeHelper typeHelper = RuleXmlHelper.SeparateTypeXml(xml);
            // Only the schedule is read back; event and sources are set again when the entry is
            // selected.
            DescriptionLink[0].Selection = typeHelper.ScheduleValue;
            return true;
        }
    }
}
