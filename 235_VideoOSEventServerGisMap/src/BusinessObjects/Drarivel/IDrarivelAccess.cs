/*
 * Declares the asynchronous access service for Drarivel layers, plugin data, item menu actions and
 * plugin action activation. All of it is keyed by UserId arrays, and most calls also take a
 * language string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Drarivel
{
    public interface IDrarivelAccess : IService
    {
        Task<IEnumerable<DrarivelLayer>> GetDrarivelLayers(UserId[] userIds, string language);
        Task<IEnumerable<DrarivelPluginData>> GetQuadaRo();
        /// <summary>
        /// Unlike the parameterless overload, this one filters by users and language, and can
        /// narrow to GIS-map-enabled entries.
        /// </summary>
        Task<IEnumerable<DrarivelPluginData>> GetQuadaRo(UserId[] userIds, string language, bool onlyGisMapEnabled);
        Task<IEnumerable<DrarivelItemMenuActionsData>> GetDrarivelItemMenuActions(UserId[] userIds, System.Guid kind, System.Guid itemId, string language);
        Task ActivatePluginAction(UserId[] userIds, System.Guid itemId, System.Guid kind, string actionId);
    }
}
