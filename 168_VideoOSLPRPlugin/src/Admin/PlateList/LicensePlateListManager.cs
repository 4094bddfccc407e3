/*
 * Wraps the plugin's WCF command service for creating, renaming, deleting and reading license
 * plate lists and the plates inside them. Every public method follows the same path: check the
 * shared connection flag, get a client from the client manager, build a params object, and send it
 * through CallWithRetry or CallWithRetryAsync. On success the method returns the response data,
 * true or a count. Only ServiceFaultException is caught, and it goes to HandleException, which
 * logs it, may show a dialog, and for three error codes clears the connection flag. While that
 * flag is false, every method takes its not-connected branch without calling the server. The
 * failure value depends on the method: null, false, 0 or -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.LPR.Common;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    /// <summary>
    /// Serves both plate list interfaces with one instance, so both views share the same connection
    /// flag and client source.
    /// </summary>
    public class LicensePlateListManager : ILicensePlateLists, ILicensePlateListManager
    {
        /// <summary>
        /// Connection state shared with other users of the manager; it is read before every call
        /// and set to false by HandleException on connection-type faults.
        /// </summary>
        private readonly ConnectionManager _connectionManager;
        /// <summary>
        /// Supplies the WCF client; a client is fetched again inside each method rather than cached
        /// here.
        /// </summary>
        private readonly PluginCommandClientManager _clientManager;

        public LicensePlateListManager(ConnectionManager connectionManager, PluginCommandClientManager clientManager)
        {
            _connectionManager = connectionManager;
            _clientManager = clientManager;
        }

        /// <summary>
        /// Returns null both when disconnected and when the service faults, and shows no dialog in
        /// either case, so callers must check for null.
        /// </summary>
        public LicensePlateList[] GetLicensePlateLists()
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();
                    // The lambda receives the client and a token from CallWithRetry, so a retried
                    // attempt runs the same lambda with whatever client and token the helper
                    // passes it.
                    var getLicensePlateListsResp = wcfClient.CallWithRetry(
                        (wcfClient1, token) => wcfClient1.GetLicensePlateLists(token, new GetLicensePlateListsParams()));

                    return getLicensePlateListsResp.LicensePlateLists;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, false);
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike GetLicensePlateLists, this reports failure to the user: there is a dialog on the
        /// disconnected path and on any fault, and false is returned in both cases.
        /// </summary>
        public bool AddLicensePlateList(Guid id, string name)
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();

                    // The params object is built once outside the lambda, so every retry attempt
                    // sends the same Id and Name.
                    var parameters = new AddLicensePlateListParams {Id = id, Name = name};
                    wcfClient.CallWithRetry(
                        (wcfClient1, token) => wcfClient1.AddLicensePlateList(token, parameters));

                    return true;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, true);
                }
            }
            else
            {
                // Shown only when the flag is already false; a fault that clears the flag gets its
                // own dialog from HandleException instead.
                EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientResources.ClientStrings.ErrorDialogEventServerConnectionFailed));
            }
            return false;
        }

        /// <summary>
        /// Same contract as AddLicensePlateList: true only after the service call returns, false
        /// with a dialog otherwise.
        /// </summary>
        public bool DeleteLicensePlateList(Guid id)
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();

                    var parameters = new DeleteLicensePlateListParams {Id = id};

				    wcfClient.CallWithRetry(
                        (wcfClient1, token) => wcfClient1.DeleteLicensePlateList(token, parameters));

                    return true;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, true);
                }
            }
            else
            {
                EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientResources.ClientStrings.ErrorDialogEventServerConnectionFailed));
            }
            return false;
        }

		/// <summary>
		/// Synchronous modify; the property definitions and trigger event FQIDs are passed through
		/// unchanged, including null arrays.
		/// </summary>
		public bool ModifyLicensePlateList(Guid id, string name, LicensePlatePropertyDefinition[] propertyDefinitions, FQID[] triggerEvents)
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();

                    var parameters = new ModifyLicensePlateListParams
                                     {
                                         Id = id,
                                         Name = name,
                                         PropertyDefinitions = propertyDefinitions,
                                         TriggerEvents = triggerEvents
                                     };

                    wcfClient.CallWithRetry(
                        (wcfClient1, token) => wcfClient1.ModifyLicensePlateList(token, parameters));

                    return true;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, true);
                }
            }
            else
            {
                EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientResources.ClientStrings.ErrorDialogEventServerConnectionFailed));
            }
            return false;
        }

        /// <summary>
        /// Async counterpart of ModifyLicensePlateList with the same params and failure dialogs,
        /// but it calls the ModifyMatchListAsync operation.
        /// </summary>
        public async Task<bool> ModifyLicensePlateListAsync(Guid id, string name, LicensePlatePropertyDefinition[] propertyDefinitions, FQID[] triggerEvents)
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();

                    var parameters = new ModifyLicensePlateListParams
                                     {
                                         Id = id,
                                         Name = name,
                                         PropertyDefinitions = propertyDefinitions,
                                         TriggerEvents = triggerEvents
                                     };

                    await wcfClient.CallWithRetryAsync(
                        (wcfClient1, token) => wcfClient1.ModifyMatchListAsync(token, parameters));

                    return true;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, true);
                }
            }
            else
            {
                EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientResources.ClientStrings.ErrorDialogEventServerConnectionFailed));
            }
            return false;
        }

        /// <summary>
        /// Pages through a list's plates; startIndex, count and searchFilter go to the service
        /// unchanged, for example startIndex 100 and count 50 for a third page of 50. Returns null
        /// on any failure.
        /// </summary>
        public async Task<LicensePlateInfo[]> GetLicensePlatesAsync(Guid listId, int startIndex, int count, string searchFilter, bool showErrorDialogOnFail)
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();

                    var parameters = new GetLicensePlatesParams
                    {
                        ListId = listId,
                        StartIndex = startIndex,
                        Count = count,
                        SearchFilter = searchFilter
                    };

                    var getLicensePlatesBLResp = await wcfClient.CallWithRetryAsync(
                        (wcfClient1, token) => wcfClient1.GetMatchListItemsAsync(token, parameters));

                    return getLicensePlatesBLResp.LicensePlateInfos;
                }
                catch (ServiceFaultException faultException)
                {
                    // The caller's flag decides whether a fault is shown; it is still logged
                    // either way inside HandleException.
                    HandleException(faultException, showErrorDialogOnFail);
                }
            }
            else
            {
                // With showErrorDialogOnFail false, the disconnected case is silent apart from the
                // null result.
                if (showErrorDialogOnFail)
                {
                    EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientResources.ClientStrings.ErrorDialogEventServerConnectionFailed));
                }
            }
            return null;
        }

	    /// <summary>
	    /// Each string becomes a LicensePlate with only RegistrationNumber set. A null array makes
	    /// Select throw ArgumentNullException, which is not caught here because only
	    /// ServiceFaultException is handled.
	    /// </summary>
	    [Obsolete("Use version taking LicensPlateInfos")]
		internal bool AddLicensePlates(Guid listId, string[] licensePlates, bool showErrorDialogOnFail)
		{
			// Default (no result)
		    if (_connectionManager.IsConnected)
		    {
		        try
		        {
		            var wcfClient = _clientManager.GetClient();

		            var parameters = new AddLicensePlatesParams
		            {
		                ListId = listId,
		                LicensePlates = licensePlates.Select(plate => new LicensePlate {RegistrationNumber = plate}).ToArray()
		            };

		            wcfClient.CallWithRetry(
		                (wcfClient1, token) => wcfClient1.AddLicensePlates(token, parameters));

		            return true;
		        }
		        catch (ServiceFaultException faultException)
		        {
		            HandleException(faultException, showErrorDialogOnFail);
		        }
		    }
		    else
		    {
		        if (showErrorDialogOnFail)
		        {
		            EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientResources.ClientStrings.ErrorDialogEventServerConnectionFailed));
		        }
		    }
			return false;
		}

        /// <summary>
        /// Returns the Count from the service response, so 0 means either failure or that nothing
        /// was added, and the caller cannot tell these apart from the return value alone.
        /// </summary>
        public async Task<int> AddLicensePlatesAsync(Guid listId, IEnumerable<LicensePlateInfo> newPlates, bool showErrorDialogOnFail)
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();

                    var parameters = new AddLicensePlatesParams
                    {
                        ListId = listId,
                        LicensePlateInfos = newPlates.ToArray()
                    };

                    var addLicensePlatesBLResp = await wcfClient.CallWithRetryAsync(
                        (wcfClient1, token) => wcfClient1.AddMatchListItemsAsync(token, parameters));

                    return addLicensePlatesBLResp.Count;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, showErrorDialogOnFail);
                }
            }
            else
            {
                if (showErrorDialogOnFail)
                {
                    EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientResources.ClientStrings.ErrorDialogEventServerConnectionFailed));
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the service's Count, or 0 on failure. Plates are identified only by registration
        /// number when deleting.
        /// </summary>
        public async Task<int> DeleteLicensePlatesAsync(Guid listId, string[] licensePlates, bool showErrorDialogOnFail)
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();

                    var parameters = new DeleteLicensePlatesParams
                    {
                        ListId = listId,
                        LicensePlates = (new List<string>(licensePlates)).ConvertAll(plate => new LicensePlate { RegistrationNumber = plate }).ToArray()
                    };

                    var deleteLicensePlatesResp = await wcfClient.CallWithRetryAsync(
                        (wcfClient1, token) => wcfClient1.DeleteMatchListItemsAsync(token, parameters));

                    return deleteLicensePlatesResp.Count;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, showErrorDialogOnFail);
                }
            }
            else
            {
                if (showErrorDialogOnFail)
                {
                    EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientResources.ClientStrings.ErrorDialogEventServerConnectionFailed));
                }
            }
            return 0;
        }

        /// <summary>
        /// Both failure paths are silent: there is no dialog when disconnected and none on a fault,
        /// so false is the only signal to the caller.
        /// </summary>
        public async Task<bool> ClearListContentsAsync(Guid listId)
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();

                    var parameters = new ClearLicensePlatesParams
                    {
                        ListId = listId
                    };

                    await wcfClient.CallWithRetryAsync(
                        (wcfClient1, token) => wcfClient1.ClearMatchListItemsAsync(token, parameters));

                    return true;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, false);
                }
            }
            return false;
        }

        /// <summary>
        /// Returns -1 on failure, which keeps failure apart from a real count of 0 for a list or
        /// filter with no matches.
        /// </summary>
        public async Task<int> GetLicensePlateCountAsync(Guid listId, string searchFilter)
        {
            // Default (no result)
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var wcfClient = _clientManager.GetClient();

                    var parameters = new GetLicensePlateCountParams
                    {
                        ListId = listId,
                        SearchFilter = searchFilter
                    };

                    var getLicensePlateCountResp = await wcfClient.CallWithRetryAsync(
                        (wcfClient1, token) => wcfClient1.GetMatchListItemsCountAsync(token, parameters));

                    return getLicensePlateCountResp.Count;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, false);
                }
            }
            return -1;
        }

        /// <summary>
        /// Maps the fault's ErrorCode to a localized message, logs the fault text, and shows the
        /// dialog only when asked to.
        /// </summary>
        private void HandleException(ServiceFaultException faultException, bool showErrorDialog)
        {
            String errorMessage;
            switch (faultException.ErrorCode)
            {
                // The three connection-related codes all set IsConnected to false. After that,
                // every method on this manager stops calling the server until the flag is true
                // again.
                case ErrorCode.ImageServerCommunicationError:
                    {
                        _connectionManager.IsConnected = false;
                        errorMessage = ClientResources.ClientStrings.ErrorDialogImageServerConnectionFailed;
                        break;
                    }
                case ErrorCode.EventServerNotRegistered:
                    {
                        _connectionManager.IsConnected = false;
                        errorMessage = ClientResources.ClientStrings.ErrorDialogEventServerNotRegistered;
                        break;
                    }
                case ErrorCode.EventServerCommunicationError:
                    {
                        _connectionManager.IsConnected = false;
                        errorMessage = ClientResources.ClientStrings.ErrorDialogEventServerConnectionFailed;
                        break;
                    }
                // Any other code leaves the connection flag unchanged, so the next call still goes
                // to the server.
                default:
                    {
                        errorMessage = ClientResources.ClientStrings.ErrorDialogInternalError;
                        break;
                    }
            }
            // Appends the inner exception's message when there is one; for example, Message "Call
            // failed" with an inner message "Timeout" gives "Call failed: Timeout".
            var message = faultException.Message + (faultException.InnerException != null ? ": " + faultException.InnerException.Message : "");
            // Logging happens for every fault regardless of showErrorDialog, so faults from the
            // silent methods still leave a trace in the log.
            EnvironmentManager.Instance.Log(true, "LPR.LicensePlateListManager.", message);

            if (showErrorDialog)
            {
                // The dialog shows the mapped localized text chosen above, not the raw fault
                // message that was logged.
                EnvironmentManager.Instance.ExceptionDialog(ClientResources.ClientStrings.ErrorDialogCaption, new ExceptionDialogException(errorMessage));
            }
        }
    }
}
