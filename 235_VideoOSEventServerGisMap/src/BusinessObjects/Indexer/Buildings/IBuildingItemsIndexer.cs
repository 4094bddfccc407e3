/*
 * Tracks which map items belong to which buildings and levels. Init loads BuildingInfo entries,
 * and Clear empties the index. The queries return an item's buildings keyed by Guid, a
 * building-item connection id and level membership. The remaining methods keep the index in step
 * with changes to buildings, outlines and levels.
 */
using Microsoft.SqlServer.Types;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.Services.Clustering;
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Indexer.Buildings
{
    public interface IBuildingItemsIndexer
    {
        #region Building Items Methods

        void Init(IEnumerable<BuildingInfo> buildings);
        void Clear();
        IDictionary<Guid, IBuilding> GetItemBuildings(Guid itemId);
        Guid GetBuildingItemConnectionId(Guid buildingId, Guid itemId);
        bool IsOnStumpLevel(Guid itemId, Guid buildingId);
        bool IsOnLevel(Guid itemId, Guid buildingId, Guid levelId);

        #endregion

        void AddBuilding(IBuilding building);
        void RemoveBuilding(Guid buildingId);
        void ChangeBuildingGeography(Guid buildingId, SqlGeography newGeography);

        void AddBuildingLevel(ILevel level, Guid buildingId);
        void RemoveBuildingLevel(Guid levelId, Guid buildingId);
        void UpdateBuildingLevel(ILevel level, Guid buildingId);
    }
}
