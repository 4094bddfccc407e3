using System;
using System.Collections.Generic;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// How the model creates the layer of one layer datagram type: the layer class to create (null for the one
    /// that the datagram names) and its constructor arguments.
    /// </summary>
    public interface IMapLayerDatagramClassFactoryStrategy
    {
        Type MapLayerType { get; }

        object[] GetMapLayerArguments(MapLayerData mapLayerData, IGisMapModel gisMapModel, IAlarmObservable<IEnumerable<AlarmViewModel>> alarmsObservable);
    }
}
