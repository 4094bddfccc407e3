/*
 * Tells the platform search UI that this plugin offers a geo-coordinates filter configuration and
 * no result user controls. It creates the matching edit control when asked. Any other
 * configuration is passed to the base implementation.
 */
using System;
using System.Collections.Generic;
using VideoOS.MetadataSearch.Plugin.Search.Filters;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.MetadataSearch.Plugin
{
    internal class MetadataSearchUserControlsPlugin : SearchUserControlsPlugin
    {
        public override Guid Id { get; protected set; } = new Guid("D8407ED4-217C-11EA-BB19-0A002700000E");

        public override string Name { get; protected set; } = "MetadataSearchUserControlsPlugin";

        public override IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; } = new Guid[0];

        /// <summary>
        /// Every type listed here needs a matching branch in CreateSearchFilterEditControl; without
        /// one, the base implementation receives it.
        /// </summary>
        public override IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; } = new[] { typeof (GeoCoordinatesFilterConfiguration) };

        public override SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration)
        {
            // NOTE: when adding/changing a filter then the first thing to verify is that the following check works.
            if (filterConfiguration is GeoCoordinatesFilterConfiguration)
            {
                return new GeoCoordinatesSearchFilterEditControl();
            }

            return base.CreateSearchFilterEditControl(filterConfiguration);
        }
    }
}
