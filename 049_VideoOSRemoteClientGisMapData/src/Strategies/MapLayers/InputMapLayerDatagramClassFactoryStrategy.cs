using System;
using System.Collections.Generic;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;

namespace VideoOS.RemoteClient.GisMapData.Strategies.MapLayers
{
    /// <summary>
    /// Strategy that gives the arguments needed for the <see cref="InputItemsMapLayer"/>
    /// </summary>
    internal sealed class InputMapLayerDatagramClassFactoryStrategy : IMapLayerDatagramClassFactoryStrategy
    {
        /// <summary>
        /// Type of map layer this strategy runs for
        /// </summary>
        public Type MapLayerType => typeof(InputItemsMapLayer);

        /// <summary>
        /// Gets arguments for given <paramref name="mapLayerData"/>
        /// </summary>
        /// <param name="mapLayerData">Map layer datagram</param>
        /// <param name="gisMapModel">GisMaps model to give to map layer constructor</param>
        /// <param name="alarmsObservable">The observable that provides underlying alarms information.</param>
        /// <returns>An array of constructor arguments</returns>
        public object[] GetMapLayerArguments(MapLayerData mapLayerData, IGisMapModel gisMapModel, IAlarmObservable<IEnumerable<AlarmViewModel>> alarmsObservable)
        {
            // The argument order must match the input layer constructor: model first, then alarms.
            // The layer datagram is not used.
            return new object[] { gisMapModel , alarmsObservable};
        }
    }
}
