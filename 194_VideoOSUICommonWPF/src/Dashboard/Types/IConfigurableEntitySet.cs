/*
 * Declares a source of configurable entities built on a data provider and system extensions. It
 * adds a map from type id to localized names and calls that localize entity lists, fetch localized
 * text for a type and instance id, and return entities for a ConfigurableEntityRequest.
 */
using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using VideoOS.UI.Common.WPF.Dashboard.Types;

namespace VideoOS.UI.Common.WPF.Dashboard.Types
{
    public interface IConfigurableEntitySet
    {
        IDashboardDataProviderCommon DashboardDataProvider { get; }
        ISystemsDashboardExtensionsBase SystemsDashboardExtensions { get; }
        IDictionary<Guid, LocalizedTypeNames> IdToLocalizedTextDictionary { get; }

        void LocalizeConfigurableEntities(IList<ConfigurableEntity> entities);
        LocalizedFullEntityInformation GetLocalizedText(IEnumerable<IConfigurableEntity> entities, Guid type, Guid instance);
        IEnumerable<IConfigurableEntity> GetConfigurableEntities(ConfigurableEntityRequest entityMask);
    }
}
