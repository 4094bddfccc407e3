/*
 * Exposes the LPR plugin's WCF command service, which either forwards a request to one connected
 * LPR server or answers it from local stores. Server-bound calls resolve a client by server id
 * through _commandClientManager and send it with CallWithRetry. Remote ServiceFaultExceptions are
 * logged and re-thrown as FaultException<ServiceFault> carrying the same error code. Local calls
 * go to the plate-list database, the snapshot repository, the plate-style repositories or the
 * plugin's video source items, and wrap database errors as UnknownError faults. The MatchList and
 * Async variants run the synchronous list operations on the thread pool, so both call forms share
 * one implementation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.EventServer.Authentication;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Common.WCF.Server;
using VideoOS.LPR.Plugin.Background;
using VideoOS.LPR.Plugin.Configuration;
using VideoOS.LPR.Plugin.DB;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Util;
using IPluginCommand = VideoOS.LPR.Common.WCF.Server.IPluginCommand;
using VideoOS.LPR.Plugin.LicensePlateStyles;
using VideoOS.LPR.Plugin.LicensePlateStyles.DB;
using VideoOS.LPR.Plugin.Search;

namespace VideoOS.LPR.Plugin.WebService
{
    /// <summary>
    /// The host creates one instance for every call and lets calls run on several threads at once.
    /// Any mutable state added to this class is therefore shared by all concurrent requests.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class PluginCommand : IPluginCommand
    {
        /// <summary>
        /// Backs every plate-list operation and the event search. Its DatabaseManager is also
        /// handed to the snapshot repository, so both work against the same database manager.
        /// </summary>
        private readonly DBLicensePlateLists _licensePlateLists;
        /// <summary>
        /// Resolves a per-server client by the serverId Guid that the forwarding methods receive.
        /// </summary>
        private readonly ServerCommandClientManager _commandClientManager;
        /// <summary>
        /// Only SearchLicensePlateEventsAsync uses it, to turn the caller's token into a user id.
        /// </summary>
        private readonly TokenValidation _tokenValidation;
        private readonly SnapshotRepository _snapshotRepository;
        /// <summary>
        /// Matches test preview detections against plate lists and is built over the same list
        /// store as _licensePlateLists.
        /// </summary>
        private readonly LPRRecognitionHandler _lprRecognitionHandler;
        /// <summary>
        /// The alias and country module repositories each get their own
        /// LicensePlateStylesDatabaseManager instance rather than a shared one.
        /// </summary>
        private readonly AliasRepository _aliasRepository;
        private readonly CountryModulesWithLicensePlateStylesRepository _countryModulesRepository;

        /// <summary>
        /// The three injected collaborators are stored as given, and the four helper repositories
        /// are built from them or from new database managers. Construction needs no other setup
        /// before the methods can be called.
        /// </summary>
        public PluginCommand(
            DBLicensePlateLists licensePlateLists, 
            ServerCommandClientManager commandClientManager, 
            TokenValidation tokenValidation)
        {
            _tokenValidation = tokenValidation;
            _licensePlateLists = licensePlateLists;
            _commandClientManager = commandClientManager;
            _lprRecognitionHandler = new LPRRecognitionHandler(_licensePlateLists);
            // Reuses the list store's database manager so snapshots are stored through the same
            // manager as plate lists.
            _snapshotRepository = new SnapshotRepository(_licensePlateLists.DatabaseManager);
            _aliasRepository = new AliasRepository(new LicensePlateStylesDatabaseManager());
            _countryModulesRepository = new CountryModulesWithLicensePlateStylesRepository(new LicensePlateStylesDatabaseManager());
        }

        /// <summary>
        /// Returns service and all connected LPR servers version information
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="serverId">Identifier of the LPR Server</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public GetVersionResp GetVersion(string token, Guid serverId, GetVersionParams parameters)
        {
            // An empty server id asks about this service itself. The fixed version string below is
            // returned without contacting any LPR server, so it works even when none is connected.
            if (serverId == Guid.Empty)
            {
                return new GetVersionResp() {Version = "2.0.428.1"};
            }

            try
            {
                // For a non-empty id, the call goes to that server. The token passed on is an
                // empty string, not the caller's token.
                var serverCommandClient = _commandClientManager.GetClient(serverId);
                return serverCommandClient.CallWithRetry(wcfClient => wcfClient.GetVersion(string.Empty, parameters));
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand", fe.Message);
                // The remote error code is kept, so the caller sees the server's own code rather
                // than a generic UnknownError.
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
        }
        
        /// <summary>
        /// Returns status of connected LPR servers
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="serverId">Identifier of the LPR Server</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public GetStatusResp GetStatus(string token, Guid serverId, GetStatusParams parameters)
        {
            // Forwards the status request to the server named by serverId and returns its answer
            // as is. A fault from that server is logged and re-thrown with its original error
            // code.
            try
            {
                var serverCommandClient = _commandClientManager.GetClient(serverId);
                return serverCommandClient.CallWithRetry(wcfClient => wcfClient.GetStatus(string.Empty, parameters));
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
        }

        /// <summary>
        /// Queries connected servers intrada country modules
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="serverId">Identifier of the LPR Server</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public GetIntradaCountryModulesResp GetIntradaCountryModules(string token, Guid serverId, GetIntradaCountryModulesParams parameters)
        {
            // Same forwarding pattern as GetStatus. The server's country module answer passes
            // through untouched, and the caller's token is replaced by an empty string.
            try
            {
                var serverCommandClient = _commandClientManager.GetClient(serverId);
                return serverCommandClient.CallWithRetry(wcfClient => wcfClient.GetIntradaCountryModules(string.Empty, parameters));
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
        }


        /// <summary>
        /// Inform to connected servers that system configuration has been changed
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="serverId">Identifier of the LPR Server</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public SystemConfigurationHasChangedResp SystemConfigurationHasChanged(string token, Guid serverId, SystemConfigurationHasChangedParams parameters)
        {
            // Tells one server, chosen by serverId, that configuration changed. No local state is
            // updated here, so other servers only learn of it if they are called separately.
            try
            {
                var serverCommandClient = _commandClientManager.GetClient(serverId);
                return serverCommandClient.CallWithRetry(wcfClient => wcfClient.SystemConfigurationHasChanged(string.Empty, parameters));
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
        }


        /// <summary>
        /// Inform to connected servers that test preview capture is started
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="serverId">Identifier of the LPR Server</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public TestPreviewStartResp TestPreviewStart(string token, Guid serverId, TestPreviewStartParams parameters)
        {
            // Forwards the start of a test preview to the chosen server. The later status,
            // detection and stop calls must use the same serverId to reach the same preview.
            try
            {
                var serverCommandClient = _commandClientManager.GetClient(serverId);
                return serverCommandClient.CallWithRetry(wcfClient => wcfClient.TestPreviewStart(string.Empty, parameters));
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
        }

        /// <summary>
        /// Inform to connected servers that test preview capture is stopped
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="serverId">Identifier of the LPR Server</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public TestPreviewStopResp TestPreviewStop(string token, Guid serverId, TestPreviewStopParams parameters)
        {
            // Forwards the stop request to the server that runs the preview. Remote faults keep
            // their error code.
            try
            {
                var serverCommandClient = _commandClientManager.GetClient(serverId);
                return serverCommandClient.CallWithRetry(wcfClient => wcfClient.TestPreviewStop(string.Empty, parameters));
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
        }

        /// <summary>
        /// Ping to connected servers that it's still in use
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="serverId">Identifier of the LPR Server</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public TestPreviewGetStatusResp TestPreviewGetStatus(string token, Guid serverId, TestPreviewGetStatusParams parameters)
        {
            // Forwards the status request to the server running the preview. Its answer is
            // returned without change.
            try
            {
                var serverCommandClient = _commandClientManager.GetClient(serverId);
                return serverCommandClient.CallWithRetry(wcfClient => wcfClient.TestPreviewGetStatus(string.Empty, parameters));
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
        }

        /// <summary>
        /// Get test preview capture detected license plates
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="serverId">Identifier of the LPR Server</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public TestPreviewGetDetectedLicensePlatesResp TestPreviewGetDetectedLicensePlates(string token, Guid serverId, TestPreviewGetDetectedLicensePlatesParams parameters)
        {
            // Unlike the other forwarding calls, the result is post-processed locally. Detected
            // plates are fetched from the server and then checked against the plate lists named in
            // the request parameters.
            try
            {
                var serverCommandClient = _commandClientManager.GetClient(serverId);
                TestPreviewGetDetectedLicensePlatesResp plateResp = serverCommandClient.CallWithRetry(wcfClient =>
                    wcfClient.TestPreviewGetDetectedLicensePlates(string.Empty, parameters));
                // Runs after the remote call has succeeded. If matching throws anything other than
                // ServiceFaultException, the exception leaves the method untranslated.
                GetLicensePlateListMatches(plateResp, parameters);
                return plateResp;
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
        }

        /// <summary>
        /// Adds license plate list
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public AddLicensePlateListResp AddLicensePlateList(string token, AddLicensePlateListParams parameters)
        {
            // The list is created from the caller's Id and Name. Only DbHandlerException is turned
            // into a fault, as UnknownError; other exceptions propagate unchanged.
            try
            {
                _licensePlateLists.AddLicensePlateList(parameters.Id, parameters.Name);
                return new AddLicensePlateListResp();
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.AddLicensePlateList", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// Deletes license plate list
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public DeleteLicensePlateListResp DeleteLicensePlateList(string token, DeleteLicensePlateListParams parameters)
        {
            try
            {
                // Deletes by list id only. Any error the store reports is returned as
                // UnknownError.
                _licensePlateLists.DeleteLicensePlateList(parameters.Id);
                return new DeleteLicensePlateListResp();
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.DeleteLicensePlateList", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// Renames a license plate list
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public RenameLicensePlateListResp RenameLicensePlateList(string token, RenameLicensePlateListParams parameters)
        {
            try
            {
                // Renames the list with the given Id, keeping its Id.
                _licensePlateLists.RenameLicensePlateList(parameters.Id, parameters.Name);
                return new RenameLicensePlateListResp();
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.RenameLicensePlateList", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }


        /// <summary>
        /// Replaces the list's name, property definitions and trigger events in one store call.
        /// Store errors come back as UnknownError faults.
        /// </summary>
        public ModifyLicensePlateListResp ModifyLicensePlateList(string token, ModifyLicensePlateListParams parameters)
        {
            try
            {
                _licensePlateLists.ModifyLicensePlateList(parameters.Id, parameters.Name, parameters.PropertyDefinitions, parameters.TriggerEvents);
                return new ModifyLicensePlateListResp();
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.ModifyLicensePlateList", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// Adds license plates
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public AddLicensePlatesResp AddLicensePlates(string token, AddLicensePlatesParams parameters)
        {
            try
            {
                // Builds the plate records to add, accepting either of two request shapes.
                LicensePlateInfo[] licensePlateInfos = null;
                // LicensePlateInfos takes precedence when present. Only when it is null is the
                // plain LicensePlates array used. If both are null, null is passed to the store.
                if (parameters.LicensePlateInfos == null)
                {
                    if (parameters.LicensePlates != null)
                    {
                        // Each bare plate string becomes a record with an empty property array.
                        // For example, two plates give two infos, each with zero properties.
                        licensePlateInfos = parameters.LicensePlates.Select(p => new LicensePlateInfo()
                            {LicensePlate = p, Properties = new LicensePlateProperty[0]}).ToArray();
                    }
                }
                else
                {
                    licensePlateInfos = parameters.LicensePlateInfos;
                }

                // Count is the number the store reports as added, which may be lower than the
                // input length.
                var count = _licensePlateLists.AddLicensePlates(parameters.ListId, licensePlateInfos);
                return new AddLicensePlatesResp() { Count = count };
            }
            catch (ArgumentException argex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.AddLicensePlatesAsync", argex.Message);
                throw CreateFaultException(ErrorCode.InvalidParameters, argex.Message);
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.AddLicensePlatesAsync", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// Deletes license plates
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public DeleteLicensePlatesResp DeleteLicensePlates(string token, DeleteLicensePlatesParams parameters)
        {
            try
            {
                // Only registration numbers are sent to the store, so any other fields on the
                // plate objects play no part in which rows are removed.
                var registrationNumbers = parameters.LicensePlates.Select(plate => plate.RegistrationNumber).ToArray();
                // Count is whatever the store reports as deleted for that list.
                var count = _licensePlateLists.DeleteLicensePlates(parameters.ListId, registrationNumbers);

                return new DeleteLicensePlatesResp() {Count = count};
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.DeleteLicensePlatesAsync", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }
        
        /// <summary>
        /// Clears the list of license plates
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public ClearLicensePlatesResp ClearLicensePlates(string token, ClearLicensePlatesParams parameters)
        {
            try
            {
                // Removes every plate in the list while keeping the list itself.
                _licensePlateLists.ClearLicensePlates(parameters.ListId);
                return new ClearLicensePlatesResp();
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.ClearLicensePlatesAsync", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// Gets license plate count
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public GetLicensePlateCountResp GetLicensePlateCount(string token, GetLicensePlateCountParams parameters)
        {
            try
            {
                // SearchFilter narrows the count the same way it narrows GetLicensePlates, so the
                // two can be used together for paging.
                var count = _licensePlateLists.GetLicensePlateCount(parameters.ListId, parameters.SearchFilter);
                return new GetLicensePlateCountResp() { Count = count };
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.GetLicensePlateCount", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// Gets license plate lists
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public GetLicensePlateListsResp GetLicensePlateLists(string token, GetLicensePlateListsParams parameters)
        {
            try
            {
                var licenseplateLists = _licensePlateLists.GetLicensePlateLists();
                return new GetLicensePlateListsResp() {LicensePlateLists = licenseplateLists};
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.GetLicensePlateLists", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// Gets license plates
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public GetLicensePlatesResp GetLicensePlates(string token, GetLicensePlatesParams parameters)
        {
            try
            {
                // Returns the page of Count plates starting at StartIndex that match SearchFilter.
                var licensePlateInfos = _licensePlateLists.GetLicensePlates(parameters.ListId, parameters.StartIndex, parameters.Count, parameters.SearchFilter);
                // The plain plate array is projected from the same infos, so both arrays in the
                // response have the same length and order.
                var licensePlates = licensePlateInfos.Select(p => p.LicensePlate).ToArray();
                //For backwards compatibility an array of license plates are also returned.
                return new GetLicensePlatesResp() { LicensePlates = licensePlates, LicensePlateInfos = licensePlateInfos };
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.GetLicensePlates", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// Passes all lookups to the store in one call. The response carries the result groups it
        /// returns.
        /// </summary>
        public LookupLicensePlateInfosResp LookupLicensePlateInfos(string token, LookupLicensePlateInfosParams parameters)
        {
            try
            {
                var lookupResults = _licensePlateLists.LookupLicensePlates(parameters.LicensePlateLookups);
                return new LookupLicensePlateInfosResp() { LicensePlateLookupResultGroups = lookupResults };
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.LookupLicensePlates", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// The only method here that validates the token, and it does so before any database work.
        /// </summary>
        public async Task<SearchLicensePlateEventsResp> SearchLicensePlateEventsAsync(string token, SearchLicensePlateEventsParams parameters)
        {
            var userId = _tokenValidation.Validate(token);
            // A token that maps to no user ends the call with an AuthenticationError fault. This
            // check sits outside the try block, so it is never logged as a database error.
            if (userId == null)
            {
                throw CreateFaultException(ErrorCode.AuthenticationError, "User not known in the system");
            }

            try
            {
                // Packs the search id, grouping, ordering and paging values into one filter for
                // the store.
                var searchFilter = new SearchFilter(parameters.SearchId, parameters.SearchGroup, parameters.SearchOrders, parameters.Page, parameters.PageSize);
                // The search runs as the validated user. Item1 of the tuple is the result and
                // Item2 is the search id sent back to the caller.
                var searchResult = await _licensePlateLists.SearchLicensePlateEventsAsync(searchFilter, userId);
                return new SearchLicensePlateEventsResp()
                {
                    Result = searchResult.Item1,
                    SearchId = searchResult.Item2
                };
            }
            catch (DbHandlerException de)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.SearchLicensePlateEvents", de.Message);
                throw CreateFaultException(ErrorCode.UnknownError, de.Message);
            }
        }

        /// <summary>
        /// Gets video sources that have been enabled in LPR server config
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="parameters">Request parameters</param>
        /// <returns>Response</returns>
        public GetVideoSourcesResp GetVideoSources(string token, GetVideoSourcesParams parameters)
        {
            try
            {
                // Reads the plugin's configured LPR video source items rather than asking any LPR
                // server.
                var itemNode = PluginManager.GetItemNode(Common.Constants.LPRVideoSourceKind);
                var items = itemNode.ItemManager.GetItems();
                var videoSourcesList = new List<string>();
                // A null item list yields an empty VideoSources array, not an error.
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        // Items that are not VideoSourceItem instances are skipped, and so are
                        // disabled sources.
                        var videoSourcesItem = item as VideoSourceItem;
                        if (videoSourcesItem != null)
                        {
                            if (videoSourcesItem.Enabled)
                            {
                                // Each enabled source is sent as its serialized item string.
                                videoSourcesList.Add(videoSourcesItem.SerializeItem());
                            }
                        }
                    }
                }

                var response = new GetVideoSourcesResp()
                {
                    VideoSources = videoSourcesList.ToArray()
                };
                return response;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.GetVideoSources", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        /// <summary>
        /// Builds the fault that WCF returns to callers. The ServiceFault detail carries the code
        /// and message, and the reason repeats the message with an invariant culture.
        /// </summary>
        private static FaultException<ServiceFault> CreateFaultException(VideoOS.LPR.Common.WCF.DataContracts.ErrorCode errorCode, string message)
        {
            var serviceFault = new ServiceFault(errorCode, message);
            var faultReason = new FaultReasonText(message, CultureInfo.InvariantCulture);
            // The "Sender" fault code marks the fault as caused by the request rather than by the
            // service.
            var faultException = new FaultException<ServiceFault>(serviceFault, new FaultReason(faultReason), new FaultCode("Sender"));
            
            return faultException;
        }

        /// <summary>
        /// Matches the detected license plates against the requested license plate lists.
        /// </summary>
        private void GetLicensePlateListMatches(TestPreviewGetDetectedLicensePlatesResp plateResp, TestPreviewGetDetectedLicensePlatesParams parameters)
        {
            // An empty detection array skips matching, so the recognition handler only ever sees
            // at least one plate.
            if (plateResp.DetectedLicensePlates.Length > 0)
            {
                _lprRecognitionHandler.ProcessRecognitionData(plateResp.DetectedLicensePlates, parameters.LicensePlateLists);
            }
        }

        /// <summary>
        /// Collects the distinct country codes across all LPR video sources and runs the scan on
        /// the thread pool.
        /// </summary>
        public async Task<GetAllCountryCodesResp> GetAllCountryCodesAsync(string token, GetAllCountryCodesParams parameters)
        {
            try
            {
                var countryCodes = await Task.Run(() =>
                {
                    var countryCodeSet = new HashSet<string>();
                    var itemNode = PluginManager.GetItemNode(Common.Constants.LPRVideoSourceKind);
                    var items = itemNode.ItemManager.GetItems();
                    if (items != null)
                    {
                        foreach (var item in items)
                        {
                            // Every item is wrapped, enabled or not, so disabled sources also
                            // contribute their country modules.
                            var videoSourcesItem = new VideoSourceItem(item);
                            if (videoSourcesItem.Config.CountryModules != null)
                            {
                                foreach (var countryCode in videoSourcesItem.Config.CountryModules)
                                {
                                    // Trailing digits are trimmed before the lookup. For a module
                                    // code such as "ab3", "ab" is looked up in CountryCodeMapping.
                                    if (!Constants.CountryCodeMapping.TryGetValue(countryCode.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9'),
                                            out var countryCodeFound))
                                    {
                                        // If the trimmed code has no mapping, the untrimmed module
                                        // code ("ab3" in the example) is used as is.
                                        countryCodeFound = countryCode;
                                    }

                                    // The HashSet drops duplicates, so two modules mapping to the
                                    // same code give one entry. The order of the result array is
                                    // not defined.
                                    countryCodeSet.Add(countryCodeFound);
                                }
                            }
                        }
                    }

                    return countryCodeSet.ToArray();
                });

                var response = new GetAllCountryCodesResp() { CountryCodes = countryCodes };
                return response;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.GetAllCountryCodes", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        /// <summary>
        /// Unlike the synchronous forwarding calls, this one passes the caller's token on to the
        /// LPR server.
        /// </summary>
        public async Task<AnalyzeJpegResp> AnalyzeJpegAsync(string token, Guid serverId, AnalyzeJpegParams parameters)
        {
            try
            {
                var serverCommandClient = _commandClientManager.GetClient(serverId);
                return await serverCommandClient.CallWithRetryAsync(wcfClient =>
                    wcfClient.AnalyzeJpegAsync(token, parameters));
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.AnalyzeJpegAsync", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.AnalyzeJpegAsync", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        /// <summary>
        /// Snapshots for one LPR device arrive in batches, each with its start index.
        /// </summary>
        public async Task<SetSnapshotsResp> SetSnapshotsAsync(string token, SetSnapshotsParams parameters)
        {
            try
            {
                // A call with StartIndex 0 is flagged as the first batch. A later call with, for
                // example, StartIndex 20 is not.
                var firstBatch = parameters.StartIndex == 0;
                await _snapshotRepository.SaveSnapshotsAsync(parameters.LprDeviceId, parameters.Snapshots, firstBatch);
                return new SetSnapshotsResp();
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.SetSnapshotsAsync", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.SetSnapshotsAsync", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        public async Task<DeleteSnapshotsResp> DeleteSnapshotsAsync(string token, DeleteSnapshotsParams parameters)
        {
            try
            {
                // Removes every snapshot stored for the given LPR device.
                await _snapshotRepository.DeleteSnapshotsAsync(parameters.LprDeviceId);
                return new DeleteSnapshotsResp();
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.DeleteSnapshotsAsync", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.DeleteSnapshotsAsync", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        public async Task<GetSnapshotsResp> GetSnapshotsAsync(string token, GetSnapshotsParams parameters)
        {
            try
            {
                // Returns up to Count snapshots from StartIndex. Item2 becomes More, telling the
                // caller whether further snapshots exist beyond this page.
                var result = await _snapshotRepository.GetSnapshotsAsync(parameters.LprDeviceId, parameters.StartIndex, parameters.Count);
                return new GetSnapshotsResp() {Snapshots = result.Item1, More = result.Item2};
            }
            catch (ServiceFaultException fe)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.GetSnapshotsAsync", fe.Message);
                throw CreateFaultException(fe.ErrorCode, fe.Message);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.GetSnapshotsAsync", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        /// <summary>
        /// Runs the synchronous forwarding call on the thread pool. Its fault comes back through
        /// the returned task.
        /// </summary>
        public Task<GetIntradaCountryModulesResp> GetIntradaCountryModulesAsync(string token, Guid serverId, GetIntradaCountryModulesParams parameters)
        {
            return Task.Run(() => GetIntradaCountryModules(token, serverId, parameters));
        }

        // The match list operations take the same parameters and answers as the synchronous list
        // and plate operations above, which do the work.
        public Task<GetLicensePlateListsResp> GetMatchListsAsync(string token, GetLicensePlateListsParams parameters)
        {
            // Faults thrown by the wrapped method surface when the caller awaits the task, and
            // they are not logged a second time.
            return Task.Run(() => GetLicensePlateLists(token, parameters));
        }

        public Task<AddLicensePlateListResp> AddMatchListAsync(string token, AddLicensePlateListParams parameters)
        {
            return Task.Run(() => AddLicensePlateList(token, parameters));
        }

        public Task<DeleteLicensePlateListResp> DeleteMatchListAsync(string token, DeleteLicensePlateListParams parameters)
        {
            return Task.Run(() => DeleteLicensePlateList(token, parameters));
        }

        public Task<RenameLicensePlateListResp> RenameMatchListAsync(string token, RenameLicensePlateListParams parameters)
        {
            return Task.Run(() => RenameLicensePlateList(token, parameters));
        }

        public Task<ModifyLicensePlateListResp> ModifyMatchListAsync(string token, ModifyLicensePlateListParams parameters)
        {
            return Task.Run(() => ModifyLicensePlateList(token, parameters));
        }

        public Task<AddLicensePlatesResp> AddMatchListItemsAsync(string token, AddLicensePlatesParams parameters)
        {
            return Task.Run(() => AddLicensePlates(token, parameters));
        }

        public Task<DeleteLicensePlatesResp> DeleteMatchListItemsAsync(string token, DeleteLicensePlatesParams parameters)
        {
            return Task.Run(() => DeleteLicensePlates(token, parameters));
        }

        public Task<ClearLicensePlatesResp> ClearMatchListItemsAsync(string token, ClearLicensePlatesParams parameters)
        {
            return Task.Run(() => ClearLicensePlates(token, parameters));
        }

        public Task<GetLicensePlateCountResp> GetMatchListItemsCountAsync(string token, GetLicensePlateCountParams parameters)
        {
            return Task.Run(() => GetLicensePlateCount(token, parameters));
        }

        public Task<GetLicensePlatesResp> GetMatchListItemsAsync(string token, GetLicensePlatesParams parameters)
        {
            return Task.Run(() => GetLicensePlates(token, parameters));
        }

        public Task<LookupLicensePlateInfosResp> LookupMatchListItemInfosAsync(string token, LookupLicensePlateInfosParams parameters)
        {
            return Task.Run(() => LookupLicensePlateInfos(token, parameters));
        }

        /// <summary>
        /// The country modules with their plate styles, all of them or those of the codes asked for.
        /// </summary>
        public async Task<GetCountryModulesWithLicensePlateStylesResp> GetCountryModulesWithLicensePlateStylesAsync(string token, GetCountryModulesWithLicensePlateStylesParams parameters)
        {
            try
            {
                // Loads all country modules first and filters them in memory afterwards.
                var countryModules = await _countryModulesRepository.GetAsync();
                // A null or empty code list means no filter, so every module is returned.
                var codes = parameters.CountryModuleCodes ?? new string[0];
                if (codes.Length > 0)
                {
                    var filters = codes.Select(code => new FilterByCountryModuleCode(code)).ToList();
                    // A module is kept when it satisfies any one of the requested code filters.
                    // For example, codes ["a", "b"] keep modules matching either code.
                    countryModules = countryModules.Where(countryModule => filters.Any(filter => filter.IsSatisfiedBy(countryModule)));
                }

                // The Where above runs lazily. It only executes in this ToArray, still inside the
                // try, so errors while filtering are also reported as UnknownError.
                return new GetCountryModulesWithLicensePlateStylesResp() { CountryModuleWithLicensePlateStyles = countryModules.ToArray() };
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.GetCountryModulesWithLicensePlateStylesAsync", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        public async Task<PatchCountryModulesLicensePlateStylesResp> PatchCountryModulesPlateStylesAsync(string token, PatchCountryModulesLicensePlateStylesParams parameters)
        {
            try
            {
                // Passes the whole set of changed modules and styles to the repository in one
                // update. The response carries no data.
                await _countryModulesRepository.UpdateAsync(parameters.CountryModulesWithLicensePlateStyles);
                return new PatchCountryModulesLicensePlateStylesResp();
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.PatchCountryModulesPlateStylesAsync", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        /// <summary>
        /// The plate style aliases, all of them or those asked for.
        /// </summary>
        public async Task<GetLicensePlateStyleAliasResp> GetLicensePlateStyleAliasesAsync(string token, GetLicensePlateStyleAliasParams parameters)
        {
            try
            {
                // Loads all aliases, then narrows them in memory just as the country module query
                // does.
                var aliases = await _aliasRepository.GetAsync();
                // Null or empty names return every alias. Otherwise an alias is kept if any name
                // filter accepts it.
                var names = parameters.LicensePlateStyleAliases ?? new string[0];
                if (names.Length > 0)
                {
                    var filters = names.Select(name => new FilterByAlias(name)).ToList();
                    aliases = aliases.Where(alias => filters.Any(filter => filter.IsSatisfiedBy(alias)));
                }

                return new GetLicensePlateStyleAliasResp() { LicensePlateStyleAliases = aliases.ToArray() };
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.GetLicensePlateStyleAliasesAsync", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        public async Task<PatchLicensePlateStyleAliasResp> PatchLicensePlateStyleAliasesAsync(string token, PatchLicensePlateStyleAliasParams parameters)
        {
            try
            {
                // The response echoes the aliases from the request. It does not re-read them from
                // the repository after the update.
                await _aliasRepository.UpdateAsync(parameters.LicensePlateStyleAliases);
                return new PatchLicensePlateStyleAliasResp() { LicensePlateStyleAliases = parameters.LicensePlateStyleAliases };
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.PatchLicensePlateStyleAliasesAsync", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }

        public async Task<DeleteLicensePlateStyleAliasResp> DeleteLicensePlateStyleAliasesAsync(string token, DeleteLicensePlateStyleAliasParams parameters)
        {
            try
            {
                // The response echoes the requested aliases back, whether or not each one existed
                // in the repository.
                await _aliasRepository.RemoveAsync(parameters.LicensePlateStyleAliases);
                return new DeleteLicensePlateStyleAliasResp() { LicensePlateStyleAliases = parameters.LicensePlateStyleAliases };
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "LPR.PluginCommand.DeleteLicensePlateStyleAliasesAsync", ex.Message);
                throw CreateFaultException(Common.WCF.DataContracts.ErrorCode.UnknownError, ex.Message);
            }
        }
    }
}
