using System.Collections;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;
using VideoOS.Administration.Client;
using System;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Wizard - On Event (Event generated selects recording etc.)
    /// For more information about implementing your own selector, please refer to the Handbook.
    /// </summary>
    public class TypeActionOnEvent : WizDefinitionTxtBase
    {
        /// <summary>
        /// Indexes into DescriptionLink; they must match the order of the links built in the
        /// constructor.
        /// </summary>
        private const int EVENT = 0;
        private const int SOURCES = 1;

        public TypeActionOnEvent()
        {
            FunctionName = "Event";

            SelectionText = RuleActions.TypeActionOnEventSelection;
            // Initially constructing ist we do not know any information. 
            // Speed optimization: Do not scan offline configuration-item manager of all events
            DescriptionTextLines = new string[] { RuleActions.TypeActionOnEventDescription1, RuleActions.TypeActionOnEventDescription2 };
            // The sources link takes index 0 as its dependency, which is the event link, so the
            // sources picker depends on the chosen event.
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
                    // Selecting this entry copies the current link selections into the shared
                    // selection, so an event chosen earlier is kept.
                    iSelection.SelectedRuleType = RuleType.Event;
                    iSelection.SelectedEvent = DescriptionLink[EVENT].Selection;
                    iSelection.SelectedSources = DescriptionLink[SOURCES].Selection;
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
            // Only a change to the event link is handled. Any other linkId skips straight to
            // copying both selections into iSelection.
            if (DescriptionLink[EVENT].LinkId == linkId && DescriptionLink[EVENT].IsSelected)
            {
                // Throws if the event selection is not a valid Guid text.
                Guid guid = new Guid(DescriptionLink[EVENT].Selection);
                EventType et = StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes[guid];
                // Returning early for an unknown event leaves iSelection as it was, without
                // copying the new selections.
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
                        // If any source of the event has a filter, the chosen sources are always
                        // cleared rather than checked one by one.
                        hasFilters |= eventSource.Filter != EventSource.FilterTypes.None;
                    }
                    if (hasFilters)
                    {
                        DescriptionLink[SOURCES].SetSelection("", "");
                    }
                    else
                    {
                        // Used as a set of device types: the key and the value are the same, so
                        // each type is stored once.
                        Hashtable hash = new Hashtable();
                        bool ok = true;
                        // The first device or group that cannot be found stops both loops, and the
                        // sources are then cleared.
                        for (int i = 0; ok && (i < sourcesName.SourceList.Length); i++)
                        {
                            try
                            {
                                Device device = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceByDeviceId(new Guid(sourcesName.SourceList[i]));
                                // A device that is not found throws and is caught below; if the
                                // lookup returns null instead, this line throws a
                                // NullReferenceException that is not caught.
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
                            // Sources are kept only if every collected device type is in the new
                            // event's source list.
                            foreach (string deviceType in hash.Values)
                                sourceOk &= eventDef.SourceListContains(deviceType);
                        }
                        if ((!ok) || (!sourceOk))
                        {
                            DescriptionLink[SOURCES].SetSelection("", "");
                        }
                    }
                }

                // When no sources are chosen, or they were just cleared, a default is filled in
                // from the event's generator type.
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
                        // A recorder is filled in only when exactly one exists; with zero or
                        // several, the sources stay unselected.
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
            // Always runs, except after the early return, so the shared selection follows the link
            // state.
            iSelection.SelectedEvent = DescriptionLink[EVENT].Selection;
            iSelection.SelectedSources = DescriptionLink[SOURCES].Selection;
        }

        /// <summary>
        /// Call this method to construct Xml to be saved in the actual Rule
        /// </summary>
        public override string GetXml()
        {
            // The event and sources come from iSelection, not from the links, so the XML reflects
            // what was last copied there.
            return RuleXmlHelper.MakeTypeXml(FunctionName, iSelection.SelectedEvent, iSelection.SelectedSources, "", string.Empty);
        }

        /// <summary>
        /// Call this method just after construction to parse a given Xml (when editing an existing Rule)
        /// </summary>
        /// <param name="xml">The XML you want to parse and set into the UI</param>
        public override bool SetXml(string xml)
        {
            // Restores only the links; iSelection is updated later, when the entry is selected or
            // a selection changes.
            TypeHelper typeHelper = RuleXmlHelper.SeparateTypeXml(xml);
            DescriptionLink[EVENT].Selection = typeHelper.EventType;
            DescriptionLink[SOURCES].Selection = typeHelper.Sources;
            return true;
        }
    }
}
