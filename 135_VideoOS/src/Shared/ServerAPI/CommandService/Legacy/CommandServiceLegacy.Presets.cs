using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.Models.TokenModels;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.RemoteClient.SharedComponent;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using WcfInterface = VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.Shared.ServerAPI.CommandService.Legacy
{
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    public abstract partial class CommandServiceLegacy : ICommandService, ICommandServiceCustomSettings
    {
        #region MarkedData methods

        /// <summary>
        /// Delete the specified MarkedData
        /// </summary>
        /// <param name="markedDataId">Id of the MarkedData to delete</param>
        /// <returns>If MarkedData is protected (locked) by a related TaggedData, e.g. BookmarkedData,
        /// a MarkedDataResult instance with HasError = true will be returned. Otherwise null is returned.</returns>
        public MarkedDataResult[] MarkedDataDelete(Guid[] markedDataId)
        {
            // Blocking calls pass server exceptions straight up without HandleException. Only the
            // async starters and completion handlers translate them.
            if(_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            // A null reply from the server gives null here, but an empty reply gives an empty
            // array. Callers must treat both cases. Each entry is tagged with this ServerId so the
            // result can be traced back to the server that produced it.
            var results = _serverService.MarkedDataDelete(LoginToken, markedDataId);
            List<MarkedDataResult> ret = null;
            if (results != null)
            {
                ret = new List<MarkedDataResult>();
                foreach (var r in results)
                    ret.Add(new MarkedDataResult(ServerId, r));
            }
            return ret?.ToArray();
        }

        /// <summary>
        /// AsyncMarkedDataDelete. Result will be of type MarkedDataResult[]
        /// </summary>
        /// <param name="markedDataId">Id of the MarkedData to delete</param>
        /// <param name="asyncState">Result will be fired with this asyncState function</param>
        public void AsyncMarkedDataDelete(Guid[] markedDataId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.MarkedDataDeleteAsync(LoginToken, markedDataId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_MarkedDataDeleteCompleted(object sender, IMarkedDataDeleteCompletedEventArgs e)
        {
            // A completion that arrives after logout is dropped. The caller's callback is then
            // never fired for that request, so callers must not wait on it past logout.
            if (!_isloggedIn)
                return;

            // UserState must be the AsyncStateServer created by the matching Async method. Any
            // other object makes the cast yield null, and reading AsyncStateCaller then throws.
            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                // ValidateAsyncResponse runs before e.Result is read. Any error or cancellation
                // carried by the event args is then routed to the catch block and does not surface
                // as an exception from Result.
                ValidateAsyncResponse(e);
                List<MarkedDataResult> ret = null;
                if (e.Result != null)
                {
                    ret = new List<MarkedDataResult>();
                    foreach (var r in e.Result)
                        ret.Add(new MarkedDataResult(ServerId, r));
                }
                // As in the blocking form, a null server result is fired as null and is not turned
                // into an empty array.
                FireAsyncResult(ret?.ToArray(), asyncStateServer.AsyncStateCaller);
            }
            catch(Exception ex)
            {
                // Failures reach the caller as the result object itself rather than as a thrown
                // exception. Callbacks must check whether the result is an exception before
                // casting it to the expected type.
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Get the specified MarkedData
        /// </summary>
        /// <param name="markedDataId">Id of the MarkedData to get</param>
        /// <returns>If the MarkedData is not found or a security error occur, exception will be thrown</returns>
        public MarkedData MarkedDataGet(Guid markedDataId)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var result = _serverService.MarkedDataGet(LoginToken, markedDataId);
            MarkedData ret = null;
            if (result != null)
                ret = new MarkedData(ServerId, result);
            return ret;
        }

        /// <summary>
        /// AsyncMarkedDataGet. Result will be of type MarkedData
        /// </summary>
        /// <param name="markedDataId">Id of the MarkedData to get</param>
        /// <param name="asyncState">Result will be fired with this asyncState function</param>
        public void AsyncMarkedDataGet(Guid markedDataId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.MarkedDataGetAsync(LoginToken, markedDataId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_MarkedDataGetCompleted(object sender, IMarkedDataGetCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);

                MarkedData ret = null;
                if (e.Result != null)
                    ret = new MarkedData(ServerId, e.Result);

                FireAsyncResult(ret, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Search for the specified MarkedData
        /// </summary>
        /// <param name="deviceIds">Array of devices to be included in the search - if null, all devices are included</param>
        /// <param name="searchText">Use this to filter by create user, header or description. Replacement chars ? and * are supported for eg. wildcard searches - if null, no filter is applied</param>
        /// <param name="users">Array of user name (as used when creating MarkedData)
        /// //If null, no filter is applied</param>
        /// <param name="createdFromTime">Filter create time for Markeddata from (inclusive) this date - use DateTime.MinValue for no filter</param>
        /// <param name="createdToTime">Filter create time for Markeddata to (inclusive) this date - use DateTime.MaxValue for no filter</param>
        /// <param name="markedDataFromTime">Filter start time for the Markeddata from (inclusive) this date - use DateTime.MinValue for no filter</param>
        /// <param name="markedDataToTime">Filter start time for the Markeddata to (inclusive) this date - use DateTime.MaxValue for no filter</param>
        /// <param name="tagTimeFromTime">Filter Tagtime from (inclusive) this date - use DateTime.MinValue for no filter</param>
        /// <param name="tagTimeToTime">Filter Tagtime to (inclusive) this date - use DateTime.MaxValue for no filter</param>
        /// <param name="retentionExpireFrom">Filter Expire time from (inclusive) this date - use DateTime.MinValue for no filter</param>
        /// <param name="retentionExpireTo">Filter Expire time to (inclusive) this date - use DateTime.MaxValue for no filter</param>
        /// <param name="pageIndex">0 based number indicating page to be returned</param>
        /// <param name="pageSize">Number of records in each page</param>
        /// <param name="sortOrder">Sort order as defined by SortOrderOption</param>
        /// <param name="sortAscending">True if search result should be sorted ascending by sort order</param>
        /// <returns></returns>
        public MarkedData[] MarkedDataSearch(Guid[] deviceIds, string searchText, string[] users,
            DateTime createdFromTime, DateTime createdToTime,
            DateTime markedDataFromTime, DateTime markedDataToTime,
            DateTime tagTimeFromTime, DateTime tagTimeToTime,
            DateTime retentionExpireFrom, DateTime retentionExpireTo,
            int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            // The sort order is converted to the WCF enum. All other arguments pass through
            // unchanged, so the DateTime.MinValue and MaxValue "no filter" conventions and the
            // paging values are left for the server to interpret.
            var results = _serverService.MarkedDataSearch(LoginToken, deviceIds, searchText, users,
                createdFromTime, createdToTime,
                markedDataFromTime, markedDataToTime,
                tagTimeFromTime, tagTimeToTime,
                retentionExpireFrom, retentionExpireTo,
                pageIndex, pageSize, ConvertSortOrderOption(sortOrder), sortAscending);
            List<MarkedData> ret = null;
            if (results != null)
            {
                ret = new List<MarkedData>();
                foreach (var r in results)
                    ret.Add(new MarkedData(ServerId, r));
            }
            return ret?.ToArray();
        }

        /// <summary>
        /// Any value without its own case, CreateTime included, maps to CreateTime. A new
        /// SortOrderOption member that gets no case here will silently sort by creation time.
        /// </summary>
        private static WcfInterface.SortOrderOption ConvertSortOrderOption(SortOrderOption sortOrderOption)
        {
            switch (sortOrderOption)
            {
                case SortOrderOption.Header:
                    return WcfInterface.SortOrderOption.Header;
                case SortOrderOption.Description:
                    return WcfInterface.SortOrderOption.Description;
                case SortOrderOption.StartTime:
                    return WcfInterface.SortOrderOption.StartTime;
                case SortOrderOption.TagTime:
                    return WcfInterface.SortOrderOption.TagTime;
                case SortOrderOption.EndTime:
                    return WcfInterface.SortOrderOption.EndTime;
                case SortOrderOption.RetentionExpireTime:
                    return WcfInterface.SortOrderOption.RetentionExpireTime;
                case SortOrderOption.UserName:
                    return WcfInterface.SortOrderOption.UserName;
                case SortOrderOption.Size:
                    return WcfInterface.SortOrderOption.Size;
                default:
                    return WcfInterface.SortOrderOption.CreateTime;
            }
        }

        /// <summary>
        /// AsyncMarkedDataSearch. Result will be of type MarkedData[]
        /// </summary>
        /// <param name="deviceIds">Array of devices to be included in the search - if null, all devices are included</param>
        /// <param name="searchText">Use this to filter by create user, header or description. Replacement chars ? and * are supported for eg. wildcard searches - if null, no filter is applied</param>
        /// <param name="users">Array of user name (as used when creating MarkedData)
        /// //If null, no filter is applied</param>
        /// <param name="createdFromTime">Filter create time for Markeddata from (inclusive) this date - use DateTime.MinValue for no filter</param>
        /// <param name="createdToTime">Filter create time for Markeddata to (inclusive) this date - use DateTime.MaxValue for no filter</param>
        /// <param name="markedDataFromTime">Filter start time for the Markeddata from (inclusive) this date - use DateTime.MinValue for no filter</param>
        /// <param name="markedDataToTime">Filter start time for the Markeddata to (inclusive) this date - use DateTime.MaxValue for no filter</param>
        /// <param name="tagTimeFromTime">Filter Tagtime from (inclusive) this date - use DateTime.MinValue for no filter</param>
        /// <param name="tagTimeToTime">Filter Tagtime to (inclusive) this date - use DateTime.MaxValue for no filter</param>
        /// <param name="retentionExpireFrom">Filter Expire time from (inclusive) this date - use DateTime.MinValue for no filter</param>
        /// <param name="retentionExpireTo">Filter Expire time to (inclusive) this date - use DateTime.MaxValue for no filter</param>
        /// <param name="pageIndex">0 based number indicating page to be returned</param>
        /// <param name="pageSize">Number of records in each page</param>
        /// <param name="sortOrder">Sort order as defined by SortOrderOption</param>
        /// <param name="sortAscending">True if search result should be sorted ascending by sort order</param>
        /// <param name="asyncState">Result will be fired with this asyncState function</param>
        public void AsyncMarkedDataSearch(Guid[] deviceIds, string searchText, string[] users,
            DateTime createdFromTime, DateTime createdToTime,
            DateTime markedDataFromTime, DateTime markedDataToTime,
            DateTime tagTimeFromTime, DateTime tagTimeToTime,
            DateTime retentionExpireFrom, DateTime retentionExpireTo,
            int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending,
            object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.MarkedDataSearchAsync(LoginToken, deviceIds, searchText, users,
                    createdFromTime, createdToTime,
                    markedDataFromTime, markedDataToTime,
                    tagTimeFromTime, tagTimeToTime,
                    retentionExpireFrom, retentionExpireTo,
                    pageIndex, pageSize, ConvertSortOrderOption(sortOrder), sortAscending, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_MarkedDataSearchCompleted(object sender, IMarkedDataSearchCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);

                List<MarkedData> ret = null;
                if (e.Result != null)
                {
                    ret = new List<MarkedData>();
                    foreach (var md in e.Result)
                        ret.Add(new MarkedData(ServerId, md));
                }
                FireAsyncResult(ret?.ToArray(), asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        #endregion

        #region Presets methods

        /// <summary>
        /// Get presets for a particular device.
        /// </summary>
        /// <param name="deviceId">Id of a device object </param>
        /// <returns>List of Preset objects </returns>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityNegotiationDRARIVELException">Securty negotiation failed</exception>
        /// <exception cref="SecurityDRARIVELException">Authority for Action was denied by user</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public ReadOnlyCollection<Preset> PresetsGet(Guid deviceId)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var webPresets = new List<Preset>();
            // Unlike the MarkedData calls, this always returns a collection. A null server reply
            // yields an empty read-only collection, never null.
            var presets = _serverService.GetPresets(LoginToken, deviceId);
            if (presets != null)
                foreach (var preset in presets)
                    webPresets.Add(new Preset(_serverConfiguration, preset));
            return new ReadOnlyCollection<Preset>(webPresets);
        }

        /// <summary>
        /// Get presets for a particular device.
        /// </summary>
        /// <param name="deviceId">Id of a device object </param>
        /// <param name="asyncState">Result will be of type List of Preset objects</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityNegotiationDRARIVELException">Securty negotiation failed</exception>
        /// <exception cref="SecurityDRARIVELException">Authority for Action was denied by user</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void AsyncPresetsGet(Guid deviceId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.GetPresetsAsync(LoginToken, deviceId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_PresetsGetCompleted(object sender, IGetPresetsCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                // The empty-on-null rule matches PresetsGet, so the callback always receives a
                // ReadOnlyCollection on success.
                var apiPresets = new List<Preset>();
                var presets = e.Result;
                if (presets != null)
                    foreach (var preset in presets)
                        apiPresets.Add(new Preset(_serverConfiguration, preset));

                FireAsyncResult(new ReadOnlyCollection<Preset>(apiPresets), asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Create new preset
        /// </summary>
        /// <param name="deviceId">Id of the device where preset should be created</param>
        /// <param name="presetName">Display name on created preset</param>
        /// <returns>Id of the new created PTZPreset</returns>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Create</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public Guid PresetCreate(Guid deviceId, string presetName)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            return _serverService.CreatePreset(LoginToken, deviceId, presetName);
        }

        /// <summary>
        /// Create new preset
        /// </summary>
        /// <param name="deviceId">Id of the device where preset should be created</param>
        /// <param name="presetName">Display name on created preset</param>
        /// <param name="asyncState">Result will be of type Guid (Id of the new created PTZPreset)</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Create</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void AsyncPresetCreate(Guid deviceId, string presetName, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.CreatePresetAsync(LoginToken, deviceId, presetName, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_PresetCreateCompleted(object sender, ICreatePresetCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                // The new preset's Guid is fired as is, boxed as object.
                FireAsyncResult(e.Result, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Update name of preset
        /// </summary>
        /// <param name="deviceId">Id of the device where preset should be updated</param>
        /// <param name="presetId">Id of the preset which should be updated</param>
        /// <param name="newPresetName">Display name on the preset after the name has been changed</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Update</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void PresetUpdateName(Guid deviceId, Guid presetId, string newPresetName)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            // The WCF call takes presetId before deviceId, which is the reverse of this method's
            // parameters. Both are Guids, so swapping them still compiles and only fails at the
            // server.
            _serverService.UpdatePresetName(LoginToken, presetId, deviceId, newPresetName);
        }

        /// <summary>
        /// Update name of preset
        /// </summary>
        /// <param name="deviceId">Id of the device where preset should be updated</param>
        /// <param name="presetId">Id of the preset which should be updated</param>
        /// <param name="newPresetName">Display name on the preset after the name has been changed</param>
        /// <param name="asyncState">Result will be null</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Update</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void AsyncPresetUpdateName(Guid deviceId, Guid presetId, string newPresetName, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                // Same presetId-then-deviceId order as the blocking call.
                _serverService.UpdatePresetNameAsync(LoginToken, presetId, deviceId, newPresetName, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_PresetUpdateNameCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                // These operations have no return value. A null result means success, and failures
                // arrive as an exception object instead.
                FireAsyncResult(null, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Update position of preset
        /// </summary>
        /// <param name="deviceId">Id of the device where preset should be updated</param>
        /// <param name="presetId">Id of the preset which should be updated</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Update</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void PresetUpdatePosition(Guid deviceId, Guid presetId)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            // Same presetId-then-deviceId order as UpdatePresetName. No position is sent, so the
            // stored position comes from the server side.
            _serverService.UpdatePresetPosition(LoginToken, presetId, deviceId);
        }

        /// <summary>
        /// Update position of preset
        /// </summary>
        /// <param name="deviceId">Id of the device where preset should be updated</param>
        /// <param name="presetId">Id of the preset which should be updated</param>
        /// <param name="asyncState">Result will be null</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Update</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void AsyncPresetUpdatePosition(Guid deviceId, Guid presetId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                // Same presetId-then-deviceId order as UpdatePresetName.
                _serverService.UpdatePresetPositionAsync(LoginToken, presetId, deviceId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_PresetUpdatePositionCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                FireAsyncResult(null, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Delete preset
        /// </summary>
        /// <param name="deviceId">Id of the device where preset should be deleted</param>
        /// <param name="presetId">Id of the preset which should be deleted</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Delete</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void PresetDelete(Guid deviceId, Guid presetId)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            // Same presetId-then-deviceId order. Here deviceId comes after presetId.
            _serverService.DeletePreset(LoginToken, presetId, deviceId);
        }

        /// <summary>
        /// Delete preset
        /// </summary>
        /// <param name="deviceId">Id of the device where preset should be deleted</param>
        /// <param name="presetId">Id of the preset which should be deleted</param>
        /// <param name="asyncState">Result will be null</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Delete</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void AsyncPresetDelete(Guid deviceId, Guid presetId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                // Same presetId-then-deviceId order as the blocking delete.
                _serverService.DeletePresetAsync(LoginToken, presetId, deviceId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_PresetDeleteCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                FireAsyncResult(null, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Update the user defined ordering of presets
        /// </summary>
        /// <param name="deviceId">Id of the device where presets should be ordered</param>
        /// <param name="presetIds">Array with Ids (guids) of presets
        /// presetIds is sorted by the user's wanted way to order the presets</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Update</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void PresetsOrder(Guid deviceId, Guid[] presetIds)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            // Unlike the other preset calls, deviceId comes first here. presetIds is sent in the
            // order given, and that order is the wanted display order.
            _serverService.OrderPresets(LoginToken, deviceId, presetIds);
        }

        /// <summary>
        /// Update the user defined ordering of presets
        /// </summary>
        /// <param name="deviceId">Id of the device where presets should be ordered</param>
        /// <param name="presetIds">Array with Ids (guids) of presets
        /// presetIds is sorted by the user's wanted way to order the presets</param>
        /// <param name="asyncState">Result will be null</param>
        /// <exception cref="ServerNotFoundDRARIVELException">The CommandServer that this CommandService belongs to was not found</exception>
        /// <exception cref="SecurityDRARIVELException">If the user's security profile does not allow Update</exception>
        /// <exception cref="DRARIVELException">Other error from application</exception>
        public void AsyncPresetsOrder(Guid deviceId, Guid[] presetIds, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.OrderPresetsAsync(LoginToken, deviceId, presetIds, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_PresetsOrderCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                FireAsyncResult(null, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }
        #endregion
        /// <summary>
        /// Returns the ClientProfile that apply for the current user on the server.
        /// Can be used to retrieve timeout values for various processes in the client.
        /// </summary>
        /// <returns>The ClientProfile that apply for the current user</returns>
        public async Task<ClientProfile> GetClientProfileAsync(bool withSetting, CancellationToken cancellationToken)
        {
            // Unlike the other methods, this one does not check _serverService for null first.
            var serverVersion = await GetServerVersionAsync(cancellationToken);
            var serverVersionNumber = serverVersion;
            // Servers reporting a version below 2110 are asked through GetClientProfile2Async.
            // Newer ones use GetClientProfile3Async. For example, 2105 takes the older call and
            // 2110 takes the newer one.
            if (serverVersionNumber < 2110)
            {
                var clientProfileOld = await _serverService.GetClientProfile2Async(LoginToken, withSetting, cancellationToken);
                return new ClientProfile(clientProfileOld);
            }
            var clientProfile = await _serverService.GetClientProfile3Async(LoginToken, withSetting, cancellationToken);
            return new ClientProfile(clientProfile);
        }


        /// <summary>
        /// The base returns null. Only overriding classes provide patrolling profile support, so
        /// callers must allow for null.
        /// </summary>
        public virtual ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
        {
            return null;
        }
        public virtual IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            return  null;
        }

        /// <summary>
        /// The base does nothing. Deletion only happens in overriding classes.
        /// </summary>
        public virtual void DeletePatrollingProfile(Guid patrollingProfileId)
        {
        }

        public virtual IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            return null;
        }

        #region Matrix

        /// <summary>
        /// Activates a camera in a matrix monitor
        /// </summary>
        /// <param name="matrixMonitorId">Id of the matrix monitor</param>
        /// <param name="deviceId">Id of camera to activate in matrix monitor</param>
        public void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            _serverService.MatrixMonitorActivateCamera(LoginToken, matrixMonitorId, deviceId);
        }

        /// <summary>
        /// Activates a camera in a matrix monitor
        /// </summary>
        /// <param name="matrixMonitorId">Id of the matrix monitor</param>
        /// <param name="deviceId">Id of camera to activate in matrix monitor</param>
        /// <param name="asyncState">Result will be null</param>
        public void AsyncMatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.MatrixMonitorActivateCameraAsync(LoginToken, matrixMonitorId, deviceId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void ServerService_MatrixMonitorActivateCameraCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            var asyncStateServer = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);
                FireAsyncResult(null, asyncStateServer.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncStateServer.AsyncStateCaller);
            }
        }

        #endregion
        #region Failover

        /// <summary>
        /// Returns the changes that exists in the configuration from the date 'changesFrom'
        /// </summary>
        /// <param name="changesFrom">Only changes after this datetime will be queried</param>
        /// <returns></returns>
        public Change[] QueryChanges(DateTime changesFrom)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var changes = _serverService.QueryChanges(LoginToken, changesFrom);
            // The result keeps the server's order and length. An empty server array yields an
            // empty result.
            var result = new Change[changes.Length];
            for (var i = 0; i < changes.Length; i++)
                result[i] = new Change(changes[i]);
            return result;
        }

        /// <summary>
        /// Returns the failoverinfo that exists for a recorder
        /// </summary>
        /// <param name="recorderID">Id of the recorder</param>
        /// <returns>RecordeFailoverInfo</returns>
        public RecorderFailoverInfo QueryRecorderInfo(Guid recorderID)
        {
            // This wraps the server reply directly, with no null check on the reply or on
            // _serverService.
            return new RecorderFailoverInfo(_serverService.QueryRecorderInfo(LoginToken, recorderID));

        }

        #endregion

        /// <summary>
        /// Gets all services known to the Service Registration service.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>All VMS service information from Service Registration service</returns>
        public async Task<ServiceInfo[]> GetServiceRegistrationServicesAsync(CancellationToken cancellationToken)
        {
            if (_serviceRegistrationService == null)
                throw new InvalidOperationException("ServiceRegistrationService not initialized");

            // The raw service list is converted before it is returned, so callers never see the
            // WCF types.
            var services = await _serviceRegistrationService.GetServicesAsync(cancellationToken);
            return ConvertServiceInfos(services);
        }

        /// <summary>
        /// Gets the data of a service from the Service Registration service.
        /// </summary>
        /// <param name="serviceInfo">Service information</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Data from Service Registration service</returns>
        public async Task<string> GetServiceRegistrationServiceDataAsync(ServiceInfo serviceInfo, CancellationToken cancellationToken)
        {
            if (_serviceRegistrationService == null)
                throw new InvalidOperationException("ServiceRegistrationService not initialized");

            // Only serviceInfo.Instance is sent. The service is looked up by instance alone.
            if (serviceInfo == null)
                throw new ArgumentNullException(nameof(serviceInfo), "serviceInfo cannot be null");

            return await _serviceRegistrationService.GetServiceDataAsync(serviceInfo.Instance, cancellationToken);
        }

        /// <summary>
        /// Create edge retrieval task
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="recorderId">Recorder Id</param>
        /// <param name="startTime">Retrieval start time</param>
        /// <param name="endTime">Retrieval end time</param>
        /// <param name="metadata">Metadata</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Edge retrieval task</returns>
        public virtual Task<IEdgeRetrievalTask> CreateEdgeRetrievalTaskAsync(Guid deviceId, Guid recorderId, DateTime startTime, DateTime endTime, string metadata, CancellationToken cancellationToken)
        {
            // The base returns a completed task with a null result. Overriding classes supply real
            // retrieval.
            return Task.FromResult<IEdgeRetrievalTask>(null);
        }

        /// <summary>
        /// Get all edge retrieval task
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Edge retrieval task</returns>
        public virtual Task<IEnumerable<IEdgeRetrievalTask>> GetAllEdgeRetrievalTasksAsync(CancellationToken cancellationToken)
        {
            // The base returns an empty list, not null, so callers can enumerate the result
            // without checking.
            return Task.FromResult<IEnumerable<IEdgeRetrievalTask>>(new List<EdgeRetrievalTask>());
        }

        /// <summary>
        /// Get edge retrieval task
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Edge retrieval task</returns>
        public virtual Task<IEdgeRetrievalTask> GetEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            // The base returns a completed task with a null result for any taskId.
            return Task.FromResult<IEdgeRetrievalTask>(null);
        }

        /// <summary>
        /// Stop edge retrieval task
        /// </summary>
        /// <param name="taskId">Task Id</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task</returns>
        public virtual Task StopEdgeRetrievalTaskAsync(long taskId, CancellationToken cancellationToken)
        {
            // The base completes at once without stopping anything.
            return Task.CompletedTask;
        }

        #region GIS Map

        /// <summary>
        /// All GIS update methods in this region complete without doing anything in the base.
        /// Overriding classes carry out the actual updates.
        /// </summary>
        public virtual Task UpdateMicrophonePositionAsync(Guid microphoneId, string gisPoint, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task UpdateMicrophoneIconAsync(Guid microphoneId, int icon, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task UpdateInputPositionAsync(Guid inputId, string gisPoint, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task UpdateInputIconAsync(Guid inputId, int icon, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task UpdateOutputPositionAsync(Guid outputId, string gisPoint, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task UpdateOutputIconAsync(Guid outputId, int icon, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task UpdateCameraPositionAsync(Guid cameraId, string gisPoint, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task UpdateCameraShortNameAsync(Guid cameraId, string shortName, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task UpdateCameraIconAsync(Guid cameraId, int icon, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The synchronous coverage setters are no-ops in the base.
        /// </summary>
        public virtual void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection)
        {
        }

        public virtual void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth)
        {
        }

        public virtual void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView)
        {
        }

        public virtual void UpdateCameraCoverage(Guid cameraId, double direction, double depth, double fieldOfView)
        {
        }
        #endregion
        /// <summary>
        /// The base denies the permission. Only overriding classes can grant it.
        /// </summary>
        public virtual bool HasLiftPrivacyMaskPermission()
        {
            return false;
        }

        /// <summary>
        /// The base denies the permission whatever useHttps and tokenCache are.
        /// </summary>
        public virtual bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache)
        {
            return false;
        }

        #region SecurityAccess
        /// <summary>
        /// Based on the provided namespace and action, checks if the provided identity will have permission or not.
        /// </summary>
        /// <param name="securityNamespace">The namespace to check this permission for.</param>
        /// <param name="securityAction">The action to check this permission for.</param>
        /// <returns></returns>
        public bool HasOverallPermission(Guid securityNamespace, string securityAction)
        {
            // The permission is checked against the management server identity derived from
            // ServerId and the command service URL, not against ServerId directly.
            var managementServerId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);
            return SecurityAccess.HasOverallPermission(managementServerId, securityNamespace.ToString(), securityAction);
        }
        #endregion
        #region Restricted Media
        /// <summary>
        /// When the API result is null, a failure result is built from failedResultInfo's id and
        /// devices. failedResultInfo must therefore be non-null whenever the API result is missing.
        /// </summary>
        [NotNull]
        private RestrictedMediaResult CreateRestrictedMediaResultFromApi([CanBeNull] WCF.Interface.IRestrictedMediaResult apiRestrictedMediaResult, [NotNull] WCF.Interface.IFailedRestrictedMediaResult failedResultInfo)
        {
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);
            if (apiRestrictedMediaResult != null)
                return new RestrictedMediaResult(serverId, apiRestrictedMediaResult);
            else
                return CreateRestrictedMediaResultForFailure(serverId, failedResultInfo.RestrictedMediaId, failedResultInfo.Devices);
        }

        /// <summary>
        /// The failure path uses only failedResultInfo.Devices. The live failure carries no media
        /// id.
        /// </summary>
        [NotNull]
        private RestrictedMediaLiveResult CreateRestrictedMediaLiveResultFromApi([CanBeNull] WCF.Interface.IRestrictedMediaLiveResult apiRestrictedMediaLiveResult, [NotNull] WCF.Interface.IFailedRestrictedMediaLiveResult failedResultInfo)
        {
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);
            if (apiRestrictedMediaLiveResult != null)
                return new RestrictedMediaLiveResult(serverId, apiRestrictedMediaLiveResult);
            else
                return CreateRestrictedMediaLiveResultForFailure(serverId, failedResultInfo.Devices);
        }

        /// <summary>
        /// A null input yields an empty read-only collection, so the result is never null.
        /// </summary>
        [NotNull]
        private ReadOnlyCollection<RestrictedMedia> CreateRestrictedMediaResultCollectionFromApi([CanBeNull] ReadOnlyCollection<WCF.Interface.IRestrictedMedia> apiAllRestrictedMedia)
        {
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);
            // ToList materialises the projection once, so each RestrictedMedia is created a single
            // time rather than on every enumeration.
            if (apiAllRestrictedMedia != null)
                return apiAllRestrictedMedia.Select(apiResMedia => new RestrictedMedia(serverId, apiResMedia)).ToList().AsReadOnly();
            else
                return new List<RestrictedMedia>().AsReadOnly();
        }
        #endregion
    }
}
