/*
 * Builds a dashboard tile from one dashboard configuration. It fetches the entities selected by
 * the request, parses the configured state source type and single source id, and asks the entity
 * set for localized names. It then combines these with the configured event types, mapped to named
 * event sources, into a DashboardTile. The tile starts in State.Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Definition;
using VideoOS.Common.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Dashboard.Types;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class DashboardTilesProviderBase
    {
        private readonly ISystemsDashboardExtensionsBase _systemsDashboardExtensionsBase;
        private readonly IConfigurableEntitySet _entitySet;

        public DashboardTilesProviderBase(ISystemsDashboardExtensionsBase systemsDashboardExtensionsBase, IConfigurableEntitySet entitySet)
        {
            _systemsDashboardExtensionsBase = systemsDashboardExtensionsBase;
            _entitySet = entitySet;
        }

        /// <summary>
        /// Keeps the input order and makes one EventSource per id, with duplicate ids included.
        /// </summary>
        protected List<EventSource> GetEventSources(IEnumerable<int> list)
        {
            return list.Select(l => new EventSource
            {
                DisplayName = _systemsDashboardExtensionsBase.GetDisplayName(l),
                Id = l
            }).ToList();
        }

        public DashboardTile CreateTile(ISystemDashboard configuration, ConfigurableEntityRequest request)
        {
            var result = _entitySet.GetConfigurableEntities(request);
            // A null or empty string becomes Guid.Empty, but a non-empty string that is not a GUID
            // makes Guid.Parse throw FormatException, and no tile is built.
            var stateSourceTypeId = string.IsNullOrEmpty(configuration.StateSourceType) ? Guid.Empty : Guid.Parse(configuration.StateSourceType);
            var singleStateSourceId = string.IsNullOrEmpty(configuration.SingleStateSourceId) ? Guid.Empty : Guid.Parse(configuration.SingleStateSourceId);
            var locText = _entitySet.GetLocalizedText(result, stateSourceTypeId, singleStateSourceId);
            // Passes 0 when the extension classifies the configuration as a server and 1
            // otherwise; the singular name, the plural name and both ids go into the tile's
            // ServerType.
            return new DashboardTile(GetEventSources(configuration.EventTypes), locText.EntityName, VideoOS.Common.Definition.State.Unknown, configuration.Id,
                _systemsDashboardExtensionsBase.IsServer(configuration) ? 0 : 1,
                new ServerType
                {
                    Name = locText.ServerTypeName,
                    PluralName = locText.CategoryName,
                    ServerInstanceId = singleStateSourceId,
                    ServerTypeId = stateSourceTypeId
                }, configuration.Position, locText.Readonly);
        }
    }
}
