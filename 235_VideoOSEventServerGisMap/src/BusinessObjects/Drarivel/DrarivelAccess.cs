/*
 * Gives the GIS map server an awaitable front for the plugin calls: each method passes its
 * arguments unchanged to the shared Interface.DrarivelAccess.Instance inside Task.Run and awaits
 * the result, so the calling thread is free while the shared instance works. The class keeps no
 * data of its own beyond a disposed flag, and Start does nothing, so the methods may be called in
 * any order once the object exists.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.Interface;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Services;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Drarivel
{
    /// <summary>
    /// Moves each plugin call onto a thread-pool thread so callers can await it; the work is done
    /// by the shared Interface.DrarivelAccess instance.
    /// </summary>
    public class DrarivelAccess : IDrarivelAccess, IService, IDisposable
    {
        private bool _disposed;

        /// <summary>
        /// Standard dispose pattern; the flag makes repeated Dispose calls harmless, and there are
        /// no owned resources to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        public void Start()
        {
            
        }

        public async Task<IEnumerable<DrarivelLayer>> GetDrarivelLayers(UserId[] userIds, string language)
        {
            // An exception thrown by the shared instance is stored in the task and rethrown at
            // this await, so callers catch it as a normal exception.
            return await Task.Run(() => Interface.DrarivelAccess.Instance.GetDrarivelLayers(userIds, language));
        }
        
        public async Task<IEnumerable<DrarivelPluginData>> GetQuadaRo()
        {
            return await Task.Run(() => Interface.DrarivelAccess.Instance.GetQuadaRo());
        }

        /// <summary>
        /// Unlike the parameterless overload, this one passes the users, the language and the
        /// onlyGisMapEnabled filter through to the shared instance.
        /// </summary>
        public async Task<IEnumerable<DrarivelPluginData>> GetQuadaRo(UserId[] userIds, string language, Boolean onlyGisMapEnabled)
        {
            return await Task.Run(() => Interface.DrarivelAccess.Instance.GetQuadaRo(userIds, language, onlyGisMapEnabled));
        }

        public async Task<IEnumerable<DrarivelItemMenuActionsData>> GetDrarivelItemMenuActions(UserId[] userIds, Guid kind, Guid itemId, string language)
        {
            return await Task.Run(() => Interface.DrarivelAccess.Instance.GetDrarivelItemMenuActions(userIds, itemId, kind, language));
        }

        public async Task ActivatePluginAction(UserId[] userIds, Guid itemId, Guid kind, string actionId)
        {
            await Task.Run(() => Interface.DrarivelAccess.Instance.ActivatePluginAction(userIds, itemId, kind, actionId));
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
