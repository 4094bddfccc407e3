/*
 * Abstract base for point items used to navigate the map, such as link and location items; it only
 * forwards its three constructor forms to PointMapItem and adds no members of its own.
 */
using System;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    /// <summary>
    /// Base class for location map items
    /// This is a deep abstract class.
    /// </summary>
    public abstract class NavigationMapItem : PointMapItem
    {
        protected NavigationMapItem(IMapLayer hostLayer, MapItemConstructorActions constructorAction) : base(hostLayer, constructorAction)
        {
        }

        protected NavigationMapItem(IMapLayer hostLayer, MapPoint position, Guid iconId) : base(hostLayer, position, iconId)
        {
        }

        /// <summary>
        /// Layer and model may both be null here; LocationMapItem uses this form for its
        /// placeholder instance.
        /// </summary>
        protected NavigationMapItem([CanBeNull] IMapLayer layer, [CanBeNull] IGisMapModel model, MapPoint worldLocation)
            : base(layer, model, worldLocation)
        {
        }
    }
}
