using System;
using System.Collections.Generic;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;

namespace VideoOS.RemoteClient.GisMapData.Strategies.MapLayers
{
    /// <summary>
    /// Strategy that gives the arguments needed for the generation of a <see cref="ViewZoneItemsMapLayer"/>
    /// </summary>
    public class ViewZoneItemsMapLayerDatagramClassFactoryStrategy : IMapLayerDatagramClassFactoryStrategy
    {
        /// <summary>
        /// Type of map layer this strategy runs for
        /// </summary>
        public Type MapLayerType => typeof(ViewZoneItemsMapLayer);

        /// <summary>
        /// Gets arguments for view zone map layer created from given <paramref name="mapLayerData"/>
        /// </summary>
        /// <param name="mapLayerData">Map layer datagram</param>
        /// <param name="gisMapModel">GisMaps model to give to map layer constructor</param>
        /// <param name="alarmsObservable">The observable that provides underlying alarms information.</param>
        /// <returns>An array of constructor arguments</returns>
        public object[] GetMapLayerArguments(MapLayerData mapLayerData, IGisMapModel gisMapModel, IAlarmObservable<IEnumerable<AlarmViewModel>> alarmsObservable)
        {
            // Only the model is passed. The view zone layer gets neither the datagram nor the
            // alarms observable.
            return new object[] { gisMapModel };
        }
    }
}
