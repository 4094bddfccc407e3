/*
 * Forwards license plate list and list-item operations to the server through a retrying WCF plugin
 * client, and turns the failures it catches into sentinel return values instead of exceptions.
 * Every method first checks the shared connection flag and skips the call when it is false,
 * returning null, false, 0 or -1 depending on the method. Service faults go through
 * HandleException, which logs them and, when a dialog is requested, may clear that flag so later
 * calls short-circuit until it is set again elsewhere. Some methods show an error dialog when
 * disconnected; others fail silently.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using System.ServiceModel;

using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.MatchLists.Telemetry;
using VideoOS.LPR.Plugin.MatchLists;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.LPR.Common;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    public class LicensePlateListManager : ILicensePlateLists, ILicensePlateListManager
    {
        /// <summary>
        /// Shared connection state: read before each call, and set to false by HandleException on
        /// communication-type failures.
        /// </summary>
        private readonly ConnectionManager _connectionManager;
        private readonly PluginCommandClientManager _clientManager;

        public LicensePlateListManager(ConnectionManager connectionManager, PluginCommandClientManager clientManager)
        {
            _connectionManager = connectionManager;
            _clientManager = clientManager;
        }

        /// <summary>
        /// Returns the server's lists, or null when disconnected or on any exception; faults are
        /// logged without a dialog and other exceptions are logged by message, so nothing thrown
        /// inside the try reaches the caller.
        /// </summary>
        public async Task<LicensePlateList[]> GetMatchListsAsync()
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    // The client is obtained from the client manager on each call rather than kept
                    // in this class.
                    var pluginClient = _clientManager.GetClient();
                    // The retry wrapper receives the WCF client and a token for the call and
                    // returns the response; only its LicensePlateLists array is handed back.
                    return (await pluginClient.CallWithRetry(async (wcfClient, token) =>
                    {
                        var licensePlateListsResp = await wcfClient.GetMatchListsAsync(token, new GetLicensePlateListsParams())
                                .ConfigureAwait(false);

                        return licensePlateListsResp;
                    }, "GetMatchListsAsync")).LicensePlateLists;
                }
                catch (ServiceFaultException faultException)
                {
                    // No dialog is requested here, so a communication fault while listing never
                    // marks the connection lost.
                    HandleException(faultException, false);
                }
                catch (Exception exception)
                {
                    EnvironmentManager.Instance.Log(true, "LPR.LicensePlateListManager", exception.Message);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the call completes; a service fault shows an error dialog and
        /// returns false, while other exceptions are not caught here and reach the caller.
        /// </summary>
        public async Task<bool> AddMatchListAsync(Guid id, string name)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var pluginClient = _clientManager.GetClient();
                    var parameters = new AddLicensePlateListParams
                    {
                        Id = id,
                        Name = name
                    };
                    await pluginClient.CallWithRetry(async (wcfClient, token) =>
                    {
                        var licensePlateListsResp = await wcfClient.AddMatchListAsync(token, parameters).
                                                        ConfigureAwait(false);

                        return licensePlateListsResp;
                    }, "AddMatchListAsync");
                    return true;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, true);
                }
            }
            else
            {
                // Disconnected: the user is told the event server connection failed and no request
                // is sent.
                EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientStrings.ErrorDialogEventServerConnectionFailed));
            }
            return false;
        }

        /// <summary>
        /// Same pattern as AddMatchListAsync: true on success, false with a dialog on a fault or
        /// when disconnected.
        /// </summary>
        public async Task<bool> DeleteMatchListAsync(Guid id)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var pluginClient = _clientManager.GetClient();
                    var parameters = new DeleteLicensePlateListParams
                    {
                        Id = id
                    };
                    await pluginClient.CallWithRetry(async (wcfClient, token) =>
                    {
                        var licensePlateListsResp = await wcfClient.DeleteMatchListAsync(token, parameters).
                                                        ConfigureAwait(false);

                        return licensePlateListsResp;
                    }, "DeleteMatchListAsync");
                    return true;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, true);
                }
            }
            else
            {
                EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientStrings.ErrorDialogEventServerConnectionFailed));
            }

            return false;
        }

        /// <summary>
        /// Sends the name, field definitions and trigger events for one list in a single request;
        /// the response is discarded and true is returned once the call completes.
        /// </summary>
        public async Task<bool> ModifyMatchListAsync(Guid id, string name, LicensePlatePropertyDefinition[] propertyDefinitions, FQID[] triggerEvents)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var pluginClient = _clientManager.GetClient();
                    var parameters = new ModifyLicensePlateListParams
                    {
                        Id = id,
                        Name = name,
                        PropertyDefinitions = propertyDefinitions,
                        TriggerEvents = triggerEvents
                    };
                    await pluginClient.CallWithRetryAsync(async (wcfClient, token) =>
                    {
                        var response = await wcfClient.ModifyMatchListAsync(token, parameters).
                                                        ConfigureAwait(false);

                        return response;
                    }, "ModifyMatchListAsync");
                    return true;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, true);
                }
            }
            else
            {
                EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption, new ExceptionDialogException(ClientStrings.ErrorDialogEventServerConnectionFailed));
            }

            return false;
        }

        /// <summary>
        /// Returns a new NoOpMatchListTelemetryClient on each call; no state from this manager is
        /// passed to it.
        /// </summary>
        public IMatchListTelemetryClient GetMatchListTelemetryClient()
        {
            return new NoOpMatchListTelemetryClient();
        }

        /// <summary>
        /// Fetches one page of items: startIndex and count select the window and searchFilter is
        /// sent with the request. Returns null on failure or when disconnected;
        /// showErrorDialogOnFail decides whether the user sees a dialog, which also decides whether
        /// a fault can mark the connection lost.
        /// </summary>
        public async Task<LicensePlateInfo[]> GetLicensePlatesAsync(Guid listId, int startIndex, int count, string searchFilter, bool showErrorDialogOnFail)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var pluginClient = _clientManager.GetClient();
                    var parameters = new GetLicensePlatesParams
                    {
                        ListId = listId,
                        StartIndex = startIndex,
                        Count = count,
                        SearchFilter = searchFilter
                    };
                    var licensePlateInfos = (
                            await pluginClient.CallWithRetryAsync(async (wcfClient, token) =>
                                    {
                                        var licensePlatesResp = await wcfClient.GetMatchListItemsAsync(token, parameters)
                                                                        .ConfigureAwait(false);
                    
                                        return licensePlatesResp;
                                    }, "GetLicensePlatesAsync")).LicensePlateInfos;

                    return licensePlateInfos;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, showErrorDialogOnFail);
                }
                catch (ServerTooBusyException busyException)
                {
                    HandleException(busyException, showErrorDialogOnFail);
                }
            }
            else if (showErrorDialogOnFail)
            {
                EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption,
                    new ExceptionDialogException(ClientStrings.ErrorDialogEventServerConnectionFailed));
            }

            return null;
        }

        /// <summary>
        /// Returns the count the server reports as added, or 0 on failure or when disconnected, so
        /// a failure and a request that added nothing look the same to the caller.
        /// </summary>
        public async Task<int> AddLicensePlatesAsync(Guid listId, System.Collections.Generic.IEnumerable<LicensePlateInfo>  newPlates, bool showErrorDialogOnFail)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var pluginClient = _clientManager.GetClient();
                    // ToArray copies the sequence once before the call, so every retry sends the
                    // same array; a null newPlates throws ArgumentNullException, which is not
                    // caught here.
                    var parameters = new AddLicensePlatesParams
                    {
                        ListId = listId,
                        LicensePlateInfos = newPlates.ToArray()
                    };
                    var countAdded = (
                        await pluginClient.CallWithRetryAsync(async (wcfClient, token) =>
                        {
                            var response = await wcfClient.AddMatchListItemsAsync(token, parameters)
                                .ConfigureAwait(false);

                            return response;
                        }, "AddLicensePlatesAsync")).Count;

                    return countAdded;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, showErrorDialogOnFail);
                }
            }
            else if (showErrorDialogOnFail)
            {
                EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption,
                    new ExceptionDialogException(ClientStrings.ErrorDialogEventServerConnectionFailed));
            }

            return 0;
        }

        /// <summary>
        /// Mirror of AddLicensePlatesAsync for removal: returns the server's deleted count, or 0 on
        /// failure or when disconnected.
        /// </summary>
        public async Task<int> DeleteLicensePlatesAsync(Guid listId, System.Collections.Generic.IEnumerable<LicensePlate> licensePlates, bool showErrorDialogOnFail)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var pluginClient = _clientManager.GetClient();
                    var parameters = new DeleteLicensePlatesParams
                    {
                        ListId = listId,
                        LicensePlates = licensePlates.ToArray()
                    };
                    var countDeleted = (
                        await pluginClient.CallWithRetryAsync(async (wcfClient, token) =>
                        {
                            var response = await wcfClient.DeleteMatchListItemsAsync(token, parameters)
                                                    .ConfigureAwait(false);
                        
                            return response;
                        }, "DeleteLicensePlatesAsync")).Count;

                    return countDeleted;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, showErrorDialogOnFail);
                }
            }
            else if (showErrorDialogOnFail)
            {
                EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption,
                        new ExceptionDialogException(ClientStrings.ErrorDialogEventServerConnectionFailed));
            }

            return 0;
        }

        /// <summary>
        /// Asks the server to clear the list's items; returns false when disconnected or on a
        /// fault, both without a dialog, so this method never clears the connection flag.
        /// </summary>
        public async Task<bool> ClearListContentsAsync(Guid listId)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var pluginClient = _clientManager.GetClient();
                    var parameters = new ClearLicensePlatesParams
                    {
                        ListId = listId
                    };

                    await pluginClient.CallWithRetryAsync(async (wcfClient, token) =>
                    {
                        var response = await wcfClient.ClearMatchListItemsAsync(token, parameters)
                                                .ConfigureAwait(false);
                        return response;
                    }, "ClearListContentsAsync");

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
        /// Returns -1 rather than 0 on failure or when disconnected, so callers can tell a failed
        /// request from an empty or fully filtered list.
        /// </summary>
        public async Task<int> GetLicensePlateCountAsync(Guid listId, string searchFilter)
        {
            if (_connectionManager.IsConnected)
            {
                try
                {
                    var pluginClient = _clientManager.GetClient();
                    var parameters = new GetLicensePlateCountParams
                    {
                        ListId = listId,
                        SearchFilter = searchFilter
                    };
                    var licensePlateCount = (
                        await pluginClient.CallWithRetryAsync(async (wcfClient, token) =>
                        {
                            var licensePlateCountResp = await wcfClient.GetMatchListItemsCountAsync(token, parameters)
                                    .ConfigureAwait(false);

                            return licensePlateCountResp;
                        }, "GetLicensePlateCountAsync")).Count;

                    return licensePlateCount;
                }
                catch (ServiceFaultException faultException)
                {
                    HandleException(faultException, false);
                }
            }
            return -1;
        }

        /// <summary>
        /// Every fault is logged. The error-code switch runs only inside the dialog branch, so with
        /// showErrorDialog false a communication fault leaves IsConnected unchanged.
        /// </summary>
        private void HandleException(ServiceFaultException faultException, bool showErrorDialog)
        {
            EnvironmentManager.Instance.Log(true, "LPR.LicensePlateListManager", faultException.Message);
            if (showErrorDialog)
            {
                var clientErrorMessage = string.Empty;

                // Image server, event server registration and event server communication errors
                // mark the connection lost; any other code keeps it and shows a generic internal
                // error message.
                switch (faultException.ErrorCode)
                {
                    case ErrorCode.ImageServerCommunicationError:
                        _connectionManager.IsConnected = false;
                        clientErrorMessage = ClientStrings.ErrorDialogImageServerConnectionFailed;
                        break;
                    case ErrorCode.EventServerNotRegistered:
                        _connectionManager.IsConnected = false;
                        clientErrorMessage = ClientStrings.ErrorDialogEventServerNotRegistered;
                        break;
                    case ErrorCode.EventServerCommunicationError:
                        _connectionManager.IsConnected = false;
                        clientErrorMessage = ClientStrings.ErrorDialogEventServerConnectionFailed;
                        break;
                    default:
                        clientErrorMessage = ClientStrings.ErrorDialogInternalError;
                        break;
                }
                EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption,
                    new ExceptionDialogException(clientErrorMessage));
            }
        }


        /// <summary>
        /// Unlike the fault handler, this clears the connection flag before logging whatever
        /// showErrorDialog is, then shows the event server connection message only when asked.
        /// </summary>
        private void HandleException(ServerTooBusyException faultException, bool showErrorDialog)
        {
            _connectionManager.IsConnected = false;
            EnvironmentManager.Instance.Log(true, "LPR.LicensePlateListManager", faultException.Message);

            if (showErrorDialog)
            {
                EnvironmentManager.Instance.ExceptionDialog(ClientStrings.ErrorDialogCaption,
                    new ExceptionDialogException(ClientStrings.ErrorDialogEventServerConnectionFailed));
            }
        }
    }
}
