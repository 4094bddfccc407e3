using System;
using System.Collections.Generic;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;

namespace VideoOS.RemoteClient.GisMapData.Strategies.MapLayers
{
    /// <summary>
    /// Strategy that gives the arguments needed to generate a map layer from a <see cref="MapLayerBrowseData"/>
    /// </summary>
    internal sealed class DrarivelMapLayerDatagramClassFactoryStrategy : IMapLayerDatagramClassFactoryStrategy
    {
        /// <summary>
        /// Type of map layer this strategy runs for
        /// </summary>
        public Type MapLayerType => null;


        /// <summary>
        /// Gets arguments for given <paramref name="mapLayerData"/>
        /// </summary>
        /// <param name="mapLayerData">Map layer datagram</param>
        /// <param name="gisMapModel">GisMaps model to give to map layer constructor</param>
        /// <param name="alarmsObservable">The observable that provides underlying alarms information.</param>
        /// <returns>An array of constructor arguments</returns>
        public object[] GetMapLayerArguments(MapLayerData mapLayerData, IGisMapModel gisMapModel, IAlarmObservable<IEnumerable<AlarmViewModel>> alarmsObservable)
        {
            // The datagram must be a MapLayerBrowseData; any other type throws
            // InvalidCastException. Its Id follows the model in the arguments.
            return new object[] { gisMapModel, ((MapLayerBrowseData) mapLayerData).Id };
        }
    }
}
