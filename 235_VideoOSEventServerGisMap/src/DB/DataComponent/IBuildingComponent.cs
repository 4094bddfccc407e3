/*
 * Asynchronous storage contract for buildings and levels. Add, delete, update and reorder calls
 * take the acting UserId array, while the query calls take only ids and, in some overloads, a
 * CancellationToken. Most operations come as a single-item form and a batch form over IEnumerable.
 * The component is IDisposable, so callers own it and must dispose it after use.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.Interface.Data;

namespace VideoOS.EventServer.GisMap.DB.DataComponent
{
    public interface IBuildingComponent : IDisposable
    {
        Task AddBuilding(UserId[] userIds, IBuilding building);
        Task AddBuildings(UserId[] userIds, IEnumerable<IBuilding> buildings);
        Task AddLevel(UserId[] userIds, ILevel level);
        Task AddLevels(UserId[] userIds, IEnumerable<ILevel> levels);
        /// <summary>
        /// Deletes and updates hand back a Guid, or Guids for the batch forms, rather than the
        /// stored objects.
        /// </summary>
        Task<Guid> DeleteBuildingByBuildingId(UserId[] userIds, Guid buildingId);
        Task<IEnumerable<Guid>> DeleteBuildingsByBuildingIds(UserId[] userIds, IEnumerable<Guid> buildingIds);
        Task<Guid> DeleteLevelByLevelId(UserId[] userIds, Guid levelId);
        Task<IEnumerable<Guid>> DeleteLevelsByLevelIds(UserId[] userIds, IEnumerable<Guid> levelIds);
        Task<IBuilding> QueryBuildingByBuildingId(Guid buildingId);
        Task<IEnumerable<IBuilding>> QueryBuildingsByMapId(Guid mapId);
        /// <summary>
        /// This overload differs from the one above only in accepting a CancellationToken.
        /// </summary>
        Task<IEnumerable<IBuilding>> QueryBuildingsByMapId(Guid mapId, CancellationToken cancel);
        /// <summary>
        /// Returns layers by level id, the same id that ILayer carries as LevelId.
        /// </summary>
        Task<IEnumerable<ILayer>> QueryLayersByLevelId(Guid levelId);
        Task<IEnumerable<ILevel>> QueryLevelsByBuildingId(Guid buildingId);
        Task<IEnumerable<ILevel>> QueryLevelsByBuildingId(Guid buildingId, CancellationToken cancel);
        /// <summary>
        /// Takes the whole level sequence at once, since a new order concerns all the levels
        /// together.
        /// </summary>
        Task ReorderLevels(UserId[] userIds, IEnumerable<ILevel> levels);
        Task<Guid> UpdateBuilding(UserId[] userIds, IBuilding building);
        Task<IEnumerable<Guid>> UpdateBuildings(UserId[] userIds, IEnumerable<IBuilding> buildings);
        Task<Guid> UpdateLevel(UserId[] userIds, ILevel level);
        Task<IEnumerable<Guid>> UpdateLevels(UserId[] userIds, IEnumerable<ILevel> levels);
    }
}
