using System;
using System.Collections.Generic;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;

namespace VideoOS.RemoteClient.GisMapData.Strategies.MapLayers
{
    /// <summary>
    /// Strategy that gives the arguments needed to generate <see cref="MicrophoneItemsMapLayer"/>
    /// </summary>
    internal sealed class MicrophoneMapLayerDatagramClassFactoryStrategy : IMapLayerDatagramClassFactoryStrategy
    {
        /// <summary>
        /// Type of map layer this strategy runs for
        /// </summary>
        public Type MapLayerType => typeof(MicrophoneItemsMapLayer);

        /// <summary>
        /// Gets arguments for given <paramref name="mapLayerData"/>
        /// </summary>
        /// <param name="mapLayerData">Map layer datagram</param>
        /// <param name="gisMapModel">GisMaps model to give to map layer constructor</param>
        /// <param name="alarmsObservable">The observable that provides underlying alarms information.</param>
        /// <returns>An array of constructor arguments</returns>
        public object[] GetMapLayerArguments(MapLayerData mapLayerData, IGisMapModel gisMapModel, IAlarmObservable<IEnumerable<AlarmViewModel>> alarmsObservable)
        {
            // The argument order must match the microphone layer constructor: model first, then
            // alarms. The layer datagram is not used.
            return new object[] { gisMapModel , alarmsObservable};
        }
    }
}
