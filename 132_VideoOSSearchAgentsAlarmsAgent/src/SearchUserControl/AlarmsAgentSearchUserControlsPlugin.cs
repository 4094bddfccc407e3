/*
 * Registers this agent's user controls: no search result control types, and one filter
 * configuration type for which it builds the checkbox edit control. All other configurations and
 * all result control requests go to the base implementation.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchUserControl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.Platform.Search;
    using VideoOS.Platform.Search.FilterConfigurations;

    public class AlarmsAgentSearchUserControlsPlugin: SearchUserControlsPlugin
    {
        public override Guid Id { get; protected set; } = new Guid("D5F3EE9C-154B-4A48-B70C-5C9038C5C42F");

        public override string Name { get; protected set; } = "AlarmsAgentUserControls";

        public override IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; } = Enumerable.Empty<Guid>();

        public override IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; } = new[] { typeof(AlarmsAgentFilterConfiguration) };
        public override SearchResultUserControl CreateSearchResultUserControl(
            Guid searchResultUserControlType)
        {
            // Adds nothing of its own, since no result control types are declared; every request
            // goes to the base.
            return base.CreateSearchResultUserControl(searchResultUserControlType);
        }

        public override SearchFilterEditControl CreateSearchFilterEditControl(
            FilterConfigurationBase filterConfiguration)
        {
            // This is a type test, so a configuration derived from AlarmsAgentFilterConfiguration
            // also gets the checkbox control, and every other configuration falls back to the
            // base.
            if (filterConfiguration is AlarmsAgentFilterConfiguration)
            {
               return new AlarmsAgentSearchFilterEditControl();
            }
            return base.CreateSearchFilterEditControl(filterConfiguration);
        }
    }
}
