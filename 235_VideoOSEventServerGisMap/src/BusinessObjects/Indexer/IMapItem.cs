/*
 * An item that can appear on the map, with identity, kind, enabled flag, name and
 * longitude/latitude position.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer
{
    public interface IMapItem
    {
        Guid Id { get; }
        Guid Kind { get; }
        bool IsMapEnabled { get; }
        string Name { get; set; }
        double Longitude { get; set; }
        double Latitude { get; set; }
    }
}
