/*
 * A cluster of map items with an Id, a position, an index cell and a building Id; SetMapItems
 * replaces its item collection.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.GeoMap;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Grid;
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Clustering
{
    public interface IMapItemCluster
    {
        Guid Id { get; }
        Guid BuildingId { get; set; }
        MapPoint Position { get; }
        IndexCell Cell { get; set; }
        ICollection<IMapItem> MapItems { get; }

        void SetMapItems(ICollection<IMapItem> items);
    }
}
