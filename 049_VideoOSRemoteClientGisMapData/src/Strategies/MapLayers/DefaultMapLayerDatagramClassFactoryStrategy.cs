using System;
using System.Collections.Generic;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;

namespace VideoOS.RemoteClient.GisMapData.Strategies.MapLayers
{
    /// <summary>
    /// Default strategy for <see cref="MapLayerData"/>
    /// </summary>
    internal sealed class DefaultMapLayerDatagramClassFactoryStrategy : IMapLayerDatagramClassFactoryStrategy
    {
        /// <summary>
        /// Type of map layer this strategy runs for
        /// </summary>
        public Type MapLayerType => null;

        /// <summary>
        /// Gets arguments for <paramref name="mapLayerData"/>
        /// </summary>
        /// <param name="mapLayerData">Map layer datagram</param>
        /// <param name="gisMapModel">GisMaps model to give to map layer constructor</param>
        /// <param name="alarmsObservable">The observable that provides underlying alarms information.</param>
        /// <returns>An array of constructor arguments</returns>
        public object[] GetMapLayerArguments(MapLayerData mapLayerData, IGisMapModel gisMapModel, IAlarmObservable<IEnumerable<AlarmViewModel>> alarmsObservable)
        {
            // Has no layer type of its own and passes only the model. Neither the datagram nor the
            // alarms are passed on.
            return new object[] {gisMapModel};
        }
    }
}
