/*
 * Declares the agent's user controls under a fixed Guid and name. It lists no result control types
 * and one filter configuration type. For that configuration type, CreateSearchFilterEditControl
 * returns a new checkbox edit control; every other configuration is passed to the base
 * implementation. Result controls are likewise left to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.SearchAgents.Alarm.SearchUserControl
{
    public class AlarmsAgentSearchUserControlsPlugin : SearchUserControlsPlugin
    {
        public override Guid Id { get; protected set; } = new Guid("D5F3EE9C-154B-4A48-B70C-5C9038C5C42F");

        public override string Name { get; protected set; } = "AlarmsAgentUserControls";

        /// <summary>
        /// An empty list, so no result control types are offered.
        /// </summary>
        public override IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; } = Enumerable.Empty<Guid>();

        public override IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; } =
            new[] { typeof(AlarmsAgentFilterConfiguration) };

        public override SearchResultUserControl CreateSearchResultUserControl(Guid searchResultUserControlType)
        {
            return base.CreateSearchResultUserControl(searchResultUserControlType);
        }

        public override SearchFilterEditControl CreateSearchFilterEditControl(
            FilterConfigurationBase filterConfiguration)
        {
            // The type test also matches subclasses of the configuration.
            if (filterConfiguration is AlarmsAgentFilterConfiguration)
            {
                return new AlarmsAgentSearchFilterEditControl();
            }

            return base.CreateSearchFilterEditControl(filterConfiguration);
        }
    }
}
