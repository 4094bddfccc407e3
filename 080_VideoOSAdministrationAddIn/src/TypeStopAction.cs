using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This class is another typical example of How you can do with a smart wizard in your Action-definition.
    /// 
    /// For more information about implementing your own selector, please refer to the SDK Handbook. 
    /// </summary>
    [RuleDefinition(RuleType.Event, DefinitionType.Missing)]
    public class TypeStopActionOnEvent : WizDefinitionTxtBase
    {
        private const int EVENT = 0;
        private const int SOURCES = 1;

        public TypeStopActionOnEvent()
        {
            FunctionName = "Event";

            SelectionText = RuleActions.TypeStopActionOnEventSelection;
            // Initially constructing ist we do not know any information. 
            // Speed optimization: Do not scan offline configuration-item manager of all events
            DescriptionTextLines = new string[] { RuleActions.TypeStopActionOnEventDescription1, RuleActions.TypeStopActionOnEventDescription2 };
            DescriptionLink = new LinkParameter[]{ 
                    new LinkParameter( PickerType.Event, RuleActions.PickerDefaultEvent),
                    new LinkParameter( PickerType.DevicesEventDependent, RuleActions.PickerDefaultEventSource, 
                                        0, RuleActions.PickerEventDependency)
                };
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
                    // Pre-fills the counter event only when neither link has been chosen, so
                    // choices the user made are never overwritten.
                    if (false == DescriptionLink[EVENT].IsSelected && false == DescriptionLink[SOURCES].IsSelected)
                    {   // Guess the opposite event - now set it
                        // Throws if the start event selected earlier is not a valid Guid text, for
                        // example when it is empty.
                        Guid start = new Guid(iSelection.SelectedEvent);
                        EventType et = StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes[start];
                        if (et != null)
                        {
                            Guid stop = et.Definition.CounterEventID;
                            // If the counter event is the start event itself, nothing is
                            // pre-filled and the links stay unselected.
                            if (start != stop)
                            {
                                DescriptionLink[EVENT].Selection = stop.ToString();
                                // The stop sources start as a copy of the start sources.
                                DescriptionLink[SOURCES].Selection = iSelection.SelectedSources;
                            }
                        }
                    }

                    iSelection.SelectedStopRuleType = RuleType.Event;
                    iSelection.SelectedStopEvent = DescriptionLink[EVENT].Selection;
                    iSelection.SelectedStopSources = DescriptionLink[SOURCES].Selection;
                }
            }
        }


        /// <summary>
        /// Gets called when a selection in the DescriptionLinkArea has changed.
        /// Must inspect the Links parameter - we only handle our linkId
        /// Also called after right-click on Event or Action in rulebuilder to allow individual
        /// Action wizards to go in and change their DescriptionLink definitions
        /// </summary>
        /// <param name="linkId">The identifier for this description link.</param>
        public override void SelectionChanged(string linkId)
        {
            // Same source check and default filling as for the start event, but the results go
            // into the Stop fields of iSelection.
            if (DescriptionLink[EVENT].LinkId == linkId && DescriptionLink[EVENT].IsSelected)
            {
                Guid guid = new Guid(DescriptionLink[EVENT].Selection);
                EventType et = StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes[guid];
                if (et == null)
                {
                    return;
                }
                if (DescriptionLink[SOURCES].IsSelected)
                {
                    SourcesHelper sourcesName = RuleXmlHelper.SourceXmlToLists(DescriptionLink[SOURCES].Selection);
                    EventDefinition eventDef = et.Definition;
                    bool hasFilters = false;
                    foreach (EventSource eventSource in eventDef.Sources)
                    {
                        hasFilters |= eventSource.Filter != EventSource.FilterTypes.None;
                    }
                    if (hasFilters)
                    {
                        DescriptionLink[SOURCES].SetSelection("", "");
                    }
                    else
                    {
                        Hashtable hash = new Hashtable();
                        bool ok = true;
                        for (int i = 0; ok && (i < sourcesName.SourceList.Length); i++)
                        {
                            try
                            {
                                Device device = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(new Guid(sourcesName.SourceList[i]));
                                hash[device.DeviceType] = device.DeviceType;
                            }
                            catch (ConfigurationItemNotFoundException)
                            {
                                ok = false;
                            }
                        }
                        for (int i = 0; ok && (i < sourcesName.GroupList.Length); i++)
                        {
                            try
                            {
                                DeviceGroup deviceGroup = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceGroupByDeviceGroupId(new Guid(sourcesName.GroupList[i]));
                                hash[deviceGroup.DeviceType] = deviceGroup.DeviceType;
                            }
                            catch (ConfigurationItemNotFoundException)
                            {
                                ok = false;
                            }
                        }
                        bool sourceOk = true;
                        if (ok)
                        {
                            foreach (string deviceType in hash.Values)
                                sourceOk &= eventDef.SourceListContains(deviceType);
                        }
                        if ((!ok) || (!sourceOk))
                        {
                            DescriptionLink[SOURCES].SetSelection("", "");
                        }
                    }
                }

                if (DescriptionLink[SOURCES].IsSelected == false)
                {
                    if (et.GeneratorType == EventGeneratorType.External.ToString())
                    {
                        SourcesHelper sh = new SourcesHelper(new string[] { SourceGuid.External.ToString() }, new string[0]);
                        DescriptionLink[SOURCES].Selection = RuleXmlHelper.SourceListToXml(sh);
                    }
                    else if (et.GeneratorType == EventGeneratorType.Server.ToString())
                    {
                        SourcesHelper sh = new SourcesHelper(new string[] { SourceGuid.Server.ToString() }, new string[0]);
                        DescriptionLink[SOURCES].Selection = RuleXmlHelper.SourceListToXml(sh);
                    }
                    else if (et.GeneratorType == EventGeneratorType.Recorder.ToString())
                    {
                        if (StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders.Count == 1)
                        {
                            VideoOS.Common.Integration.Configuration.Recorder[] allRecorders = new VideoOS.Common.Integration.Configuration.Recorder[1];
                            StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders.Values.CopyTo(allRecorders, 0);
                            SourcesHelper sh = new SourcesHelper(new string[] { allRecorders[0].ID.ToString() }, new string[0]);
                            DescriptionLink[SOURCES].Selection = RuleXmlHelper.SourceListToXml(sh);
                        }
                    }
                }
            }
            // Writes to the Stop fields only, so the start trigger's event and sources are left
            // unchanged.
            iSelection.SelectedStopEvent = DescriptionLink[EVENT].Selection;
            iSelection.SelectedStopSources = DescriptionLink[SOURCES].Selection;
        }

        /// <summary>
        /// Returns true when the rule is valid. It fails only when the stop event equals the start
        /// event and the two source sets overlap.
        /// </summary>
        public override bool Validate(out string errorString)
        {
            // All selections has been made - we can now validate the definition...
            bool error = true;
            errorString = null;
            // Throws if either selection is not a valid Guid text.
            Guid start = new Guid(iSelection.SelectedEvent);
            Guid stop = new Guid(DescriptionLink[EVENT].Selection);
            if (start == stop)
            {   /* We need to check the sources - see the start event sources is defined as AND, OR or ALL...
                 * If the same sources has been selected, this is an error
                 */
                if (SourceXmlIsAllDifferent(iSelection.SelectedSources, DescriptionLink[SOURCES].Selection) == false)
                {
                    // Marks both links as missing so the wizard highlights them for correction.
                    DescriptionLink[EVENT].MissingSelection = true;
                    DescriptionLink[SOURCES].MissingSelection = true;
                    error = false;
                    errorString = RuleActions.TypeStopActionOnEventValidation;
                }
            }
            return error;
        }

        /// <summary>
        /// Call this method to construct Xml to be saved in the actual Rule
        /// </summary>
        public override string GetXml()
        {
            return RuleXmlHelper.MakeTypeXml(FunctionName, iSelection.SelectedStopEvent, iSelection.SelectedStopSources, "", string.Empty);
        }

        /// <summary>
        /// Call this method just after construction to parse a given Xml (when editing an existing Rule)
        /// </summary>
        public override bool SetXml(string xml)
        {
            TypeHelper typeHelper = RuleXmlHelper.SeparateTypeXml(xml);
            DescriptionLink[EVENT].Selection = typeHelper.EventType;
            DescriptionLink[SOURCES].Selection = typeHelper.Sources;
            return true;
        }

        /// <summary>
        /// Returns true of the to sources selections are non-overlapping
        /// </summary>
        private static bool SourceXmlIsAllDifferent(string sources1, string sources2)
        {
            return RuleXmlHelper.SourceXmlIsAllDifferent(sources1, sources2);
        }
    }

    /// <summary>
    /// Offered for Event rules only. The time value must be positive and not zero, as set by the
    /// picker parameter.
    /// </summary>
    [RuleDefinition(RuleType.Event, DefinitionType.Missing)]
    public class TypeStopActionOnTimer : WizDefinitionTxtBase
    {
        public TypeStopActionOnTimer()
        {
            FunctionName = "Timer";

            SelectionText = RuleActions.TypeStopActionOnTimerSelection;
            DescriptionTextLines = new string[] { RuleActions.TypeStopActionOnTimerDescription };
            DescriptionLink = new LinkParameter[]{ 
                    new LinkParameter( PickerType.RelativeTime, PickerParameterRelativeTime.PositiveNotZero, RuleActions.PickerDefaultTime),
                };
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
                    iSelection.SelectedStopRuleType = RuleType.Timer;
                    iSelection.SelectedStopEvent = SourceGuid.Timer.ToString();
                    iSelection.SelectedStopSources = "";
                }
            }
        }

        /// <summary>
        /// Call this method to construct Xml to be saved in the actual Rule
        /// </summary>
        public override string GetXml()
        {
            // Only the timer value is stored; the event and sources are written as empty strings.
            return RuleXmlHelper.MakeTypeXml(FunctionName, "", "", DescriptionLink[0].Selection, string.Empty);
        }

        /// <summary>
        /// Call this method just after construction to parse a given Xml (when editing an existing Rule)
        /// </summary>
        public override bool SetXml(string xml)
        {
            TypeHelper typeHelper = RuleXmlHelper.SeparateTypeXml(xml);
            DescriptionLink[0].Selection = typeHelper.TimerValue;
            return true;
        }
    }

    /// <summary>
    /// Offered only for TimeInterval rules; the interval's own end stops the rule.
    /// </summary>
    [RuleDefinition(RuleType.TimeInterval, DefinitionType.Missing)]
    public class TypeStopActionTimeStop : WizDefinitionTxtBase
    {
        public TypeStopActionTimeStop()
        {
            FunctionName = "TimeInterval";

            SelectionText = RuleActions.TypeStopActionTimeStopSelection;
            DescriptionTextLines = new string[] { RuleActions.TypeStopActionTimeStopDescription };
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
                    iSelection.SelectedStopRuleType = RuleType.TimeInterval;
                    iSelection.SelectedStopEvent = SourceGuid.TimeInterval.ToString();
                    iSelection.SelectedStopSources = "";
                }
            }
        }

        /// <summary>
        /// Call this method to construct Xml to be saved in the actual Rule
        /// </summary>
        public override string GetXml()
        {
            return RuleXmlHelper.MakeTypeXml(FunctionName, iSelection.SelectedStopEvent, iSelection.SelectedStopSources, "", string.Empty);
        }

        /// <summary>
        /// Call this method just after construction to parse a given Xml (when editing an existing Rule)
        /// </summary>
        public override bool SetXml(string xml)
        {
            // Nothing to restore, since this stop type stores no parameters.
            return true;
        }
    }

    /// <summary>
    /// This is a stop action which does NOT make sence since a rule with this Action will never be executed.
    /// The Action has a RuleType of NoRule, which means that a Definition will never be created - so there
    /// will never be added a StopXxx action to the definition and the rule will be completely ignored.
    /// The only reason to have this Action-class is to enable the Wizards to always enable next (since a stop
    /// action may not always be defined...
    /// </summary>
    [RuleDefinition(RuleType.Event | RuleType.TimeInterval | RuleType.RecurringTime, DefinitionType.Missing)]
    public class TypeNoStopAction : WizDefinitionTxtBase
    {
        /// <summary>
        /// "NoRule" matches RuleType.None, which the setter below assigns as the stop rule type.
        /// </summary>
        public TypeNoStopAction()
        {
            FunctionName = "NoRule";

            SelectionText = RuleActions.TypeNoStopActionSelection;
            // A single empty line keeps the description array non-empty while showing no text.
            DescriptionTextLines = new string[] { "" };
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
                    iSelection.SelectedStopRuleType = RuleType.None;
                    iSelection.SelectedStopEvent = "";
                    iSelection.SelectedStopSources = "";
                }
            }
        }

        /// <summary>
        /// Call this method to construct Xml to be saved in the actual Rule
        /// </summary>
        public override string GetXml()
        {
            // A null result means no stop definition is written to the rule.
            return null;
        }

        /// <summary>
        /// Call this method just after construction to parse a given Xml (when editing an existing Rule)
        /// </summary>
        public override bool SetXml(string xml)
        {
            // Setting Selected also records NoRule as the stop type in iSelection, so loading a
            // rule without a stop action restores that choice.
            Selected = true;
            return true;
        }
    }

}
