using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;


namespace VideoOS.SearchAgents.Event.SearchUserControl
{
    //Optional, defining the controls for your search agent. Add implementation of SearchUserControlsPlugin abstract class here
    //There has to be implemented one method:
    //createSearchFilterEditControl - used to create edit control form filter configuration (SearchUserControls are optional, may be null)
    public class EventsAgentSearchUserControlsPlugin : SearchUserControlsPlugin
    {
        /// <summary>
        /// Fixed Guid identifies this plug-in; changing it makes it a different plug-in to the
        /// client.
        /// </summary>
        public override Guid Id { get; protected set; } = new Guid("C67B690D-39F8-409F-A56D-7CD6602A1321");

        public override string Name { get; protected set; } = "EventsAgentUserControls";

        /// <summary>
        /// No custom result controls are supplied, only the filter edit control below.
        /// </summary>
        public override IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; } = Enumerable.Empty<Guid>();

        public override IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; } =
            new [] {typeof(EventsAgentFilterConfiguration)};

        public override SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration)
        {
            // Only the agent's own configuration type gets the checkbox control; every other
            // configuration goes to the base class.
            if(filterConfiguration is EventsAgentFilterConfiguration)
            {
                return new EventsAgentSearchFilterEditControl();
            }
            return base.CreateSearchFilterEditControl(filterConfiguration);
        }
    }
}
